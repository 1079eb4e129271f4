/*
 * Fills one row of a scrolling player list with a player's name, position icon, a power figure and
 * one star per rarity point, and chooses which of three buttons the row offers. UpdatePlayer
 * refreshes these and stores the player. Every frame, Update then turns on exactly one of the
 * friend, allocate and information buttons for the stored player. Stars live in starList and are
 * reused, added or destroyed as the rarity changes between calls.
 */
using UnityEngine;
using System.Collections.Generic;

//MUST BE ATTACHED TO SCROLLABLE LIST ITEM

public class PlayerListItem : MonoBehaviour
{
	public Camera scrollListCamera; 
	public Camera guiCamera;
	public GameObject currentPlayer;
	public Transform theAnchor;
	public GameObject currentLabel;
	public GameObject posLabel;
	public GameObject GKLabel;
	public GameObject FWLabel;
	public GameObject MFLabel;
	public GameObject DFLabel;
	public GameObject allocatableButton;
	public GameObject informationButton;
	public GameObject friendButton;
	public PlayerNameLabel nameLabel;
	public Label playerParam;
	

    private TeamManager team;

	public GameObject starPrefab;
	/// <summary>
	/// Stars made so far, in left-to-right order, each 22.2 units right of the one before; the list
	/// only grows or shrinks at its end.
	/// </summary>
	private List<GameObject> starList = new List<GameObject>();

	void Awake()
		{
			guiCamera = GameObject.Find("GUI Camera").GetComponent<Camera>();
		}

	
	
	// Use this for initialization
	void Start ()
	{
		// AllocatableOrNot reads team to pick out opposing-team players; Unity runs Start before
		// the first Update, so it is set before ChangeTheButton needs it.
		team = FindObjectOfType(typeof(TeamManager)) as TeamManager;
    }
	
	// Update is called once per frame
	void Update ()
	{
		//Change the button here
		ChangeTheButton();
	}
	
	// Shows the information of player
	public void InitiatePlayer(GameObject player)
	{
		SetPlayerPositionLabel(player);
		nameLabel.UpdatePlayerName(player);
		UpdatePlayerParam(player);
	}
	
    /// <summary>
    /// Unlike InitiatePlayer, this stores the player, which ChangeTheButton needs. currentPlayer is
    /// assigned after SetPlayerPositionLabel, so the ReadyForDandD call inside it still reads the
    /// previous currentPlayer through listItem, while it takes components from the argument.
    /// </summary>
    public void UpdatePlayer (GameObject player)
	{
		SetPlayerPositionLabel(player);
		nameLabel.UpdatePlayerName(player);
		UpdatePlayerParam(player);
        currentPlayer = player;
	}
	
	/// <summary>
	/// Field players show PlayerPower; any other tag is read as a keeper and shows the sum of five
	/// stats, e.g. Jump 10, Toughness 12, Stamina 8, Saving 15 and Defense 5 give "50".
	/// </summary>
	public void UpdatePlayerParam(GameObject player)
	{
		if (player.tag == "Field Player")
			{
				FieldPlayer thisFieldPlayer = player.GetComponent<FieldPlayer>();
				playerParam.Text = thisFieldPlayer.PlayerPower.ToString();
			}
		else
			{
				GoalKeeper thisKeeper = player.GetComponent<GoalKeeper>();
				playerParam.Text = (thisKeeper.Jump + thisKeeper.Toughness + thisKeeper.Stamina + thisKeeper.Saving + thisKeeper.Defense).ToString();
			}
	}
	
