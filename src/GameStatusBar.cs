/*
 * Unity component that shows the player's points, money and point-recovery timers in a status bar.
 * Each in-game frame it reads the LEGEND_ONOFF constant. A value of 1 shows the legend mission
 * labels, uses the HAFE text keys and a compact layout; any other value hides those labels and
 * uses the other layout. It then fills the labels from GameStateManager.UserData and does nothing
 * while that value is null. The static Instance refers to the live component between Awake and
 * OnDestroy.
 */
using UnityEngine;

/// <summary>
/// ゲームステータスバー
/// </summary>
public class GameStatusBar : MonoBehaviour
{
	public Label	gamePointValue;			//!< バトルポイント
	public Label	moneyValue;				//!< マネー
	public Label	costTrainingValue;		//!< 消費修行ポイント
	public Label	costMatchValue;			//!< 消費試合ポイント
	public Label	costLegendMissionValue;	//!< 消費集団戦団ミッションポイント
	public Label	healTrainingValue;		//!< 回復修行ポイント
	public Label	healMatchValue;			//!< 回復試合ポイント
	public Label	healLegendMissionValue;	//!< 回復集団戦団ミッション
	/// <summary>
	/// Colour for recovery labels while points are still recovering (seconds above zero);
	/// healFixColor is used once the count reaches zero.
	/// </summary>
	public Color	healYetColor;			//!< 回復ポイント最大まで色
	public Color	healFixColor;			//!< 回復ポイント最大色
	
	public Label	legendTitle;			//!< legendTitle
	public Label	legendHealTitle;		//!< legendHealTitle
	public Label	matchTitle;				//!< matchTitle
	public Label	matchHealTitle;			//!< matchHealTitle
	public Label	trainingTitle;			//!< trainingTitle
	public Label	trainingHealTitle;		//!< trainingHealTitle
	
	public UIButton AddSOLMELORButton;

	public GameObject SOLMELORPointTitle;
	public GameObject SOLMELORPointNum;
	public static GameStatusBar Instance { get; private set; }

	/// <summary>
	/// Update sets this before calling setupPosition and UpdateView, which read it to pick the
	/// layout, the format keys and whether the legend labels are filled.
	/// </summary>
	private bool isLegendOn = false;
	
	public void Awake()
	{
		Instance = this;
	}
	
	// Use this for initialization
	void	Start()
	{
	}
	public void OnDestroy() {
		Instance = null;
	}
	// Update is called once per frame
	public void	Update()
	{
		if(!GameStateManager.IsInGame) {
			return;
		}
		// 集団戦団ミッションステキャラ用
		int intervalLegend = GameConstantDataManager.GetConstantData("LEGEND_ONOFF").intValue;
		// Any value other than 1 counts as off.
		if(intervalLegend == 1)
		{
			healLegendMissionValue.gameObject.SetActive(true);
			costLegendMissionValue.gameObject.SetActive(true);
			
			legendTitle.gameObject.SetActive(true);
			legendHealTitle.gameObject.SetActive(true);
			
			// Title texts are reassigned every frame, so the shown text always follows the current
			// constant.
			matchTitle.Text = TextDataManager.Change("C_STATUSBAR_LABEL_COST_MATCH_TITLE_HAFE");
			trainingTitle.Text = TextDataManager.Change("C_STATUSBAR_LABEL_COST_TRAINING_TITLE_HAFE");
			
			matchHealTitle.Text = TextDataManager.Change("C_STATUSBAR_LABEL_HEAL_COST_TITLE_HAFE");
			trainingHealTitle.Text = TextDataManager.Change("C_STATUSBAR_LABEL_HEAL_COST_TITLE_HAFE");
			
			isLegendOn = true;
		}
		else
		{	
			healLegendMissionValue.gameObject.SetActive(false);
			costLegendMissionValue.gameObject.SetActive(false);
			
			legendTitle.gameObject.SetActive(false);
			legendHealTitle.gameObject.SetActive(false);
			
			matchTitle.Text = TextDataManager.Change("C_STATUSBAR_LABEL_COST_MATCH_TITLE");
			trainingTitle.Text = TextDataManager.Change("C_STATUSBAR_LABEL_COST_TRAINING_TITLE");
			
			matchHealTitle.Text = TextDataManager.Change("C_STATUSBAR_LABEL_HEAL_COST_TITLE");
			trainingHealTitle.Text = TextDataManager.Change("C_STATUSBAR_LABEL_HEAL_COST_TITLE");		
			
			isLegendOn = false;						
		}
		
		setupPosition();
		UpdateView();
	}
	
