/*
 * Swaps two players between team slots, one of them being the player held by this label.
 * ReadyForDandD first records that player as thisPlayer and whether it is a keeper.
 * ChangeTheFieldPlayer or ChangeKeeper then takes the other player and writes each into the
 * other's slot in the Team arrays and in the TeamManager labels and icons. Slots follow positionID
 * ranges. Once the arrays change, the team is saved, positionID, startingListIndex and world
 * positions are swapped, and friend effects are set again.
 */
using UnityEngine;


public class PlayerPositionLabel : MonoBehaviour 
{
	
    /// <summary>
    /// Below 10 is a starting slot, with 0 used for the starting keeper, 10 to 14 the bench and 15
    /// up the reserves. Subtracting the range start gives the array index, so 12 is subPlayers[2]
    /// and 17 is reserves[2].
    /// </summary>
    public static readonly int INDEX_START_BENCH = 10;
    public static readonly  int INDEX_START_RESERVER = 15;

    private GameObject player;
    private PlayerPositionLabel targetPositionLabel;
    public PlayerListItem listItem;

    public Player thisPlayer;
    /// <summary>
    /// Set by ReadyForDandD; selects the keeper branch in both change methods.
    /// </summary>
    public bool isHeKeeper = false;
    private UIButton button;
    private GameObject cloneLabel;
    private TeamManager manager;
    
    /// <summary>
    /// Only assigned when thisPlayer is a field player; its positionCategory sets the icon of the
    /// slot thisPlayer moves into.
    /// </summary>
    private FieldPlayer thisFieldPlayer;
    public PlayerDragAndDrop dAndD;

    public PlayerPositionIcon icon;
    

	void Awake ()
    {
        // Supplies the labels, icons and friend effects that every change method writes to.
        manager = FindObjectOfType(typeof(TeamManager)) as TeamManager;
	}

    /// <summary>
    /// Reads the row's player from the parent PlayerListItem, so this object must be a child of
    /// one. FieldPlayer is tried first, with GoalKeeper as the fallback.
    /// </summary>
    public void ReadyForDandD()
    {
        dAndD = FindObjectOfType(typeof(PlayerDragAndDrop)) as PlayerDragAndDrop;

        Transform myParent = transform.parent;
        listItem = myParent.gameObject.GetComponent<PlayerListItem>();
        player = listItem.currentPlayer;



        thisPlayer = player.GetComponent<FieldPlayer>();
        if (thisPlayer == null)
        {
            thisPlayer = player.GetComponent<GoalKeeper>();
            isHeKeeper = true;
        }
        else
        {
            thisFieldPlayer = player.GetComponent<FieldPlayer>();
            isHeKeeper = false;
        }
    }


    /// <summary>
    /// Same as the overload without a parameter, except that thisPlayer and isHeKeeper come from
    /// _obj rather than the parent's currentPlayer.
    /// </summary>
    public void ReadyForDandD(GameObject _obj)
    {
        dAndD = FindObjectOfType(typeof(PlayerDragAndDrop)) as PlayerDragAndDrop;

        Transform myParent = transform.parent;
        listItem = myParent.gameObject.GetComponent<PlayerListItem>();
        player = listItem.currentPlayer;



        thisPlayer = _obj.GetComponent<FieldPlayer>();
        if (thisPlayer == null)
        {
            thisPlayer = _obj.GetComponent<GoalKeeper>();
            isHeKeeper = true;
        }
        else
        {
            thisFieldPlayer = _obj.GetComponent<FieldPlayer>();
            isHeKeeper = false;
        }
    }
	
