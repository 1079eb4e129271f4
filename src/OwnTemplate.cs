/*
 * Holds inspector references to a footballer item and an owned footballer item.
 */
using UnityEngine;

public class OwnTemplate : MonoBehaviour {

public NGUIFootballerItem footballerItem;

public NGUIOwnedFootballerItem ownedFootballerItem;

}
