/*
 * Shows one owned footballer in the fixed trade list. SetData writes the name, a row of star
 * images and the position icon, and stores the callback. Update switches between the two info
 * buttons every frame, and onClickInfo reports the row through the callback with result 1.
 */
using UnityEngine;

public class TradePlayerFixListPanel : MonoBehaviour
{
	public enum CHECK_TYPE
	{
		NON = 0,
		CHECK,
		DONE,
		DISBLE,
	}
	
	public	delegate void Callback(int _index,OwnedFootballerData _data,int _result);
	
	private int						index;
	
	public OwnedFootballerData 		data;
	
	
	public Label 					nameLabel;
	public Label					lebelLabel;
	public Label					powerLabel;
	public Label					signUpLabel;
	public GameObject				positionIcon;
	public GameObject				starPrefab;
	
	public LabelButton				infoButton;
	public LabelButton				infoButton2;
	private Callback				callback = null;
	
	public  Transform				infoPos;
	public  Transform				salePos;
	
	public GameObject				staMemIconPrefab = null;
	
	public CHECK_TYPE				currentCheckType = CHECK_TYPE.NON;
	
	/// <summary>
	/// Both info buttons invoke their methods on this panel.
	/// </summary>
	void Awake()
	{
		infoButton.scriptWithMethodToInvoke = this;
		infoButton2.scriptWithMethodToInvoke = this;
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(data != null)
		{
			UserData	udata = GameStateManager.UserData.Value;
			if(udata != null)
			{
				// The second info button shows only for a footballer with bonus points that
				// belongs to the current user; otherwise the first button is shown.
				if ((data.bonus_point > 0) && (udata.id == data.user_id))
				{
					GameStateManager.DeactivateChildren(infoButton2.gameObject,true);
					GameStateManager.DeactivateChildren(infoButton.gameObject,false);
					infoButton2.gameObject.SetActiveRecursively(true);
					infoButton.gameObject.SetActiveRecursively(false);
				}
				else
				{
					GameStateManager.DeactivateChildren(infoButton2.gameObject,false);
					GameStateManager.DeactivateChildren(infoButton.gameObject,true);
					infoButton2.gameObject.SetActiveRecursively(false);
					infoButton.gameObject.SetActiveRecursively(true);

				}
			}
		}
	}
	
	public void SetData(int _index,OwnedFootballerData _data,Callback _callback)
	{
		if(_data != null)
		{
			index = _index;
			data = _data;
			nameLabel.Text = data.commonData.name;
			
			
			RarityData  rdata = RarityDataManager.Get(data.commonData.rarity_id);
			int count = rdata.id;
			// One star is placed per step of the rarity data id, 24 units apart starting from x =
			// -95, so an id of 3 gives stars at -95, -71 and -47.
			for(int i=0;i<count;i++)
			{
				GameObject gobj = Instantiate(starPrefab) as GameObject;
				gobj.transform.parent = this.transform;
				gobj.transform.position = this.transform.position + new Vector3(-95f + i * 24,-15,-1);
				gobj.layer = this.gameObject.layer;
			}
			
			positionIcon.renderer.material.mainTexture = Resources.Load(PlayerPositionIcon.GetIconPath((int)_data.commonData.position_id,true),typeof(Texture2D)) as Texture2D;
		}
		// The callback is stored even when _data is null, which leaves index and data from any
		// earlier call.
		callback = _callback;
	}

	public void	Hide()
	{
		GameStateManager.DeactivateChildren(this.gameObject,false);
		this.gameObject.SetActiveRecursively(false);
	}
	
	public void onClickInfo()
	{
		DebugTool.Log("OnClickInfoButton");
		
		if(callback != null)
		{
			callback(index,data,1);
		}
	}
}
