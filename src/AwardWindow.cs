/*
 * Shows a cup's awards in two slots, left (index 0) and right (index 1). Each slot shows an item
 * icon, a footballer avatar with name and rarity stars, or nothing. startChange picks the schedule
 * record and stores japancupFlg, then checks that some award is marked for display and passes the
 * cup to setData. setData sends the first left and first right award to setupAward and clears any
 * slot left empty. Slot arrays are indexed 0 and 1, and the seven posStar objects are shared by
 * both slots.
 */
using UnityEngine;
using DataBase;

public class AwardWindow : MonoBehaviour {
	public GameObject []image_Award;
	public GameObject []image_Position;
	public PlayerAvatar.AvatarController []avatar_Award;
	public GuiCameraClipController [] clipCamera;
	public Label []label_Name;
	public Label label_Aword;
	public GameObject award_window_leftItem;
	public GameObject []posStar;
	/// <summary>
	/// Cup number accepted by startChange; once it is nonzero, later nonzero cups are ignored.
	/// </summary>
	int cup_number = 0;
	CampaignInfoDialog campaign;
	
	/// <summary>
	/// Chooses the schedule lookup type in setData: 1 when set, otherwise 4, so startChange must
	/// run before setData.
	/// </summary>
	int japancupFlg = 0;
	CupScheduleData scheduleData;


	/// <summary>
	/// Hides both award images and the left-item panel until setupAward shows whichever applies.
	/// </summary>
	void Awake()
	{
		if(image_Award[0] != null)
		{
			image_Award[0].SetActive(false);
		}
		if(image_Award[1] != null)
		{
			image_Award[1].SetActive(false);
		}
		if(award_window_leftItem != null)
		{
			award_window_leftItem.SetActive(false);
		}
	}

	// Use this for initialization
	void Start () {
		campaign = FindObjectOfType(typeof(CampaignInfoDialog)) as CampaignInfoDialog;
	}
	
	// Update is called once per frame
	void Update () {
		// While Start found no CampaignInfoDialog, every frame moves the whole left avatar
		// hierarchy onto the named cut-scene layer.
		if(campaign == null &&
		   avatar_Award[0] != null)
		{
			ChangeTargetLayer(avatar_Award[0].transform, "(Cut Scene) Initiator");
		}
	}

	public void setData( int in_cupNumber )
	{
		// Zero means no cup, and nothing is changed.
		if(in_cupNumber != 0)
		{
			CupScheduleData cupCupData = null;
			if( japancupFlg == 1 ){
				cupCupData= CupScheduleDataManager.GetData(in_cupNumber, 1);
			}else{
				cupCupData= CupScheduleDataManager.GetData(in_cupNumber, 4);
			}
			if(cupCupData != null){
				label_Aword.text = cupCupData.GetAwardName(false);
				CupAwardData[] awardCupData = CupAwardDataManager.GetAwards(cupCupData.id, 1);
				if( awardCupData != null ){
					// Bit 1 marks the left slot as filled and bit 2 the right, so only the first
					// award per side is used. For example, awards RIGHT, LEFT, LEFT give masks 2,
					// then 3, and the third award is skipped.
					int awardData = 0;
					UserData userData = GameStateManager.UserData.Value;
					if( userData != null && userData.IsCompletedTutorial()){
						for( int i=0; i<awardCupData.Length; i++){
							if( awardCupData[i].show_top == CupAwardData.SHOW_TOP.LEFT ){
								if( (awardData & 1) == 0 ){
									clipCamera[0].UpdateSetting(new GuiCameraClipController.CenterPosition(46f, -298, 599f));
									clipCamera[0].setUpdateSetting(true);
									setupAward( 0, awardCupData[i].item_id, awardCupData[i].footballer_id );
									awardData |= 1;
								}
							}else if(awardCupData[i].show_top == CupAwardData.SHOW_TOP.RIGHT ){
								if((awardData & 2) == 0 ){
									setupAward( 1, awardCupData[i].item_id, awardCupData[i].footballer_id );
									awardData |= 2;
								}
							}
						}
					}
					// Sides with no award, or every side when the tutorial is incomplete or no
					// user data exists, are cleared with ids 0, 0.
					if((awardData & 1) == 0 ){
						setupAward(0, 0, 0);
					}
					if((awardData & 2) == 0 ){
						setupAward(1, 0, 0);
					}
				}
			}
		}
	}
	
	void ChangeTargetLayer(Transform target, string layerName)
	{
		target.gameObject.layer = LayerMask.NameToLayer(layerName);
		foreach (Transform child in target)
		{
			child.gameObject.layer = LayerMask.NameToLayer(layerName);
			ChangeTargetLayer(child, layerName);
		}
	}