    /// <summary>
    /// player is swapped with thisPlayer and ends up at lastPos. Friend effects are removed from
    /// both first and set again at the end, after positions have moved.
    /// </summary>
    public void ChangeTheFieldPlayer(FieldPlayer player, Vector3 lastPos, Team userTeam)
    {
        DebugTool.Log("ChangeTheFieldPlayer");
        
        // Kept because thisPlayer.positionID is overwritten near the end, and both halves below
        // need the old slot.
        int myPosID = thisPlayer.positionID;

        PlayerAvatar.AvatarController avatarController = null;
        
        // Delete friend effect
        manager.DeleteFriendPlayerEffect(thisPlayer.gameObject);
        manager.DeleteFriendPlayerEffect(player.gameObject);

        if (!isHeKeeper)
        {
            // The first half puts the incoming player in thisPlayer's slot and the second half
            // puts thisPlayer in the incoming player's slot. Starting and bench slots also get a
            // name label and icon, while a reserve slot only has the avatar of the player moving
            // in cleaned.
            if (myPosID < INDEX_START_BENCH)
            {
            userTeam.fieldPlayers[myPosID] = player.gameObject;
            manager.fieldPlayersLabel[myPosID].text = player.gameObject.name;
                manager.fieldPlayerIcons[myPosID].SetIcon(player.positionCategory);
            }
            else if (myPosID < INDEX_START_RESERVER)
            {
                userTeam.subPlayers[myPosID - INDEX_START_BENCH] = player.gameObject;
                manager.subMembersLabel[myPosID - INDEX_START_BENCH].text = player.gameObject.name;
                manager.subMembersIcons[myPosID - INDEX_START_BENCH].SetIcon(player.positionCategory);
            }
            else 
            {
                userTeam.reserves[myPosID - INDEX_START_RESERVER] = player.gameObject;


                avatarController = player.gameObject.GetComponentInChildren<PlayerAvatar.AvatarController>();

                if (avatarController != null)
                {
                    avatarController.CleanAvatar();
                }
            }

        

            // Example: myPosID 3 and player.positionID 16 put player in fieldPlayers[3] with label
            // and icon 3 and thisPlayer in reserves[1]; thisPlayer's avatar is cleaned and hidden,
            // while player's avatar is generated, shown and set running.
            if (player.positionID < INDEX_START_BENCH)
            {
                userTeam.fieldPlayers[player.positionID] = thisPlayer.gameObject;
                manager.fieldPlayersLabel[player.positionID].text = thisPlayer.gameObject.name;
                manager.fieldPlayerIcons[player.positionID].SetIcon(thisFieldPlayer.positionCategory);
            }
            else if (player.positionID < INDEX_START_RESERVER)
            {
                userTeam.subPlayers[player.positionID - INDEX_START_BENCH] = thisPlayer.gameObject;
                manager.subMembersLabel[player.positionID - INDEX_START_BENCH].text = thisPlayer.gameObject.name;
                manager.subMembersIcons[player.positionID - INDEX_START_BENCH].SetIcon(thisFieldPlayer.positionCategory);
            }
            else 
            {
                userTeam.reserves[player.positionID - INDEX_START_RESERVER] = thisPlayer.gameObject;


                avatarController = thisPlayer.gameObject.GetComponentInChildren<PlayerAvatar.AvatarController>();

                if (avatarController != null)
                {
                    avatarController.CleanAvatar();
                }
               
                thisPlayer.ShowOrHide(false);

                avatarController = player.gameObject.GetComponentInChildren<PlayerAvatar.AvatarController>();
                if (avatarController != null)
                {
                    avatarController.Generate();
                }
                player.ShowOrHide(true);
                player.StartRunningAnimation();
            }

            userTeam.SaveUserTeamData();
        }
        else
        {
            // A keeper cannot take a starting field slot, so that case logs, restores the friend
            // effects and returns with the arrays untouched.
            if (myPosID < INDEX_START_BENCH)
            {
                DebugTool.LogError("Trying to change a field player and the starting goal keeper.");
                manager.SetFriendPlayerEffect(thisPlayer.gameObject, true);
                manager.SetFriendPlayerEffect(player.gameObject, true);
                return;
            }
            else if (myPosID < INDEX_START_RESERVER)
            {
                userTeam.subPlayers[myPosID - INDEX_START_BENCH] = player.gameObject;
                 manager.subMembersLabel[myPosID - INDEX_START_BENCH].text = player.gameObject.name;
                 manager.subMembersIcons[myPosID - INDEX_START_BENCH].SetIcon(player.positionCategory);
            }
            else 
            {
                userTeam.reserves[myPosID - INDEX_START_RESERVER] = player.gameObject;


                avatarController = player.gameObject.GetComponentInChildren<PlayerAvatar.AvatarController>();

                if (avatarController != null)
                {
                    avatarController.CleanAvatar();
                }
            }

            

            if (player.positionID < INDEX_START_BENCH)
            {
                // No way to set it as a starting goald keeper
            }
            else if (player.positionID < INDEX_START_RESERVER)
            {
                userTeam.subPlayers[player.positionID - INDEX_START_BENCH] = thisPlayer.gameObject;
                manager.subMembersLabel[player.positionID - INDEX_START_BENCH].text = thisPlayer.gameObject.name;
                manager.subMembersIcons[player.positionID - INDEX_START_BENCH].SetIcon(thisPlayer.positionCategory);
            }
            else 
            {
                userTeam.reserves[player.positionID - INDEX_START_RESERVER] = thisPlayer.gameObject;


                avatarController = thisPlayer.gameObject.GetComponentInChildren<PlayerAvatar.AvatarController>();

                if (avatarController != null)
                {
                    avatarController.CleanAvatar();
                }
               
                thisPlayer.ShowOrHide(false);

                avatarController = player.gameObject.GetComponentInChildren<PlayerAvatar.AvatarController>();
                if (avatarController != null)
                {
                    avatarController.Generate();
                }
                player.ShowOrHide(true);
                player.StartRunningAnimation();
            }

        }
        
         
        userTeam.SaveUserTeamData();
        

        // Ids and list indices swap so each object's fields match its new slot; ids 3 and 16
        // become 16 and 3.
        thisPlayer.positionID = player.positionID;
        player.positionID = myPosID;
         
        

        int temp = thisPlayer.startingListIndex;
        thisPlayer.startingListIndex = player.startingListIndex;
        player.startingListIndex = temp;
        
            
        // thisPlayer takes the incoming player's current place and the incoming player goes to
        // lastPos.
        thisPlayer.gameObject.transform.position = player.gameObject.transform.position;
        player.gameObject.transform.position = lastPos;   
        
		// Only a field-player thisPlayer is repositioned; the incoming player always calls
		// Positioning.
		if (!isHeKeeper) {
			thisPlayer.gameObject.GetComponent<FieldPlayer>().Positioning ();
		}
		player.Positioning();
        
        //Add friend effect
        //Refresh the friend effect
        manager.SetFriendPlayerEffect(thisPlayer.gameObject, true);
        manager.SetFriendPlayerEffect(player.gameObject, true);
        
    }