	/// <summary>
	/// View更新
	/// </summary>
	public void UpdateView()
	{
		// Each setter below reads UserData again and returns on null, so the public ones are also
		// safe to call from outside Update.
		UserData user = GameStateManager.UserData.Value;
		if(user == null) {
			return;
		}

		string	str;
		
		// バトルポイント
		str = user.game_point.ToString();
		gamePointValue.text = str;
		
		// マネー
		str = user.money.ToString();
		moneyValue.text = str;
		
		// 消費修行ポイント
		SetTrainingCostValue(costTrainingValue);
		
		// 消費試合ポイント
		SetMatchCostValue(costMatchValue);
		
		// 回復修行ポイント
		SetTrainingHealValue(healTrainingValue);
		
		// 回復試合ポイント
		SetMatchHealValue(healMatchValue);
		
		// 集団戦団ミッションポイントはオンの時だけセット
		if(isLegendOn == true)
		{
			// 消費集団戦団ミッション
			SetLegendMissionCostValue(costLegendMissionValue);
			
			// 回復集団戦団ミッション
			SetLegendMissionhHealValue(healLegendMissionValue);
		}
	}
	
	/// <summary>
	/// 消費修行ポイントを設定
	/// </summary>
	/// <param name="label">設定するラベル</param>
	public void SetTrainingCostValue(Label label)
	{
		UserData user = GameStateManager.UserData.Value;
		if(user == null) {
			return;
		}

		SetCostValue(label, user.training_Point, user.max_training_point);
	}
		
	/// <summary>
	/// 消費試合ポイントを設定
	/// </summary>
	/// <param name="label">設定するラベル</param>
	private void SetMatchCostValue(Label label)
	{
		UserData user = GameStateManager.UserData.Value;
		if(user == null) {
			return;
		}

		SetCostValue(label, user.match_point, user.max_match_point);
	}
	
	/// <summary>
	/// 消費集団戦団ミッションポイントを設定
	/// </summary>
	/// <param name="label">設定するラベル</param>
	private void SetLegendMissionCostValue(Label label)
	{
		UserData user = GameStateManager.UserData.Value;
		if(user == null) {
			return;
		}

		SetCostValue(label, user.legend_point, user.max_legend_point);
	}
	
	/// <summary>
	/// 消費ポイント設定
	/// </summary>
	/// <param name="label">設定するラベル</param>
	/// <param name="now">現在ポイント</param>
	/// <param name="max">最大ポイント</param>
	private void SetCostValue(Label label, int now, int max)
	{
		// The format key follows isLegendOn as last set by Update; now and max fill format
		// arguments 0 and 1.
		string str = string.Empty;
		
		if(isLegendOn == true)
		{
			str = string.Format(TextDataManager.Change("C_STATUSBAR_LABEL_COST_VALUE_HAFE"), now, max);
		}
		else
		{
			str = string.Format(TextDataManager.Change("C_STATUSBAR_LABEL_COST_VALUE"), now, max);
		}
		
		label.Text = str;
	}
	
	/// <summary>
	/// 回復修行ポイントを設定
	/// </summary>
	/// <param name="label">設定するラベル</param>
	public void SetTrainingHealValue(Label label)
	{
		UserData user = GameStateManager.UserData.Value;
		if(user == null) {
			return;
		}

		SetHealValue(label, user.seconds_to_recover_training_point);
	}
	
	/// <summary>
	/// 回復試合ポイントを設定
	/// </summary>
	/// <param name="label">設定するラベル</param>
	private void SetMatchHealValue(Label label)
	{
		UserData user = GameStateManager.UserData.Value;
		if(user == null) {
			return;
		}

		SetHealValue(label, user.seconds_to_recover_match_point);
	}
	
