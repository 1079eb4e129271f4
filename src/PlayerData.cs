/*
 * Lets the player select and rearrange player pieces on a formation screen by raycasting from a
 * touch or the mouse. FixedUpdate picks the hit object, enlarges it and records it as
 * lastSelected. On touch devices a piece tagged Field Player can be dragged onto another such
 * piece, and on release the two swap positionID and places. ShowParameters fills the stat labels
 * for lastSelected, and setting isMoving suspends all input handling.
 */
using UnityEngine;

//same as player data file, but created just for inspector data.

public class PlayerData : MonoBehaviour
{
	public Material normal;
	public Material outlined;
	public SpriteText Total;
	public SpriteText ShotPower;
	public SpriteText Header;
	public SpriteText Agility;
	public SpriteText AgilityBonus;
	public SpriteText Assist;
	public SpriteText AssistBonus;
	public SpriteText Control;
	public SpriteText ControlBonus;
	public SpriteText Defense;
	public SpriteText DefenseBonus;
	public SpriteText Tactics;
	public SpriteText Speed;
	public SpriteText Toughness;
	public SpriteText Stamina;
	public SpriteText GK_Defense;
	public SpriteText GK_Toughness;
	public SpriteText GK_Stamina;
	public SpriteText GK_Saving;
	public UIPanelManager panelManager;
	
	private GameObject player;
	private GameObject lastSelected;
	private FieldPlayer fieldPlayer;
	private FieldPlayer nextPlayer;
	private GameObject whoToChange;
	public bool isMoving;
	private bool isDragging;
	/// <summary>
	/// Hit distance when a drag starts; the dragged piece stays this far along each new touch ray.
	/// </summary>
	private float dToP;
	/// <summary>
	/// Where the dragged piece stood when picked up; it returns here after a drop with no target,
	/// or the swapped piece moves here.
	/// </summary>
	private Vector3 lastPos = Vector3.zero;
	/// <summary>
	/// Start inverts this bit, so raycasts hit every layer except layer 8.
	/// </summary>
	private int mask = 1<<8;

	void Start ()
	{	
		mask = ~mask;
	}


	void FixedUpdate ()
	{

		if(isMoving)
			return;
		
		Ray ray2;

		if(Application.platform == RuntimePlatform.IPhonePlayer || 
		   Application.platform == RuntimePlatform.Android)
		{
			if(Input.touchCount > 0)
			{
				ray2 = Camera.main.ScreenPointToRay((Vector3)Input.GetTouch(0).position);

				RaycastHit hit;
				
				if(!isDragging)
				{

					if (Physics.Raycast(ray2, out hit, Mathf.Infinity, mask))
					{
						// Any hit object is selected and scaled to 4 while the previous selection
						// goes back to 2; only a Field Player starts a drag.
						player = hit.collider.gameObject;
						lastPos = player.transform.position;
						dToP = hit.distance;

						if(lastSelected)
							lastSelected.transform.localScale = new Vector3(2f, 2f, 2f);

						player.transform.localScale = new Vector3(4f, 4f, 4f);

						ChangeThePlayer(player);

						if(hit.collider.tag == "Field Player")
						{						
							isDragging = true;
							fieldPlayer = player.GetComponent<FieldPlayer>();
							fieldPlayer.isDragged = true;
						}
					}	
				}

				else
				{
					player.transform.position = 
						ray2.GetPoint(dToP); //where we want out selection to be.

					//change between players.
					Vector3 direction = ray2.direction;
					// A second ray from the dragged piece along the same direction finds the piece
					// behind it, which becomes the swap candidate.
					ray2 = new Ray(player.transform.position, direction);

					if (Physics.Raycast(ray2, out hit, Mathf.Infinity, mask))
					{
						if(hit.collider.tag == "Field Player")
						{
							whoToChange = hit.collider.gameObject;
							nextPlayer = whoToChange.GetComponent<FieldPlayer>();
							nextPlayer.StartScaling();
						}
					}

					//change when player has been hit previously, but then moved moved away.
					else if(nextPlayer)
					{
						// Reached only when that ray hits nothing; a hit on an untagged object
						// keeps the current candidate.
						nextPlayer.StopScaling();
						nextPlayer = null;
						whoToChange = null;
					}
				}

			}

			else if(isDragging)
			{
				if(nextPlayer)
				{
					// The pieces trade places and positionID: a dragged piece with ID 3 dropped on
					// one with ID 7 ends with 7 and the other with 3, then both call Positioning.
					player.transform.position = whoToChange.transform.position;

					int temp =  fieldPlayer.positionID;
					fieldPlayer.positionID = nextPlayer.positionID;
					nextPlayer.positionID = temp;

					nextPlayer.StopScaling();
					whoToChange.transform.position = lastPos;

					fieldPlayer.Positioning();
					nextPlayer.Positioning();
					nextPlayer = null;
					whoToChange = null;
				}

				else
					player.transform.position = lastPos;

				fieldPlayer.isDragged = false;
				isDragging = false;
			}
		}
		else if (Input.GetButton("Fire1"))
		{
			ray2 = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit2;
			
			// The mouse path only selects. The piece does not follow the cursor, and while Fire1
			// stays held isDragging blocks reselection until release clears it.
			if (Physics.Raycast(ray2, out hit2, Mathf.Infinity, mask))
			{
				GameObject player2 = hit2.collider.gameObject;

				if(!isDragging)
				{
					if(lastSelected)
						lastSelected.transform.localScale = new Vector3(2f, 2f, 2f);

					player2.transform.localScale = new Vector3(4f, 4f, 4f);
					
					ChangeThePlayer(player2);
					
					if(hit2.collider.tag == "Field Player")
					{						
						isDragging = true;
						FieldPlayer f = player2.GetComponent<FieldPlayer>();
						f.isDragged = true;
						fieldPlayer = f;
					}
				}
			}
		}
		
		else
		{
			if(isDragging && fieldPlayer)
				fieldPlayer.isDragged = false;
			isDragging = false;
		}
	}