	/// <summary>
	/// A nonzero item id wins over a footballer id. The item branch removes that slot's avatar,
	/// camera, name and position objects. The footballer branch removes the icon, and zero ids
	/// remove both. Removed slot objects are set to null and stay gone.
	/// </summary>
	void setupAward( int in_index, int in_item_id, int in_footballer_id ){
		if( in_item_id != 0 ){
			if(avatar_Award[in_index] != null){
				Destroy(avatar_Award[in_index].gameObject);
				avatar_Award[in_index] = null;
				Destroy(clipCamera[in_index].gameObject);
				clipCamera[in_index] = null;
				Destroy(label_Name[in_index].gameObject);
				label_Name[in_index] = null;
				Destroy(image_Position[in_index].gameObject);
				image_Position[in_index] = null;

				// posStar is shared, so clearing one slot hides the other slot's stars too.
				for(sbyte i=0; i<7; i++){
					if(posStar[i].activeSelf){
						posStar[i].SetActive(false);
					}
				}
			}
			ItemData itemData = ItemDataManager.Get(in_item_id);
			if( itemData != null ){
				if(image_Award[in_index] != null){
					image_Award[in_index].SetActive(true);
					image_Award[in_index].renderer.material.mainTexture = 
						itemData.LoadIcon();
				}
				if( in_index == 0){
					award_window_leftItem.SetActive(true);
				}
			}
		}else if( in_footballer_id != 0 ){
			if(image_Award[in_index] != null){
				Destroy(image_Award[in_index]);
				image_Award[in_index] = null;
			}
			
			UserData userData = GameStateManager.UserData.Value; 
			PcFootballerData pcFootballerData = 
				PcFootballerDataManager.Get(in_footballer_id);
			if( pcFootballerData != null && userData != null ){
				UniformAvatarInfomation uniformData = null;
				Texture[] defTexture = null;
				// Goalkeepers take the keeper uniform and body textures, and every other position
				// takes the field ones.
				if( pcFootballerData.position_id != FootballerPositionType.GK ){
					uniformData = userData.field_uniform;
					defTexture = GameStateManager.Instance.GetFeildPlayerBodyTexture();
				}else{
					uniformData = userData.keeper_uniform;
					defTexture = GameStateManager.Instance.GetGoalKeeperBodyTexture();
				}
				avatar_Award[in_index].Infomation.SetInfomation(pcFootballerData.person);
				avatar_Award[in_index].Infomation.SetInfomation(uniformData, defTexture);
				avatar_Award[in_index].Generate();
				avatar_Award[in_index].PlayAnimation(PlayerAvatar.AnimationId.C_Select, UnityEngine.PlayMode.StopSameLayer);
				label_Name[in_index].Text = pcFootballerData.name;
				if( clipCamera != null){
					clipCamera[in_index].camera.orthographicSize = 60f;
					clipCamera[in_index].camera.clearFlags = CameraClearFlags.Depth;
				}
				int star = pcFootballerData.rarity_id;
				// Stars below rarity_id are shown and the rest hidden. For example, rarity 3
				// lights stars 0 to 2 and hides 3 to 6.
				for(sbyte i=0; i<7; i++){
					if(i < star){
						posStar[i].SetActive(true);
					}else{
						posStar[i].SetActive(false);
					}
				}
				if( in_index == 0){
					award_window_leftItem.SetActive(false);
				}
			}
		}else{
			if(avatar_Award[in_index] != null){
				Destroy(avatar_Award[in_index].gameObject);
				avatar_Award[in_index] = null;
				Destroy(clipCamera[in_index].gameObject);
				clipCamera[in_index] = null;

				for(sbyte i=0; i<7; i++){
					if(posStar[i].activeSelf){
						posStar[i].SetActive(false);
					}
				}
			}
			if(image_Award[in_index] != null){
				Destroy(image_Award[in_index]);
				image_Award[in_index] = null;
			}
		}
	}

	public void startChange(int in_cupNumber)
	{		
		// Award data is loaded before any lookup below.
		CupAwardDataManager.Instance.Load();
		// Only the first nonzero cup is processed; zero is passed through to setData.
		if(in_cupNumber > 0 && cup_number == 0){
			bool flg = false;
			scheduleData = CupScheduleDataManager.GetData(in_cupNumber, 1);
			// When no type-1 record exists or its japan flag is 0, the type-4 record is used
			// instead.
			japancupFlg = scheduleData != null ? scheduleData.japan_cup_flag : 0;
			if( japancupFlg == 0 ){
				scheduleData = CupScheduleDataManager.GetData(in_cupNumber, 4);
			}
			if( scheduleData != null ){
				DebugTool.Log("schedule: " + scheduleData.id);
				CupAwardData[] cupAwardData = 
					CupAwardDataManager.GetAwards(scheduleData.id, 1);
				for( int i=0; cupAwardData != null && i<cupAwardData.Length; i++ ){
					// The cup is kept only if at least one award has a nonzero show_top.
					if( cupAwardData[i].show_top != 0 ){
						flg = true;
						break;
					}
				}
			}
			
			if(flg){
				cup_number = in_cupNumber;
				setData( cup_number );
			}else{
				setData( 0 );
			}
		}else if(in_cupNumber == 0){
			setData( in_cupNumber );
		}
	}
}
