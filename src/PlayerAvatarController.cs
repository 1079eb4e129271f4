/*
 * Adds no members of its own; everything is inherited from AvatarController.
 */
using UnityEngine;
using PlayerAvatar;

public class PlayerAvatarController : AvatarController
{ 
	
}