	/// <summary>
	/// 回復集団戦団ミッションポイントを設定
	/// </summary>
	/// <param name="label">設定するラベル</param>
	private void SetLegendMissionhHealValue(Label label)
	{
		UserData user = GameStateManager.UserData.Value;
		if(user == null) {
			return;
		}

		SetHealValue(label, user.seconds_to_recover_legend_point);
	}
	
	/// <summary>
	/// 回復ポイント設定
	/// </summary>
	/// <param name="label">設定するラベル</param>
	/// <param name="sec">秒</param>
	private void SetHealValue(Label label, int sec)
	{
		// Splits the count for format arguments 0, 1 and 2. Example: 3725 gives minute 62 and hour
		// 1, then minute 2 and sec 5, so the output is 1:02:05 in the format's shape.
		int rawSec	= sec;
		int minute	= sec / 60;
		int hour	= minute/ 60;
		minute = minute % 60;
		sec = sec % 60;
		
		string str = string.Format(TextDataManager.Change("C_STATUSBAR_LABEL_HEAL_COST_VALUE"), hour, minute, sec);
		label.text = str;
		// The colour test uses the count from before the split, because sec is overwritten with
		// the remainder.
		if(0<rawSec)
		{
			label.textColor = healYetColor;
		}
		else
		{
			label.textColor = healFixColor;
		}
		label.UpdateView();
	}
	
	/// <summary>
	/// お金を増やすボタンをクリック
	/// </summary>
	public void OnButtonClickMoneyAdd()
	{
		DebugTool.Log("OnButtonClickMoneyAdd");
		// The tab message is sent only if the scene already reads as Shop after this request.
		GameStateManager.GotoSceneFromMenuBar(GameScene.Shop, ShopScene.DELIVERY_FLAG_BUY_SOLMELOR_POINTS);
		// The tab switch is sent by name to the object called SceneState. Unity's SendMessage logs
		// an error if no component there has SetSOLMELORPointTab.
		if(GameStateManager.Scene == GameScene.Shop)
		{
			GameObject obj = GameObject.Find("SceneState");
			if(obj != null)
			{
				obj.SendMessage("SetSOLMELORPointTab");
			}
		}
	}

	
	/// <summary>
	/// Called every frame from Update, so the positions always match the current mode.
	/// </summary>
	public void setupPosition()
	{
		if(isLegendOn == true)
		{
			// Compact layout: cost values on the upper row (y 11–13), recovery values on the lower
			// row (y -19 to -17), match on the right and training on the left.
			matchTitle.gameObject.transform.localPosition = new Vector3(38f,11f,-3f);
			matchHealTitle.gameObject.transform.localPosition = new Vector3(38f,-19f,-2f);
			
			costMatchValue.gameObject.transform.localPosition = new Vector3(110f,13f,-6f);
			healMatchValue.gameObject.transform.localPosition = new Vector3(88f,-17f,-2f);
			
			trainingTitle.gameObject.transform.localPosition = new Vector3(-125f,11f,-6f);
			trainingHealTitle.gameObject.transform.localPosition = new Vector3(-125f,-19f,-8f);
			
			costTrainingValue.gameObject.transform.localPosition = new Vector3(-51f,13f,-6f);
			healTrainingValue.gameObject.transform.localPosition = new Vector3(-77f,-17f,-2f);
		}
		else
		{
			// Normal layout: training on the upper row, match on the lower row, cost columns on
			// the left and recovery columns on the right.
			matchTitle.gameObject.transform.localPosition = new Vector3(-110f,-15f,-2f);
			matchHealTitle.gameObject.transform.localPosition = new Vector3(160f,-15f,-2f);
			
			costMatchValue.gameObject.transform.localPosition = new Vector3(10f,-13f,-2f);
			healMatchValue.gameObject.transform.localPosition = new Vector3(285f,-13f,-2f);
			
			trainingTitle.gameObject.transform.localPosition = new Vector3(-110f,15f,-2f);
			trainingHealTitle.gameObject.transform.localPosition = new Vector3(160f,15f,-2f);
			
			costTrainingValue.gameObject.transform.localPosition = new Vector3(10f,17f,-2f);
			healTrainingValue.gameObject.transform.localPosition = new Vector3(285f,17f,-2f);
		}
	}
}