    /// <summary>
    /// positionID 0 marks the starting keeper held in userTeam.goalKeeper. A swap that changes who
    /// holds it sets isGKTrying, which makes UpdateTheTotal run near the end.
    /// </summary>
    public void ChangeKeeper(GoalKeeper keeper, Vector3 lastPos, Team userTeam)
    {
        DebugTool.Log("ChangeKeeper");

        int myPosID = thisPlayer.positionID;
        bool  isGKTrying = false;
        // Temp variables
        PlayerAvatar.AvatarController avatarController = null;


        // Delete friend effect
        manager.DeleteFriendPlayerEffect(thisPlayer.gameObject);
        manager.DeleteFriendPlayerEffect(keeper.gameObject);

        if (!isHeKeeper)
        {
            // This case only logs; no Team array or label is written in it.
            if (keeper.positionID == 0)
            {
                DebugTool.LogError("Trying to change a field player and the starting goal keeper.");
            }
            else
            {
                if (myPosID < INDEX_START_BENCH)
                {
                    DebugTool.LogError("Trying to change a starting field player and a goal keeper.");
                }
                else if (myPosID < INDEX_START_RESERVER)
                {
                    userTeam.subPlayers[myPosID - INDEX_START_BENCH] = keeper.gameObject;
                    manager.subMembersLabel[myPosID - INDEX_START_BENCH].text = keeper.gameObject.name;
                    manager.subMembersIcons[myPosID - INDEX_START_BENCH].SetIcon(keeper.positionCategory);
                }
                else 
                {
                    userTeam.reserves[myPosID - INDEX_START_RESERVER] = keeper.gameObject;


                    avatarController = keeper.gameObject.GetComponentInChildren<PlayerAvatar.AvatarController>();

                    if (avatarController != null)
                    {
                        avatarController.CleanAvatar();
                    }
                }



                // keeper.positionID is not 0 here, and values below 15 are treated as bench slots,
                // so thisPlayer goes to subPlayers[keeper.positionID - 10]; reserve ids put it in
                // reserves and swap which avatar is shown.
                if (keeper.positionID < INDEX_START_RESERVER)
                {
                    userTeam.subPlayers[keeper.positionID - INDEX_START_BENCH] = thisPlayer.gameObject;
                    manager.subMembersLabel[keeper.positionID - INDEX_START_BENCH].text = thisPlayer.gameObject.name;
                    manager.subMembersIcons[keeper.positionID - INDEX_START_BENCH].SetIcon(thisFieldPlayer.positionCategory);
                }
                else 
                {
                    userTeam.reserves[keeper.positionID - INDEX_START_RESERVER] = thisPlayer.gameObject;


                    avatarController = thisPlayer.gameObject.GetComponentInChildren<PlayerAvatar.AvatarController>();

                    if (avatarController != null)
                    {
                        avatarController.CleanAvatar();
                    }

                    thisPlayer.ShowOrHide(false);

                    avatarController = keeper.gameObject.GetComponentInChildren<PlayerAvatar.AvatarController>();
                    if (avatarController != null)
                    {
                        avatarController.Generate();
                    }
                    keeper.ShowOrHide(true);
                    keeper.StartRunningAnimation();
                }
            }


        }
        else
        {
            // Both are keepers. If the other keeper is the starter, thisPlayer becomes
            // userTeam.goalKeeper and the other keeper takes this label's bench or reserve slot;
            // UpdateDefenseLines runs after each goalkeeper change.
            if (keeper.positionID == 0)
            {
                if (myPosID < INDEX_START_BENCH)
                {
                    DebugTool.LogError("The keeper's poistion id is between 1 - 9. It is not possible." + myPosID);
                }
                else if (myPosID < INDEX_START_RESERVER)
                {
                    userTeam.subPlayers[myPosID - INDEX_START_BENCH] = keeper.gameObject;
                    manager.subMembersLabel[myPosID - INDEX_START_BENCH].text = keeper.gameObject.name;
                }
                else 
                {
                    userTeam.reserves[myPosID - INDEX_START_RESERVER] = keeper.gameObject;


                    avatarController = keeper.gameObject.GetComponentInChildren<PlayerAvatar.AvatarController>();

                    if (avatarController != null)
                    {
                        avatarController.CleanAvatar();
                    }
                }
                    
                
                
                userTeam.goalKeeper = thisPlayer.gameObject;
				userTeam.UpdateDefenseLines();
                manager.keeperLabel.text = thisPlayer.gameObject.name;
            
                isGKTrying = true;
            }
            else
            {
                
				
				// Otherwise, if this label's keeper is the starter, the other keeper replaces it;
				// myPosID values 1 to 9 only log.
				if (myPosID == 0)
				{
					userTeam.goalKeeper = keeper.gameObject;
					userTeam.UpdateDefenseLines ();
					manager.keeperLabel.text = keeper.gameObject.name;
					isGKTrying = true;
				}
				else if (myPosID < INDEX_START_BENCH)
				{
	                DebugTool.LogError("The keeper's poistion id is between 1 - 9. It is not possible.");
				}
				else if (myPosID < INDEX_START_RESERVER)
				{
					userTeam.subPlayers[myPosID - INDEX_START_BENCH] = keeper.gameObject;
					manager.subMembersLabel[myPosID - INDEX_START_BENCH].text = keeper.gameObject.name;
	            }
	            else 
	            {
	                userTeam.reserves[myPosID - INDEX_START_RESERVER] = keeper.gameObject;


	                avatarController = keeper.gameObject.GetComponentInChildren<PlayerAvatar.AvatarController>();

	                if (avatarController != null)
	                {
	                    avatarController.CleanAvatar();
	                }
	            }


                // A starting thisPlayer (myPosID 0) also reaches this and is written into the
                // other keeper's bench or reserve slot.
                if (keeper.positionID < INDEX_START_RESERVER)
                {
                    userTeam.subPlayers[keeper.positionID - INDEX_START_BENCH] = thisPlayer.gameObject;
                    manager.subMembersLabel[keeper.positionID - INDEX_START_BENCH].text = thisPlayer.gameObject.name;
                }
                else 
                {
                    userTeam.reserves[keeper.positionID - INDEX_START_RESERVER] = thisPlayer.gameObject;


                    avatarController = thisPlayer.gameObject.GetComponentInChildren<PlayerAvatar.AvatarController>();

                    if (avatarController != null)
                    {
                        avatarController.CleanAvatar();
                    }

                    thisPlayer.ShowOrHide(false);

                    avatarController = keeper.gameObject.GetComponentInChildren<PlayerAvatar.AvatarController>();
                    if (avatarController != null)
                    {
                        avatarController.Generate();
                    }
                    keeper.ShowOrHide(true);
                    keeper.StartRunningAnimation();
                }
            }

        }
        
        

        userTeam.SaveUserTeamData();

        // Example: a starter at 0 swapped with a bench keeper at 11 leaves thisPlayer at 11 in
        // subPlayers[1] and the other keeper at 0 as userTeam.goalKeeper.
        thisPlayer.positionID = keeper.positionID;
        keeper.positionID = myPosID;

        int temp = thisPlayer.startingListIndex;
        thisPlayer.startingListIndex = keeper.startingListIndex;
        keeper.startingListIndex = temp;
        
        
        
        thisPlayer.gameObject.transform.position = keeper.gameObject.transform.position;
        keeper.gameObject.transform.position = lastPos;
        
        // Only a field-player thisPlayer is repositioned; no keeper gets a Positioning call in
        // this method.
        if (!isHeKeeper) {
			thisPlayer.gameObject.GetComponent<FieldPlayer> ().Positioning ();
		}

        // Set only when the starting keeper changed.
        if (isGKTrying)
        {
            manager.UpdateTheTotal(userTeam);
        }

        //Add friend effect
        //Refresh the friend effect
        manager.SetFriendPlayerEffect(thisPlayer.gameObject, true);
        manager.SetFriendPlayerEffect(keeper.gameObject, true);
        

    }


}
