/*
 * Shows one owned footballer in the present list. SetData fills the name, level, total power,
 * rarity stars and position icon. It then adds a status text for players with a positive
 * present/sale state, or an info button for the rest. The info button is given this component as
 * its target, and OnClickInfoButton reports result 1 with the row's index and data to the
 * callback.
 */
using UnityEngine;

public class PresentPlayerListPanel:MonoBehaviour
{
	public delegate void Callback(int _index,OwnedFootballerData _data,int _result);
	
	private int index;
	private OwnedFootballerData data;
	public Label nameLabel;
	public Label lebelLabel;
	public Label powerLabel;
	public Label signUpLabel;
	public GameObject positionIcon;
	public GameObject starPrefab;
	public LabelButton infoButtonPrefab;
	private LabelButton infoButtonObj;
	
	private Callback callback; 
	
	public Transform infoPos;
	public Transform salePos;
	
	private void Awake()
	{
	
		
	}
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	/// <summary>
	/// Starting members are the goalkeeper plus anyone in fieldPlayers. Subs and reserves are
	/// looked up the same way below, and a null array counts as not a member.
	/// </summary>
	bool IsStartingMember(long _id)
	{
		TeamData teamData = GameStateManager.TeamData.Value;
		if (teamData.goalKeeper == _id)
		{
			return true;
		}
		if (System.Array.IndexOf(teamData.fieldPlayers, _id) >= 0)
		{
			return true;
		}
		return false;
	}
	
	bool IsSubMember(long _id)
	{
		TeamData teamData = GameStateManager.TeamData.Value;
		if (teamData.subPlayers != null)
		{
			if (System.Array.IndexOf(teamData.subPlayers, _id) >= 0)
				return true;
		}
		return false;
	}

	bool IsReserveMember(long _id)
	{
		TeamData teamData = GameStateManager.TeamData.Value;
		if (teamData.reserves != null)
		{
			if (System.Array.IndexOf(teamData.reserves, _id) >= 0)
				return true;
		}
		return false;
	}

	public void SetData(int _index,OwnedFootballerData _data,Callback _callback)
	{
		// A null entry leaves the row and its stored callback unchanged.
		if(_data!=null)
		{
			index=_index;
			data=_data;
			nameLabel.Text=data.commonData.name;
			lebelLabel.Text = "Lv."+data.level.ToString();
			lebelLabel.UpdateView();
			powerLabel.Text=string.Empty+_data.GetTotal();
			
			RarityData rarity=DataBase.ManagerBase<RarityDataManager, RarityData>.Get(data.commonData.rarity_id);
			
			// Draws one star per rarity id, spaced 24 units apart from x -310, so the third star
			// sits at x -262.
			int starCount = rarity.id;
			for (int i = 0; i < starCount; i++)
			{
				GameObject star = Instantiate(starPrefab) as GameObject;
				star.transform.parent = transform;
				star.transform.position = transform.position + new Vector3(-310 + i * 24, -15, -1);
				star.layer = gameObject.layer;
				
			}

			positionIcon.renderer.material.mainTexture = Resources.Load(PlayerPositionIcon.GetIconPath((int)_data.commonData.position_id, true), typeof(Texture2D)) as Texture2D;
			
			int state = _data.commonData.Present_sale_state;
			// Only the first matching state, in the order below, sets the status text; if none
			// matches, the label keeps its current text.
			if(state > 0)
			{
				if(_data.commonData.IsState(FootballerInfoType.NORMAL_STAMEN))
				{
					signUpLabel.textId="C_PRESENT_STATE_START_MEMBER";
				}
				else if(_data.commonData.IsState(FootballerInfoType.CUP_PLAYER))
				{
					signUpLabel.textId="C_PRESENT_STATE_CUP_MEMBER";
				}
				else if(_data.commonData.IsState(FootballerInfoType.LEGEND_PLAYER))
				{
					signUpLabel.textId="C_PRESENT_STATE_LEGEND_MEMBER";
					DebugTool.Log("<color=lime>Call Legend Player</color>");
				}
				else if(_data.commonData.IsState(FootballerInfoType.TRADE))
				{
					signUpLabel.textId="C_PRESENT_STATE_TRADE";
				}
				else if(_data.commonData.IsState(FootballerInfoType.PRESENT_NG))
				{
					signUpLabel.textId="C_PRESENT_STATE_NOT_GIFT";
				}
			}
			else
			{
				// Only players without a sale state get the info button. Its text changes only for
				// bench or reserve members and otherwise keeps the prefab text.
				infoButtonObj=(LabelButton)Instantiate(infoButtonPrefab);
				infoButtonObj.gameObject.transform.parent=base.gameObject.transform;
				infoButtonObj.gameObject.transform.position=infoPos.position;
				
				infoButtonObj.scriptWithMethodToInvoke=this;
				infoButtonObj.UpdateView();
				
				if (IsSubMember(_data.id))
					infoButtonObj.Text = TextDataManager.Change("C_PRESENT_BUTTON_BENCH");
				else if (IsReserveMember(_data.id))
					infoButtonObj.Text = TextDataManager.Change("C_PRESENT_BUTTON_RERERVE");
			}
			callback=_callback;
		}
	}
	
	public void Hide()
	{
		GameStateManager.DeactivateChildren(base.gameObject, false);
		base.gameObject.SetActiveRecursively(false);
	}
	
	public void OnClickInfoButton()
	{
		DebugTool.Log("OnClickInfoButton");
		
		if(callback!=null)
		{
			callback(index,data,1);
		}
	}
}