	public void SetPlayerPositionLabel(GameObject player)
	{
			PlayerPositionLabel thisLabel = posLabel.GetComponent(typeof (PlayerPositionLabel)) as PlayerPositionLabel;

				if (player.tag == "Field Player")
				{
					
					FieldPlayer thisFieldPlayer = player.GetComponent<FieldPlayer>();
					// Categories 1, 2 and 3 pass straight to the icon and keepers use 4, matching
					// the forward, midfielder, defense and goalkeeper paths in GetIconPath; any
					// other category leaves the icon as it was.
					switch (thisFieldPlayer.positionCategory)
					{
                        case 3:
						thisLabel.icon.SetIcon(3);
						
						break;
						
					case 2:
						thisLabel.icon.SetIcon(2);
						break;
					case 1:
						thisLabel.icon.SetIcon(1);
						break;
					}
				}
				else
				{
					thisLabel.icon.SetIcon(4);
					
				}
		
			
			posLabel.GetComponent<PlayerPositionLabel>().ReadyForDandD(player);
		
		// Add stars
		Vector3 myPosition = transform.position;
		Player thisPlayer = player.GetComponent<Player>();
		int numberOfStars = thisPlayer.rarityCount;
	    int currentNumberOfStars = starList.Count;
	    
		
		// With 2 stars and rarityCount 4, indices 0 and 1 take the row's active state and indices
		// 2 and 3 are created at x-45.6 and x-23.4. Equal counts skip both branches and change
		// nothing.
		if (currentNumberOfStars < numberOfStars)
		{
			for (int i = 0; i < numberOfStars; i++)
			{
				if (i < currentNumberOfStars)
				{
                    GameStateManager.DeactivateChildren(starList[i], gameObject.active);
                    starList[i].SetActiveRecursively(gameObject.active);
                }
				else
				{
					GameObject thisStar = Instantiate(starPrefab) as GameObject;
					thisStar.transform.parent = transform;
				    // Set in world space from the row's position at creation: x offset -90 +
				    // 22.2*i, 13 lower and 1 less on z.
				    thisStar.transform.position = new Vector3(myPosition.x - 90f + 22.2f * i, myPosition.y - 13f, myPosition.z - 1f);
                    
                    thisStar.active = gameObject.active;

                    starList.Add(thisStar);
				}
			}
		}
		else if (currentNumberOfStars > numberOfStars)
		{
			// Walking from the end keeps RemoveAt from shifting stars still to be visited; 5 stars
			// and rarity 3 destroy indices 4 then 3.
			for (int i = currentNumberOfStars - 1; i >= numberOfStars; i--)
			{
				Destroy(starList[i]);
				starList[i] = null;
				starList.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Helpers and legend helpers are never allocatable; others are when AllocatablePt is above 0,
	/// unless they belong to team.opposingTeam, which overrides the points.
	/// </summary>
	private bool AllocatableOrNot(GameObject player)
	    {
		    bool allocatable = false;
		    if (player.tag == "Field Player")
		    {
			    FieldPlayer thisFieldPlayer = player.GetComponent<FieldPlayer>();

                if (thisFieldPlayer.IsHelper || thisFieldPlayer.IsLegendHelper)
                {
                    allocatable = false;
                }
                else
                {
                    if (thisFieldPlayer.AllocatablePt > 0)
                    {
                        allocatable = true;
                    }

                    if (thisFieldPlayer.hisTeam == team.opposingTeam)
                    {
                        allocatable = false;
                    }
                }
		    }
		    else
		    {
		        GoalKeeper thisGK = player.GetComponent<GoalKeeper>();

                if (thisGK.IsHelper || thisGK.IsLegendHelper)
                {
                    allocatable = false;
                }
                else
                {
                    if (thisGK.AllocatablePt > 0)
                    {
                        allocatable = true;
                    }

                    if (thisGK.hisTeam == team.opposingTeam)
                    {
                        allocatable = false;
                    }
                }
		    }
		    return allocatable;
	    }

    private bool  IsHelper(GameObject player)
    {
        bool isHelper = false;
        if (player.tag == "Field Player")
        {
            FieldPlayer thisFieldPlayer = player.GetComponent<FieldPlayer>();
            if (thisFieldPlayer.IsHelper || thisFieldPlayer.IsLegendHelper)
            {
                isHelper = true;
            }
        }
        else
        {
             GoalKeeper thisGK = player.GetComponent<GoalKeeper>();
             if (thisGK.IsHelper || thisGK.IsLegendHelper)
             {
                 isHelper = true;
             }
        }
        return isHelper;
    }

	/// <summary>
	/// Helper status wins over allocatable points; with no currentPlayer the buttons keep whatever
	/// state they had.
	/// </summary>
	void ChangeTheButton()
	{
        // Change the button according to the information of player
        bool allocatable = false;
        bool isHelper = false;

        if (currentPlayer == null)
            return;

        allocatable = AllocatableOrNot(currentPlayer);
        isHelper = IsHelper(currentPlayer);
        
        if (isHelper)
        {
            friendButton.active  = true;
            informationButton.active = false; 
            allocatableButton.active = false;
        }
        else
	    {
		    if (allocatable)
		    {
		        informationButton.active = false; 
                allocatableButton.active = true;
                friendButton.active = false;
            }
		    else
		    {
		        informationButton.active = true;
		        allocatableButton.active = false;
                friendButton.active = false;
            }
        }
    }
}