	/// <summary>
	/// Mouse counterpart of the touch drag step: places the object at the given distance along the
	/// current mouse ray.
	/// </summary>
	private void MoveFieldPlayer(GameObject player, float distance)
	{
		Ray ray2 = Camera.main.ScreenPointToRay(Input.mousePosition);
		player.transform.position = 
			ray2.GetPoint(distance);
	}

	private void LeaveFieldPlayer(GameObject player, float distance)
	{

	}

	private void ChangeThePlayer(GameObject player)
	{
		lastSelected = player;
	}

	public void FormationChanged()
	{
		if(lastSelected){

		}
	}

	/// <summary>
	/// lastSelected must be set first. A FieldPlayer brings in panel 0 and a GoalKeeper panel 1;
	/// both checks run, so an object with both ends on panel 1.
	/// </summary>
	private void ShowParameters(){
		FieldPlayer field = lastSelected.GetComponent<FieldPlayer>();

		if(field)
		{
			panelManager.BringIn(0);
			ShotPower.Text = field.ShotPower.ToString();
			Header.Text = field.Header.ToString();
			
			Agility.Text = field.Agility.ToString();
			// A zero bonus leaves its label empty, so a bonus of 0 shows nothing and 3 shows "3".
			if(field.AgilityBonus != 0) AgilityBonus.Text = field.AgilityBonus.ToString();
			else AgilityBonus.Text = string.Empty;
			Assist.Text = field.Assist.ToString();
			if(field.AssistBonus != 0) AssistBonus.Text = field.AssistBonus.ToString();
			else AssistBonus.Text = string.Empty;
			Control.Text = field.Control.ToString();
			if(field.ControlBonus != 0) ControlBonus.Text = field.ControlBonus.ToString();
			else ControlBonus.Text = string.Empty;
			Defense.Text = field.Defense.ToString();
			if(field.DefenseBonus != 0) DefenseBonus.Text = field.DefenseBonus.ToString();
			else DefenseBonus.Text = string.Empty;
			Tactics.Text = field.Tactics.ToString();
			Speed.Text = field.Speed.ToString();
			Toughness.Text = field.Toughness.ToString();
			Stamina.Text = field.Stamina.ToString();
			Total.Text = field.Total.ToString();

		}

		GoalKeeper goal = lastSelected.GetComponent<GoalKeeper>();

		if(goal)
		{
			panelManager.BringIn(1);
			GK_Saving.Text = goal.Saving.ToString();
			GK_Defense.Text = goal.Defense.ToString();
			GK_Toughness.Text = goal.Toughness.ToString();
			GK_Stamina.Text = goal.Stamina.ToString();
		}
	}

}
