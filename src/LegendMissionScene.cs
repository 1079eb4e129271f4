using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LegendMissionScene : MonoBehaviour
{
	public enum NowState
	{
		TOP,
		PROGRESS,
		MATCH
	}

	public enum StageInfoState
	{
		Normal,
		Disabled
	}

	private class AutoUseHealItem
	{
		public int nItemID;
		public int nCanGift;

		public AutoUseHealItem(int _nItemID, int _nCanGift)
		{
			nItemID = _nItemID;
			nCanGift = _nCanGift;
		}
	}

	private const int NON_MISSION = -1;

	private const int MAX_MISSION_CNT = 3;

	private const int FIELD_MAX = 10;

	public GameObject pLegendTop;

	public GameObject pLegendProgress;

	public GameObject pLegendMatch;

	public UniformAvatarInfomation uniform = new UniformAvatarInfomation();

	private bool isPushButton;

	private NowState now;

	public LegendScheduleData pLegendData;

	private LegendInfo InfoData;

	public LegendClubData pLegendTeamData;

	private LegendCorrectionParam pLegendParam;

	public LegendCirclesData pCirclesData;

	public LabelButton BackButton;

	public LabelButton NextButton;

	public LabelButton NotNextButton;

	public LabelButton TeamButton;

	public LabelButton ItemButton;

	public Label pBarEndSpan;

	public Label pBarCharengeNum;

	public bool isGetHelper;

	public GameObject pLock_Advent;

	public PlayerAvatar.AvatarController legend;

	public Texture[] pTexLockAdvent;

	public Label[] pSkills;

	public Label pLegendName;

	public Label pLegendLebel;

	public Label pLegendAdvent;

	public GuiCameraClipController pAvaCam2;

	public GameObject pMissionTab;

	public GameObject pFriendTab;

	public GameObject pDispatchTab;

	public Texture[] pTabTex;

	public GameObject p2D_Captian_top;

	public PlayerAvatar.AvatarController legend2;

	public Label pLegendTitle;

	public Label pDifficulty;

	public Label pComplete;

	public Label pStageNum;

	public Label[] pMissionName;

	public Label pLegendSpeech;

	public LabelButton pNextStage;

	public LabelButton pBackStage;

	public GameObject pStampAll;

	public GameObject[] pStamp;

	public GameObject pItem;

	public GameObject pClear;

	private int success_cnt;

	private bool stmp_flag;

	private bool create_flag;

	private ProgressStampMove pStampMove;

	public GameObject p2D_Captian_prog;

	public Label LabelMyCulbName;

	public Label LabelMyCulbLevel;

	public GameObject ImageMyEmblem;

	public Label pMyTitle;

	public GameObject pMyHistry;

	public GameObject pLegendHistry;

	public Label LabelLegendCulbLevel;

	public Label LabelOpponentCulbName;

	public Label LabelOpponentCulbLevel;

	public GameObject ImageOpponentEmblem;

	private LegendClubData legendOpponent;

	public Dictionary<long, OwnedFootballerData> OwnedFootballers;

	private int StrongestEleven;

	private List<LegendUserFootBallerPower> FieldPower = new List<LegendUserFootBallerPower>();

	private List<LegendUserFootBallerPower> GkPower = new List<LegendUserFootBallerPower>();

	public Label labelCurrentGameCost;

	public Label labelAfterGameCost;

	public Label labelAfterGameCostName;

	public Label labelNeededGameCost;

	public Label labelNeededGameCostName;

	public Label labelCantPlayMatch;

	public Label labelNawGameCostName;

	private int currentGameCost;

	private int afterGameCost;

	private int needGameCost = 2;

	public Label WinValu;

	public Label LoseValu;

	public Label DrawValu;

	public Label E_WinValu;

	public Label E_LoseValu;

	public Label E_DrawValu;

	public GameObject theGame;

	public GameResultScreen resultPrefab;

	public bool isOpenResult;

	private List<LegendHelper> helperList = new List<LegendHelper>();

	public int Stage_Max;

	public bool f_DialogOk;

	public bool EndSlotFlg;

	public bool EndDialogFlg;

	public int result_ids;

	public bool isSceneWait;

	public int old_stage_num;

	public bool isUpdate;

	private int stage_cnt = 1;

	private int stage_old = 1;

	private int circle_cnt = 1;

	private LegendMissionResult pre_mission = new LegendMissionResult();

	public CLegendAppearanceScene m_appearanceLegendPrefab;

	private CLegendAppearanceScene m_appearanceLegendObj;

	private void Awake()
	{
		DebugTool.Log("<color=magenta>LegendScene:Awake</color>");
		GameStateManager.SetScreenForRepresentationGame(false);
		GameStateManager.SetBlinkLegendMission(false);
		InfoData = GameStateManager.LegendInfo.Value;
		pLegendParam = new LegendCorrectionParam();
		pLegendTeamData = new LegendClubData();
		pre_mission = InfoData.previous_mission;
		LegendSceneInit();
		stmp_flag = InfoData.f_stamp;
		old_stage_num = InfoData.stage_old;
		isSceneWait = true;
		CameraUtility.setupCamera();
	}

	private IEnumerator Start()
	{
		DebugTool.Log("<color=lime>LegendScene:START</color>");
		pAvaCam2.camera.orthographicSize = 70f;
		pAvaCam2.camera.clearFlags = CameraClearFlags.Depth;
		yield return StartCoroutine(WaitingForResultClosed());
		new Network.MessageGetLegendInfo(CallBackGetState, OnCallbackErrorDialog).Send();
		switch (now)
		{
		case NowState.PROGRESS:
			DebugTool.Log("<color=lime>LegendScene:NowState.PROGRESS</color>");
			GameStateManager.DeactivateChildren(pLegendProgress.gameObject);
			pLegendTop.SetActive(false);
			pLegendProgress.SetActive(true);
			pStampAll.SetActive(true);
			pLegendMatch.SetActive(false);
			TeamButton.gameObject.SetActive(true);
			ItemButton.gameObject.SetActive(true);
			if (pLegendData.manager_flg != 1)
			{
				p2D_Captian_prog.SetActive(false);
			}
			if (stage_cnt == 1)
			{
				pBackStage.gameObject.SetActive(false);
			}
			if (stage_cnt == Stage_Max)
			{
				pNextStage.gameObject.SetActive(false);
			}
			if (success_cnt == 5)
			{
				pClear.SetActive(true);
			}
			else
			{
				pClear.SetActive(false);
			}
			break;
		}
		ShowBarButtons(true);
		pBarEndSpan.SetVisible(true);
	}

	private void Update()
	{
		if (now == NowState.MATCH)
		{
			UpdateCostTest();
		}
		if (!CheckEndLegendMission() && InfoData.legend_circle_result[1].entry_viewed == 1 && InfoData.legend_circle_result[InfoData.circle_now].sloat_flag != 2)
		{
			UpdateEndSpan();
		}
		if (isOpenResult && NextButton.gameObject.activeSelf)
		{
			NextButton.gameObject.SetActive(false);
		}
		if (CheckEndLegendMission() || InfoData.legend_circle_result[1].entry_viewed != 1 || now != NowState.PROGRESS || !InfoData.f_stamp || isOpenResult || isSceneWait)
		{
			return;
		}
		DebugTool.Log("<color=lime>Stamp!!!!!!!</color>");
		StampAction();
		if (pStampMove.CheckStompOK())
		{
			if (InfoData.legend_schedule_id != 0)
			{
				if (CheckCircleSlotFlag())
				{
					success_cnt = InfoData.previous_mission.success_cnt + 1;
				}
				else
				{
					success_cnt = InfoData.legend_mission_result[stage_old].success_cnt;
				}
			}
			pStamp[success_cnt - 1].SetActive(true);
			pStampMove.SetStompOK(false);
		}
		if (pStampMove.CheckStompEnd())
		{
			isPushButton = false;
			stmp_flag = false;
			InfoData.f_stamp = false;
			stage_cnt = stage_old;
			UnityEngine.Object.Destroy(pStampMove.gameObject);
			if (success_cnt == 5)
			{
				DebugTool.Log("<color=lime>Item Get!!</color>");
				pClear.SetActive(true);
				GetItemDialog();
			}
			DebugTool.Log("<color=lime>情報変更</color>");
		}
		else
		{
			DebugTool.Log("<color=lime>InfoData.f_stamp = </color>" + InfoData.f_stamp);
			if (success_cnt != 5)
			{
				isPushButton = true;
			}
		}
	}

	public void OnDestroy()
	{
	}

	public void LegendSceneInit()
	{
		DebugTool.Log("<color=lime>LegendScene:LegendSceneInit()</color>");
		ItemButton.Text = LegendTextDataManager.Change("C_LEGEND_LABEL_BARBUTTON_USE_ITEM");
		NotNextButton.Text = LegendTextDataManager.Change("C_LEGEND_CHARENG_WAIT");
		if (CheckEndLegendMission())
		{
			DebugTool.Log("<color=lime>開催していない.</color>");
			if (!CheckPreLegendScheduleData())
			{
				DebugTool.Log("<color=lime>前回参加スケジュールid = </color>" + InfoData.previous_legend_schedule_id);
				SetLegendTopClose(false);
				stage_cnt = InfoData.pre_stage_now;
				pLegendData = LegendScheduleDataManager.GetData(InfoData.previous_legend_schedule_id);
				pCirclesData = LegendCirclesDataManager.GetData(InfoData.GetPreCircleId());
				Stage_Max = LegendMissionsDataManager.GetStageCnt(InfoData.GetPreCircleId());
				pLegendData.AfterSetup();
				pLegendData.SetUpLegendClubData(pLegendTeamData);
				if (InfoData.previous_legend_circle_result[1].result_viewed == 1)
				{
					SetUpPreviosLegendProgressDisplay();
				}
			}
			else
			{
				DebugTool.Log("<color=lime>前回データなし.</color>");
				SetLegendTopClose(true);
			}
		}
		else if (InfoData.legend_circle_result[InfoData.circle_now].sloat_flag == 2)
		{
			DebugTool.Log("<color=lime>周回終了.</color>");
			SetLegendTopClose(false);
			stage_cnt = InfoData.stage_now;
			pLegendData = LegendScheduleDataManager.GetData(InfoData.legend_schedule_id);
			pCirclesData = LegendCirclesDataManager.GetData(InfoData.GetNowCircleId());
			Stage_Max = LegendMissionsDataManager.GetStageCnt(InfoData.GetNowCircleId());
			pLegendData.AfterSetup();
			pLegendData.SetUpLegendClubData(pLegendTeamData);
			SetUpLegendProgressDisplay();
		}
		else
		{
			DebugTool.Log("<color=lime>まだ全周回クリアしていない.</color>");
			if (InfoData.legend_circle_result[1].entry_viewed == 1)
			{
				DebugTool.Log("<color=lime> レジェンド出現演出を確認済み.</color>");
				pLock_Advent.renderer.material.mainTexture = pTexLockAdvent[1];
				GameStateManager.SetBlinkLegendMission(true);
				stage_cnt = InfoData.stage_now;
				stage_old = InfoData.stage_old;
				circle_cnt = InfoData.circle_now;
				Stage_Max = LegendMissionsDataManager.GetStageCnt(InfoData.GetNowCircleId());
				OwnedFootballers = GameStateManager.OwnedFootballerData.Value;
				pLegendData = LegendScheduleDataManager.GetData(InfoData.legend_schedule_id);
				pCirclesData = LegendCirclesDataManager.GetData(InfoData.GetNowCircleId());
				needGameCost = pCirclesData.legend_point_cost;
				pLegendData.AfterSetup();
				pLegendData.SetUpLegendClubData(pLegendTeamData);
				pLegendTeamData.GetLegendCorrection();
				SetUpLegendTopDisplay();
				if (CheckCircleSlotFlag())
				{
					SetUpPreviousProgressDisplay();
				}
				else
				{
					SetUpLegendProgressDisplay();
				}
				if (GameResult.isGameFinished)
				{
					DebugTool.Log("<color=lime>試合結果表示設定</color>");
					now = NowState.PROGRESS;
					pLegendTop.SetActive(false);
					ShowBarButtons(false);
					pBarEndSpan.SetVisible(false);
					NotNextButton.gameObject.SetActive(false);
					isOpenResult = true;
					SetupMacthResult();
				}
			}
			else
			{
				DebugTool.Log("<color=lime>レジェンド出現演出を確認していない.</color>");
				SetLegendTopClose(true);
				if (!CheckPreLegendScheduleData())
				{
					SetLegendTopClose(false);
					stage_cnt = InfoData.pre_stage_now;
					pLegendData = LegendScheduleDataManager.GetData(InfoData.previous_legend_schedule_id);
					pCirclesData = LegendCirclesDataManager.GetData(InfoData.GetPreCircleId());
					Stage_Max = LegendMissionsDataManager.GetStageCnt(InfoData.GetPreCircleId());
					pLegendData.AfterSetup();
					pLegendData.SetUpLegendClubData(pLegendTeamData);
					SetUpPreviosLegendProgressDisplay();
				}
			}
		}
	}

	public bool CheckEndLegendMission()
	{
		if (InfoData.legend_schedule_id == 0)
		{
			return true;
		}
		return false;
	}

	public bool CheckPreLegendScheduleData()
	{
		if (InfoData.previous_legend_schedule_id == 0)
		{
			return true;
		}
		return false;
	}

	public bool CallBackGetState(Network.Message _message)
	{
		if (!_message.IsSuccess)
		{
			return false;
		}
		Network.MessageGetLegendInfo messageGetLegendInfo = (Network.MessageGetLegendInfo)_message;
		GameStateManager.LegendInfo.UpdateData(messageGetLegendInfo.InfoData);
		InfoData = GameStateManager.LegendInfo.Value;
		InfoData.f_stamp = stmp_flag;
		InfoData.stage_old = old_stage_num;
		InfoData.previous_mission = pre_mission;
		LegendSceneInit();
		GetLegendHelper();
		return true;
	}

	private bool OnCallbackErrorDialog(Network.Message message, Network.ErrorType error, Network.StatusCode status)
	{
		if (error == Network.ErrorType.Connect)
		{
			GameStateManager.GotoScene(GameScene.Top);
			return true;
		}
		return false;
	}

	public void OnClickBackButton()
	{
		if (!isPushButton && !NewsView.Instance.IsOpen())
		{
			isPushButton = true;
			switch (now)
			{
			case NowState.TOP:
				GameStateManager.GotoScene(GameScene.Top);
				break;
			case NowState.PROGRESS:
				GameStateManager.DeactivateChildren(pLegendTop.gameObject);
				pLegendTop.SetActive(true);
				if (pLegendData.manager_flg == 1)
				{
					p2D_Captian_prog.SetActive(false);
					p2D_Captian_top.SetActive(true);
				}
				else
				{
					p2D_Captian_top.SetActive(false);
				}
				pLegendProgress.SetActive(false);
				pStampAll.SetActive(false);
				now = NowState.TOP;
				TeamButton.gameObject.SetActive(true);
				ItemButton.gameObject.SetActive(true);
				if (CheckEndLegendMission())
				{
					if (InfoData.previous_legend_schedule_id != 0)
					{
						SetLegendTopClose(false);
					}
				}
				else
				{
					if (InfoData.legend_circle_result[InfoData.circle_now].sloat_flag == 2)
					{
						SetLegendTopClose(false);
					}
					if (InfoData.legend_circle_result[1].entry_viewed != 1 && InfoData.previous_legend_schedule_id != 0)
					{
						SetLegendTopClose(false);
					}
				}
				break;
			case NowState.MATCH:
				GameStateManager.DeactivateChildren(pLegendProgress.gameObject);
				pLegendProgress.SetActive(true);
				if (pLegendData.manager_flg == 1)
				{
					p2D_Captian_prog.SetActive(true);
				}
				else
				{
					p2D_Captian_prog.SetActive(false);
				}
				pStampAll.SetActive(true);
				pLegendMatch.SetActive(false);
				NextButton.gameObject.SetActive(true);
				TeamButton.gameObject.SetActive(true);
				ItemButton.gameObject.SetActive(true);
				if (stage_cnt == 1)
				{
					pBackStage.gameObject.SetActive(false);
				}
				if (stage_cnt == Stage_Max)
				{
					pNextStage.gameObject.SetActive(false);
				}
				if (success_cnt == 5)
				{
					pClear.SetActive(true);
				}
				else
				{
					pClear.SetActive(false);
				}
				now = NowState.PROGRESS;
				break;
			}
			isPushButton = false;
		}
	}

	public void OnClickNextButton()
	{
		if (!isPushButton && !NewsView.Instance.IsOpen())
		{
			isPushButton = true;
			switch (now)
			{
			case NowState.TOP:
				pLegendTop.SetActive(false);
				GameStateManager.DeactivateChildren(pLegendProgress.gameObject);
				pLegendProgress.SetActive(true);
				pStampAll.SetActive(true);
				now = NowState.PROGRESS;
				if (CheckEndLegendMission())
				{
					p2D_Captian_prog.SetActive(false);
					if (InfoData.previous_legend_schedule_id != 0)
					{
						NextButton.gameObject.SetActive(false);
						NotNextButton.gameObject.SetActive(true);
						SetUpPreviosLegendProgressDisplay();
						if (stage_cnt == 1)
						{
							pBackStage.gameObject.SetActive(false);
						}
						if (stage_cnt == Stage_Max)
						{
							pNextStage.gameObject.SetActive(false);
						}
						if (success_cnt == 5)
						{
							pClear.SetActive(true);
						}
						else
						{
							pClear.SetActive(false);
						}
					}
					else
					{
						NextButton.gameObject.SetActive(false);
						NotNextButton.gameObject.SetActive(true);
					}
				}
				else
				{
					if (pLegendData.manager_flg == 1)
					{
						p2D_Captian_top.SetActive(false);
						p2D_Captian_prog.SetActive(true);
					}
					else
					{
						p2D_Captian_top.SetActive(false);
						p2D_Captian_prog.SetActive(false);
					}
					if (InfoData.legend_circle_result[InfoData.circle_now].sloat_flag == 2)
					{
						NextButton.gameObject.SetActive(false);
						NotNextButton.gameObject.SetActive(true);
					}
					if (InfoData.legend_circle_result[1].entry_viewed != 1)
					{
						NextButton.gameObject.SetActive(false);
						NotNextButton.gameObject.SetActive(true);
					}
					SetUpLegendProgressDisplay();
					TeamButton.gameObject.SetActive(true);
					ItemButton.gameObject.SetActive(true);
					if (stage_cnt == 1)
					{
						pBackStage.gameObject.SetActive(false);
					}
					if (stage_cnt == Stage_Max)
					{
						pNextStage.gameObject.SetActive(false);
					}
					if (success_cnt == 5)
					{
						pClear.SetActive(true);
					}
					else
					{
						pClear.SetActive(false);
					}
				}
				break;
			case NowState.PROGRESS:
				pLegendProgress.SetActive(false);
				if (pLegendData.manager_flg == 1)
				{
					p2D_Captian_prog.SetActive(false);
				}
				pStampAll.SetActive(false);
				pLegendMatch.SetActive(true);
				SetMyData();
				SetLegendTeamData(1);
				SetGameCostLabel(true);
				NextButton.gameObject.SetActive(false);
				TeamButton.gameObject.SetActive(false);
				ItemButton.gameObject.SetActive(false);
				now = NowState.MATCH;
				break;
			}
			isPushButton = false;
		}
	}

	private void GetLegendHelper()
	{
		if (!isGetHelper)
		{
			new Network.MessageGetLegendHelpers(CallBackGetHelper, null).Send();
		}
	}

	public bool CallBackGetHelper(Network.Message _message)
	{
		if (_message != null)
		{
			Network.MessageGetLegendHelpers messageGetLegendHelpers = (Network.MessageGetLegendHelpers)_message;
			if (!messageGetLegendHelpers.IsSuccess)
			{
				DebugTool.Log("<color=red>Not Frend Helper</color>");
				return false;
			}
			helperList = messageGetLegendHelpers.LegendHelperList;
			DebugTool.Log("<color=lime>Get!! Frend Helper = </color>" + helperList.Count);
		}
		isGetHelper = true;
		GetLegendUserTeam();
		return true;
	}

	private void GetLegendUserTeam()
	{
		GameStateManager.SaveLegendTeamData(null);
		new Network.MessageGetLegendUserTeam(CallBackGetLegendUserTeam, OnCallbackErrorDialog).Send();
	}

	public bool CallBackGetLegendUserTeam(Network.Message _message)
	{
		if (_message != null)
		{
			if (!_message.IsSuccess)
			{
				return false;
			}
			Network.MessageGetLegendUserTeam messageGetLegendUserTeam = (Network.MessageGetLegendUserTeam)_message;
			if (InfoData.legend_schedule_id != 0 && InfoData.legend_circle_result[1].entry_viewed == 1)
			{
				if (InfoData.legend_circle_result[InfoData.circle_now].legend_level == 0)
				{
					DebugTool.Log("<color=cyan>レジェンドレベル判定</color>");
					InfoData.legend_level = LegendLevelsDataManager.GetLegendLevel(GetUserStrongestEleven());
					DebugTool.Log("<color=cyan>InfoData.legend_level = </color>" + InfoData.legend_level);
				}
				pLegendLebel.Text = "Lv " + InfoData.legend_level;
				DebugTool.Log("<color=cyan>LegendTeamPower = </color>" + LegendLevelsDataManager.GetLegendPower(InfoData.legend_level));
				DebugTool.Log("<color=cyan>adjustment_value = </color>" + pCirclesData.adjustment_value);
				InfoData.TeamPower = LegendLevelsDataManager.GetLegendPower(InfoData.legend_level) + pCirclesData.adjustment_value;
				DebugTool.Log("<color=cyan>InfoData.TeamPower = </color>" + InfoData.TeamPower);
				if (pLegendTeamData != null)
				{
					if (pLegendTeamData.LegendPlayerPow > InfoData.TeamPower)
					{
						InfoData.correctionValue = pLegendTeamData.LegendPlayerPow - InfoData.TeamPower;
						InfoData.plus_minus = true;
					}
					else if (pLegendTeamData.LegendPlayerPow < InfoData.TeamPower)
					{
						InfoData.correctionValue = InfoData.TeamPower - pLegendTeamData.LegendPlayerPow;
						InfoData.plus_minus = false;
					}
					else
					{
						InfoData.correctionValue = 0;
						InfoData.plus_minus = false;
					}
				}
				GameStateManager.LegendInfo.UpdateData(InfoData);
				pLegendParam.SetLegendCorrectionParam(pLegendTeamData, pLegendData.formation_id);
				DebugTool.Log("<color=lime>GetLegendUserTeam</color>");
			}
			GameStateManager.SaveLegendTeamData(messageGetLegendUserTeam.TeamData);
			if (now == NowState.TOP)
			{
				if (!SlotMoveCheck() && !EndMissionCheck())
				{
					AppearanceCheck();
				}
			}
			else
			{
				EndMissionCheck();
			}
			DebugTool.Log("<color=lime>MessageAllEnd</color>");
		}
		isUpdate = true;
		isSceneWait = false;
		return true;
	}

	public bool EndMissionCheck()
	{
		if (InfoData.legend_schedule_id == 0)
		{
			if (InfoData.previous_legend_schedule_id != 0)
			{
				DebugTool.Log("<color=red> EndMissionCheck to result_viewed = </color>" + InfoData.previous_legend_circle_result[1].result_viewed);
				if (InfoData.previous_legend_circle_result[1].result_viewed == 0)
				{
					DebugTool.Log("<color=red> EndMissionCheck to EndMissionDialog </color>");
					EndMissionDialog(InfoData.previous_legend_schedule_id);
					return true;
				}
			}
		}
		else
		{
			if (InfoData.previous_legend_schedule_id != 0 && InfoData.previous_legend_circle_result[1].result_viewed == 0)
			{
				EndMissionDialog(InfoData.previous_legend_schedule_id);
				return true;
			}
			if (InfoData.legend_circle_result[InfoData.circle_now].sloat_flag == 2 && InfoData.legend_circle_result[1].result_viewed == 0)
			{
				EndMissionDialog(InfoData.legend_schedule_id);
				return true;
			}
		}
		return false;
	}

	public void GetItemDialog()
	{
		if (!f_DialogOk)
		{
			GameObject prefab = Resources.Load("LegendMission/LegendDialog") as GameObject;
			GameObject dialogObject = Instantiate(prefab) as GameObject;
			string text = "LEGEND_MESSAGE_GET_PRIZE";
			LegendDialog component = dialogObject.GetComponent<LegendDialog>();
			LegendMissionsData stageData = LegendMissionsDataManager.GetStageData(InfoData.GetNowCircleId(), stage_old);
			ItemData itemData = null;
			if (stageData != null)
			{
				itemData = ItemDataManager.Get(stageData.item_id);
				text = string.Format(LegendTextDataManager.Change(text), itemData.name);
			}
			component.setTextLabel(text);
			component.setCallBack(CallBackSlot);
			component.ELegendDialogCallBackType = eLegendDialogCallBackType.SKILLSLOT;
			component.ELegendDialogButtonType = eLegendDialogButtonType.OK;
			prefab = null;
			dialogObject = null;
			component = null;
			Resources.UnloadUnusedAssets();
			f_DialogOk = true;
		}
	}

	public void CallBackSlot()
	{
		if (CheckSlotFlag())
		{
			f_DialogOk = true;
			GameObject prefab = Resources.Load("LegendMission/LegendDialog") as GameObject;
			GameObject dialogObject = Instantiate(prefab) as GameObject;
			string text = LegendTextDataManager.Change("C_LEGEND_GOTO_SLOT");
			LegendDialog component = dialogObject.GetComponent<LegendDialog>();
			component.setTextLabel(text);
			component.setCallBack(GoToSlot);
			component.ELegendDialogCallBackType = eLegendDialogCallBackType.SKILLSLOT;
			component.ELegendDialogButtonType = eLegendDialogButtonType.OK;
			prefab = null;
			dialogObject = null;
			component = null;
			Resources.UnloadUnusedAssets();
		}
		else
		{
			if (InfoData.legend_schedule_id != 0 && stage_cnt < Stage_Max)
			{
				stage_cnt++;
				if (!pBackStage.gameObject.activeSelf)
				{
					pBackStage.gameObject.SetActive(true);
				}
				if (stage_cnt == Stage_Max)
				{
					pNextStage.gameObject.SetActive(false);
				}
				SetUpLegendProgressDisplay();
			}
			isPushButton = false;
			f_DialogOk = false;
		}
	}

	public bool SlotMoveCheck()
	{
		if (CheckSlotFlag())
		{
			f_DialogOk = true;
			GameObject prefab = Resources.Load("LegendMission/LegendDialog") as GameObject;
			GameObject dialogObject = Instantiate(prefab) as GameObject;
			string text = LegendTextDataManager.Change("C_LEGEND_GOTO_SLOT");
			LegendDialog component = dialogObject.GetComponent<LegendDialog>();
			component.setTextLabel(text);
			component.setCallBack(GoToSlot);
			component.ELegendDialogCallBackType = eLegendDialogCallBackType.SKILLSLOT;
			component.ELegendDialogButtonType = eLegendDialogButtonType.OK;
			prefab = null;
			dialogObject = null;
			component = null;
			Resources.UnloadUnusedAssets();
			return true;
		}
		isPushButton = false;
		f_DialogOk = false;
		return false;
	}

	public void GoToSlot()
	{
		InfoData.stage_old = 1;
		GameStateManager.GotoScene(GameScene.LegendSkillSlot);
	}

	public bool CheckSlotFlag()
	{
		int circleIndex = 0;
		if (InfoData == null)
		{
			return false;
		}
		if (InfoData.previous_legend_schedule_id != 0)
		{
			if (EndSlodtCheck())
			{
				DebugTool.Log("<color=lime>SLOT</color>");
				return true;
			}
			if (InfoData.legend_schedule_id != 0 && circle_cnt >= 1)
			{
				if (InfoData.circle_now > 1)
				{
					circleIndex = circle_cnt - 1;
				}
				else
				{
					circleIndex = circle_cnt;
				}
				if (InfoData.circle_now == 3 && InfoData.legend_circle_result[2].sloat_flag == 2)
				{
					circleIndex = InfoData.circle_now;
				}
				if (InfoData.legend_circle_result[circleIndex].sloat_flag == 1)
				{
					DebugTool.Log("<color=lime>SLOT</color>");
					return true;
				}
				DebugTool.Log("<color=lime>NO SLOT</color>");
				return false;
			}
		}
		else if (InfoData.legend_schedule_id != 0 && circle_cnt >= 1)
		{
			if (InfoData.circle_now > 1)
			{
				circleIndex = circle_cnt - 1;
			}
			else
			{
				circleIndex = circle_cnt;
			}
			if (InfoData.circle_now == 3 && InfoData.legend_circle_result[2].sloat_flag == 2)
			{
				circleIndex = InfoData.circle_now;
			}
			if (InfoData.legend_circle_result[circleIndex].sloat_flag == 1)
			{
				DebugTool.Log("<color=lime>SLOT</color>");
				return true;
			}
			DebugTool.Log("<color=lime>NO SLOT</color>");
			return false;
		}
		return false;
	}

	public bool EndSlodtCheck()
	{
		if (InfoData.previous_legend_schedule_id != 0)
		{
			if (InfoData.pre_circle_now > 1)
			{
				for (int i = 1; i < InfoData.pre_circle_now; i++)
				{
					if (InfoData.previous_legend_circle_result[i].sloat_flag == 1)
					{
						return true;
					}
				}
			}
			else
			{
				if (InfoData.pre_circle_now == 1)
				{
					if (InfoData.previous_legend_circle_result[1].sloat_flag == 1)
					{
						return true;
					}
					return false;
				}
				return false;
			}
		}
		return false;
	}

	public bool CheckCircleSlotFlag()
	{
		for (int i = 1; i < InfoData.circle_now; i++)
		{
			if (InfoData.legend_circle_result[i].sloat_flag == 1)
			{
				return true;
			}
		}
		if (InfoData.circle_now == 1 && InfoData.legend_circle_result[1].sloat_flag == 1)
		{
			return true;
		}
		return false;
	}

	public void EndMissionDialog(int _id)
	{
		DebugTool.Log("<color=red>f_DialogOk = </color>" + f_DialogOk);
		DebugTool.Log("<color=red>isOpenResult = </color>" + isOpenResult);
		if (!f_DialogOk && !isOpenResult)
		{
			DebugTool.Log("<color=red>EndMissionDialog!!</color>");
			LegendScheduleData legendScheduleData = LegendScheduleDataManager.Get(_id);
			int captain_id = legendScheduleData.captain_id;
			PcFootballerData pcFootBaller = PcFootballerDataManager.GetPcFootBaller(captain_id);
			GameObject prefab = Resources.Load("LegendMission/LegendDialog") as GameObject;
			GameObject dialogObject = Instantiate(prefab) as GameObject;
			string text;
			if (legendScheduleData.manager_flg == 0)
			{
				text = string.Format(LegendTextDataManager.Change("LEGEND_MESSAGE_MISSION_END"), pcFootBaller.name);
			}
			else
			{
				text = string.Format(LegendTextDataManager.Change("LEGEND_MESSAGE_MISSION_END"), legendScheduleData.manager_name);
			}
			LegendDialog component = dialogObject.GetComponent<LegendDialog>();
			component.setTextLabel(text);
			component.setCallBack(CallBackEndMission);
			component.ELegendDialogCallBackType = eLegendDialogCallBackType.RESULT;
			component.ELegendDialogButtonType = eLegendDialogButtonType.OK;
			prefab = null;
			dialogObject = null;
			component = null;
			Resources.UnloadUnusedAssets();
			GameStateManager.SetBlinkLegendMission(false);
			f_DialogOk = true;
		}
	}

	public void CallBackEndMission()
	{
		GameStateManager.GotoScene(GameScene.Top);
	}

	public void AppearanceCheck()
	{
		if (InfoData.legend_schedule_id != 0)
		{
			LegendScheduleData scheduleData = LegendScheduleDataManager.Get(InfoData.legend_schedule_id);
			if (scheduleData == null && m_appearanceLegendObj != null)
			{
				UnityEngine.Object.Destroy(m_appearanceLegendObj.gameObject);
				m_appearanceLegendObj = null;
			}
			if (scheduleData.GetTimeSpanFromEnd(DateTime.Now).TotalSeconds < 0.0)
			{
				if (InfoData.legend_circle_result[1].entry_viewed == 0)
				{
					m_appearanceLegendObj = (UnityEngine.Object.Instantiate(m_appearanceLegendPrefab) as CLegendAppearanceScene);
					if (m_appearanceLegendObj != null)
					{
						if (scheduleData != null)
						{
							m_appearanceLegendObj.createLegendPlayerModel(scheduleData);
							m_appearanceLegendObj.changeLightActive(false);
							GameStateManager.SetBlinkLegendMission(true);
							m_appearanceLegendObj.starteEngineRotation(delegate(int in_index, LegendScheduleData in_scheduleData)
							{
								pLock_Advent.renderer.material.mainTexture = pTexLockAdvent[1];
								GameStateManager.SetBlinkLegendMission(true);
								if (scheduleData.manager_flg == 0)
								{
									legend.SetVisible(true);
								}
								else
								{
									p2D_Captian_top.SetActive(true);
								}
								pLegendName.SetVisible(true);
								pLegendLebel.SetVisible(true);
								pLegendAdvent.SetVisible(true);
								pSkills[0].SetVisible(true);
								pSkills[1].SetVisible(true);
								pSkills[2].SetVisible(true);
								stage_cnt = InfoData.stage_now;
								stage_old = InfoData.stage_old;
								circle_cnt = InfoData.circle_now;
								Stage_Max = LegendMissionsDataManager.GetStageCnt(InfoData.GetNowCircleId());
								OwnedFootballers = GameStateManager.OwnedFootballerData.Value;
								pLegendData = LegendScheduleDataManager.GetData(InfoData.legend_schedule_id);
								pCirclesData = LegendCirclesDataManager.GetData(InfoData.GetNowCircleId());
								needGameCost = pCirclesData.legend_point_cost;
								pLegendData.AfterSetup();
								pLegendData.SetUpLegendClubData(pLegendTeamData);
								pLegendTeamData.GetLegendCorrection();
								SetUpLegendTopDisplay();
								SetUpLegendProgressDisplay();
								string text = string.Empty;
								if (in_scheduleData.manager_flg == 0)
								{
									PcFootballerData pcFootBaller = PcFootballerDataManager.GetPcFootBaller(in_scheduleData.captain_id);
									if (pcFootBaller == null)
									{
										return;
									}
									text = pcFootBaller.name;
								}
								else
								{
									text = in_scheduleData.manager_name;
								}
								string message = string.Format(LegendTextDataManager.Change("LEGEND_MESSAGE_MISSION_START"), text);
								GameObject prefab = Resources.Load("LegendMission/LegendDialog") as GameObject;
								GameObject dialogObject = Instantiate(prefab) as GameObject;
								LegendDialog component = dialogObject.GetComponent<LegendDialog>();
								component.setTextLabel(message);
								component.setCallBack(LegendCallBack);
								component.ELegendDialogButtonType = eLegendDialogButtonType.OK;
								component.ELegendDialogCallBackType = eLegendDialogCallBackType.ENTRY;
								prefab = null;
								dialogObject = null;
								component = null;
								Resources.UnloadUnusedAssets();
							});
						}
						else if (m_appearanceLegendObj != null)
						{
							UnityEngine.Object.Destroy(m_appearanceLegendObj.gameObject);
							m_appearanceLegendObj = null;
						}
					}
				}
				Resources.UnloadUnusedAssets();
			}
		}
	}

	public void LegendCallBack()
	{
		InfoData = GameStateManager.LegendInfo.Value;
		if (InfoData.legend_circle_result[InfoData.circle_now].legend_level == 0)
		{
			DebugTool.Log("<color=cyan>レジェンドレベル判定</color>");
			InfoData.legend_level = LegendLevelsDataManager.GetLegendLevel(GetUserStrongestEleven());
			DebugTool.Log("<color=cyan>InfoData.legend_level = </color>" + InfoData.legend_level);
		}
		pLegendLebel.Text = "Lv " + InfoData.legend_level;
		InfoData.TeamPower = LegendLevelsDataManager.GetLegendPower(InfoData.legend_level);
		if (pLegendTeamData != null)
		{
			if (pLegendTeamData.LegendPlayerPow > InfoData.TeamPower)
			{
				InfoData.correctionValue = pLegendTeamData.LegendPlayerPow - InfoData.TeamPower;
				InfoData.plus_minus = true;
			}
			else if (pLegendTeamData.LegendPlayerPow < InfoData.TeamPower)
			{
				InfoData.correctionValue = InfoData.TeamPower - pLegendTeamData.LegendPlayerPow;
				InfoData.plus_minus = false;
			}
			else
			{
				InfoData.correctionValue = 0;
				InfoData.plus_minus = false;
			}
		}
		GameStateManager.LegendInfo.UpdateData(InfoData);
		pLegendParam.SetLegendCorrectionParam(pLegendTeamData, pLegendData.formation_id);
		DebugTool.Log("<color=cyan>Success! LegendApperad</color>");
	}

	public void SetLegendTopClose(bool _flg)
	{
		pLock_Advent.renderer.material.mainTexture = pTexLockAdvent[0];
		legend.SetVisible(false);
		if (pLegendData.manager_flg == 1)
		{
			p2D_Captian_top.SetActive(false);
		}
		pLegendName.SetVisible(false);
		pLegendLebel.SetVisible(false);
		pLegendAdvent.SetVisible(false);
		pSkills[0].SetVisible(false);
		pSkills[1].SetVisible(false);
		pSkills[2].SetVisible(false);
		if (!isOpenResult)
		{
			if (_flg)
			{
				NextButton.gameObject.SetActive(false);
				NotNextButton.gameObject.SetActive(true);
			}
			else
			{
				NextButton.gameObject.SetActive(true);
				NotNextButton.gameObject.SetActive(false);
			}
		}
	}

	public void OnClickFriendTab()
	{
		if (!isPushButton && !NewsView.Instance.IsOpen())
		{
			isPushButton = true;
			Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
			pFriendTab.renderer.material.mainTexture = pTabTex[0];
			pMissionTab.renderer.material.mainTexture = pTabTex[2];
			GameStateManager.CurrentLegendMissionTabType = GameStateManager.LegendMissionTabType.FRIENDSELECT;
			GameStateManager.GotoScene(GameScene.LegendFriendSelect);
		}
	}

	public void OnClickDispatchTab()
	{
		if (!isPushButton && !NewsView.Instance.IsOpen())
		{
			isPushButton = true;
			Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
			pDispatchTab.renderer.material.mainTexture = pTabTex[1];
			pMissionTab.renderer.material.mainTexture = pTabTex[2];
			GameStateManager.CurrentLegendMissionTabType = GameStateManager.LegendMissionTabType.DISPATCH;
			GameStateManager.GotoScene(GameScene.LegendFriendSelect);
		}
	}

	public void SetUpLegendTopDisplay()
	{
		SetUpLegendCaptain();
		UpdateEndSpan();
		SetUpSkillName(pSkills[0], pCirclesData.skill_id1);
		SetUpSkillName(pSkills[1], pCirclesData.skill_id2);
		SetUpSkillName(pSkills[2], pCirclesData.skill_id3);
	}

	public void UpdateEndSpan()
	{
		TimeSpan timeSpan = DateTime.Parse(pLegendData.end_at) - DateTime.Now;
		if (timeSpan.TotalMinutes > 0.0)
		{
			pBarEndSpan.Text = string.Format(LegendTextDataManager.Change("RETURN_LEGEND"), timeSpan.Hours + timeSpan.Days * 24, timeSpan.Minutes, timeSpan.Seconds);
		}
		else if (timeSpan.TotalMinutes <= 0.0 && InfoData.legend_schedule_id != 0 && isUpdate)
		{
			EndMissionDialog(InfoData.legend_schedule_id);
		}
	}

	public void ReturnTop()
	{
		GameStateManager.GotoScene(GameScene.Top);
	}

	public void SetUpLegendCaptain()
	{
		PcFootballerData pcFootBaller = PcFootballerDataManager.GetPcFootBaller(pLegendData.captain_id);
		if (pLegendData.manager_flg == 0)
		{
			uniform = pLegendData.field_uniform;
			SetUpLegendAvater(pLegendData.captain_id);
			pLegendName.Text = pcFootBaller.name;
			pLegendAdvent.text = string.Format(LegendTextDataManager.Change("LEGEND_CHARENGE_NAME"), pcFootBaller.name);
		}
		else
		{
			p2D_Captian_top.SetActive(true);
			pLegendAdvent.text = pLegendData.manager_name;
			pLegendAdvent.text = string.Format(LegendTextDataManager.Change("LEGEND_CHARENGE_NAME"), pLegendData.manager_name);
		}
	}

	public void SetUpLegendAvater(int footballer_id)
	{
		PcFootballerData pcFootBaller = PcFootballerDataManager.GetPcFootBaller(footballer_id);
		if (pcFootBaller != null)
		{
			DebugTool.Log("<color=lime>footballer_id = </color>" + footballer_id);
			DebugTool.Log("<color=lime>person start</color>" + footballer_id);
			legend.Infomation.SetInfomation(pcFootBaller.person);
			legend2.Infomation.SetInfomation(pcFootBaller.person);
			DebugTool.Log("<color=lime>uniform start</color>" + footballer_id);
			legend.Infomation.SetInfomation(uniform);
			legend2.Infomation.SetInfomation(uniform);
			legend.Generate();
			legend2.Generate();
			legend.PlayAnimation(PlayerAvatar.AnimationId.C_Select);
			legend2.PlayAnimation(PlayerAvatar.AnimationId.C_Select);
		}
	}

	public void SetUpSkillName(Label skill, int skill_id)
	{
		SkillData skillData = null;
		if (skill_id != 0)
		{
			skillData = SkillDataManager.Get(skill_id);
			skill.Text = skillData.name;
		}
		else
		{
			skill.Text = string.Empty;
		}
	}

	public void OnClickTeamSignUpButton()
	{
		if (!isPushButton && !NewsView.Instance.IsOpen())
		{
			isPushButton = true;
			GameStateManager.IsLegendDeck = true;
			GameStateManager.LoadLevelAndEffect("Blank");
		}
	}

	public void OnClickItemButton()
	{
		if (isPushButton || NewsView.Instance.IsOpen())
		{
			return;
		}
		DialogManager instance = DialogManager.Instance;
		UserData value = GameStateManager.UserData.Value;
		if (value == null)
		{
			return;
		}
		isPushButton = true;
		if (value.legend_point == value.max_legend_point)
		{
			instance.CallAppliDialog(LegendTextDataManager.Change("LEGEND_MESSAGE_NOT_NEED_HEAL_COST"), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, delegate
			{
				isPushButton = false;
			});
			return;
		}
		int item_id = getHealItem();
		DebugTool.Log("<color=lime>item_id=</color>" + item_id);
		if (GameStateManager.HaveItemStack(item_id) > 0)
		{
			instance.CallAppliDialog(LegendTextDataManager.Change("LEGEND_MESSAGE_CONFIRM_USE_ITEM"), SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, delegate(Dialog dlg, int result)
			{
				if (result == 1)
				{
					GameStateManager.GotoSceneFromMenuBar(GameScene.Inventory, item_id);
				}
				else
				{
					isPushButton = false;
				}
			});
		}
		else
		{
			instance.CallAppliDialog(LegendTextDataManager.Change("LEGEND_MESSAGE_CONFIRM_BUY_ITEM"), SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, delegate(Dialog dlg, int result)
			{
				if (result == 1)
				{
					new Network.MessageSaveAccessHistory(1, 15, delegate(Network.Message _message)
					{
						if (!_message.IsSuccess)
						{
							return false;
						}
						GameStateManager.GotoSceneFromMenuBar(GameScene.Shop, item_id);
						return true;
					}).Send();
				}
				else
				{
					isPushButton = false;
				}
			});
		}
	}

	private int getHealItem()
	{
		int itemId = GameConstantDataManager.Get("HEAL_ITEM_LEGEND_POINT").intValue;
		int categoryId = GameConstantDataManager.Get("HEAL_ITEM_CATEGORY_LEGEND_POINT").intValue;
		int stackCount = 0;
		int itemCountFromCategoryID = ItemDataManager.GetItemCountFromCategoryID((ItemCategoryId)categoryId);
		List<AutoUseHealItem> list = new List<AutoUseHealItem>();
		for (int i = 0; i < itemCountFromCategoryID; i++)
		{
			ItemData itemFromCategoryID = ItemDataManager.GetItemFromCategoryID((ItemCategoryId)categoryId, i);
			if (itemFromCategoryID != null)
			{
				stackCount = GameStateManager.HaveItemStack(itemFromCategoryID.id);
				if (stackCount > 0)
				{
					list.Add(new AutoUseHealItem(itemFromCategoryID.id, itemFromCategoryID.can_gift));
				}
			}
		}
		if (list.Count > 0)
		{
			itemId = list[0].nItemID;
			int nCanGift = list[0].nCanGift;
			for (int j = 0; j < list.Count; j++)
			{
				if (nCanGift > list[j].nCanGift)
				{
					nCanGift = list[j].nCanGift;
					itemId = list[j].nItemID;
				}
			}
		}
		list.Clear();
		return itemId;
	}

	public void OnClickHelpButton()
	{
		if (!NewsView.Instance.IsOpen())
		{
			NewsView.Instance.Open(UrlWebViewDataManager.GetLegendHelp());
			DebugTool.Log("<color=lime>Help!!</color>");
		}
	}

	public void SetUpPreviousProgressDisplay()
	{
		LegendMissionsData legendMissionsData = null;
		ItemData itemData = null;
		int legend_mission_id = InfoData.previous_mission.mission_number;
		legendMissionsData = LegendMissionsDataManager.GetStageData(InfoData.previous_mission.legend_circle_id, legend_mission_id);
		if (legendMissionsData != null)
		{
			itemData = ItemDataManager.Get(legendMissionsData.item_id);
		}
		success_cnt = InfoData.previous_mission.success_cnt;
		for (int i = 0; i < 5; i++)
		{
			pStamp[i].SetActive(false);
		}
		for (int j = 0; j < success_cnt; j++)
		{
			pStamp[j].SetActive(true);
		}
		if (legendMissionsData != null)
		{
			pMissionName[0].Text = GetMissionText(legendMissionsData.mission_type_id1);
			pMissionName[1].Text = GetMissionText(legendMissionsData.mission_type_id2);
			pMissionName[2].Text = GetMissionText(legendMissionsData.mission_type_id3);
			pMissionName[3].Text = GetMissionText(legendMissionsData.mission_type_id4);
		}
		pLegendTitle.Text = pLegendData.description;
		pDifficulty.Text = string.Format(LegendTextDataManager.Change("C_LEGEND_DIFFICULITY"), InfoData.previous_mission.circle_number);
		pComplete.Text = LegendTextDataManager.Change("C_LEGEND_MISSION_CONDITIONS");
		pStageNum.Text = string.Format(LegendTextDataManager.Change("LEGEND_MISSION_NUMBER"), legend_mission_id, Stage_Max);
		if (itemData != null)
		{
			Texture texture = itemData.LoadIcon();
			pItem.renderer.material.mainTexture = texture;
			texture = null;
		}
	}

	public void SetUpLegendProgressDisplay()
	{
		LegendMissionsData legendMissionsData = null;
		ItemData itemData = null;
		int stageNumber;
		if (InfoData.f_stamp)
		{
			DebugTool.Log("<color=magenta>stage_old = </color>" + stage_old);
			stageNumber = stage_old;
		}
		else
		{
			stageNumber = stage_cnt;
		}
		legendMissionsData = LegendMissionsDataManager.GetStageData(InfoData.GetNowCircleId(), stageNumber);
		if (legendMissionsData != null)
		{
			itemData = ItemDataManager.Get(legendMissionsData.item_id);
		}
		success_cnt = ((stageNumber > InfoData.stage_now) ? 0 : InfoData.legend_mission_result[stageNumber].success_cnt);
		if (stmp_flag)
		{
			DebugTool.Log("<color=magenta>削減</color>");
			success_cnt--;
		}
		for (int i = 0; i < 5; i++)
		{
			pStamp[i].SetActive(false);
		}
		for (int j = 0; j < success_cnt; j++)
		{
			pStamp[j].SetActive(true);
		}
		if (legendMissionsData != null)
		{
			DebugTool.Log("<color=cyan>pMissionData.mission_type_id1 = </color>" + legendMissionsData.mission_type_id1);
			DebugTool.Log("<color=cyan>pMissionData.mission_type_id2 = </color>" + legendMissionsData.mission_type_id2);
			DebugTool.Log("<color=cyan>pMissionData.mission_type_id3 = </color>" + legendMissionsData.mission_type_id3);
			DebugTool.Log("<color=cyan>pMissionData.mission_type_id4 = </color>" + legendMissionsData.mission_type_id4);
			pMissionName[0].Text = GetMissionText(legendMissionsData.mission_type_id1);
			pMissionName[1].Text = GetMissionText(legendMissionsData.mission_type_id2);
			pMissionName[2].Text = GetMissionText(legendMissionsData.mission_type_id3);
			pMissionName[3].Text = GetMissionText(legendMissionsData.mission_type_id4);
		}
		if (success_cnt == 5)
		{
			pClear.SetActive(true);
		}
		else
		{
			pClear.SetActive(false);
		}
		pLegendSpeech.Text = LegendTextDataManager.Change("LEGEND_SPEECH_1");
		pLegendTitle.Text = pLegendData.description;
		pDifficulty.Text = string.Format(LegendTextDataManager.Change("C_LEGEND_DIFFICULITY"), InfoData.circle_now);
		pComplete.Text = LegendTextDataManager.Change("C_LEGEND_MISSION_CONDITIONS");
		pStageNum.Text = string.Format(LegendTextDataManager.Change("LEGEND_MISSION_NUMBER"), stageNumber, Stage_Max);
		if (stageNumber == 1)
		{
			pBackStage.gameObject.SetActive(false);
		}
		if (itemData != null)
		{
			Texture texture = itemData.LoadIcon();
			pItem.renderer.material.mainTexture = texture;
			texture = null;
		}
		isPushButton = false;
	}

	public void SetUpPreviosLegendProgressDisplay()
	{
		LegendMissionsData legendMissionsData = null;
		ItemData itemData = null;
		int stageNumber = stage_cnt;
		legendMissionsData = LegendMissionsDataManager.GetStageData(InfoData.GetPreCircleId(), stageNumber);
		if (legendMissionsData != null)
		{
			itemData = ItemDataManager.Get(legendMissionsData.item_id);
		}
		success_cnt = ((stageNumber > InfoData.pre_stage_now) ? 0 : InfoData.previous_legend_mission_result[stageNumber].success_cnt);
		for (int i = 0; i < 5; i++)
		{
			pStamp[i].SetActive(false);
		}
		for (int j = 0; j < success_cnt; j++)
		{
			pStamp[j].SetActive(true);
		}
		if (legendMissionsData != null)
		{
			pMissionName[0].Text = GetMissionText(legendMissionsData.mission_type_id1);
			pMissionName[1].Text = GetMissionText(legendMissionsData.mission_type_id2);
			pMissionName[2].Text = GetMissionText(legendMissionsData.mission_type_id3);
			pMissionName[3].Text = GetMissionText(legendMissionsData.mission_type_id4);
		}
		if (success_cnt == 5)
		{
			pClear.SetActive(true);
		}
		else
		{
			pClear.SetActive(false);
		}
		pLegendTitle.Text = pLegendData.description;
		pDifficulty.Text = string.Format(LegendTextDataManager.Change("C_LEGEND_DIFFICULITY"), InfoData.pre_circle_now);
		pComplete.Text = LegendTextDataManager.Change("C_LEGEND_MISSION_CONDITIONS");
		pStageNum.Text = string.Format(LegendTextDataManager.Change("LEGEND_MISSION_NUMBER"), stageNumber, Stage_Max);
		if (stageNumber == 1)
		{
			pBackStage.gameObject.SetActive(false);
		}
		if (itemData != null)
		{
			Texture texture = itemData.LoadIcon();
			pItem.renderer.material.mainTexture = texture;
			texture = null;
		}
		isPushButton = false;
	}

	public string GetMissionText(int type_id)
	{
		LegendMissionTypesData data = LegendMissionTypesDataManager.GetData(type_id);
		return data.text;
	}

	public void OnClickNextMissionButton()
	{
		if (!isPushButton && stage_cnt < Stage_Max)
		{
			isPushButton = true;
			stage_cnt++;
			DebugTool.Log("<color=magenta>stage_cnt = </color>" + stage_cnt);
			if (CheckEndLegendMission())
			{
				if (InfoData.previous_legend_schedule_id != 0)
				{
					SetUpPreviosLegendProgressDisplay();
				}
			}
			else
			{
				SetUpLegendProgressDisplay();
			}
			if (!pBackStage.gameObject.activeSelf)
			{
				pBackStage.gameObject.SetActive(true);
			}
			if (stage_cnt == Stage_Max)
			{
				pNextStage.gameObject.SetActive(false);
			}
		}
	}

	public void OnClickBackMissionButton()
	{
		if (!isPushButton && stage_cnt > 1)
		{
			isPushButton = true;
			stage_cnt--;
			DebugTool.Log("<color=magenta>stage_cnt = </color>" + stage_cnt);
			if (CheckEndLegendMission())
			{
				if (InfoData.previous_legend_schedule_id != 0)
				{
					SetUpPreviosLegendProgressDisplay();
				}
			}
			else
			{
				SetUpLegendProgressDisplay();
			}
			if (!pNextStage.gameObject.activeSelf)
			{
				pNextStage.gameObject.SetActive(true);
			}
			if (stage_cnt == 1)
			{
				pBackStage.gameObject.SetActive(false);
			}
		}
	}

	public void StampAction()
	{
		DebugTool.Log("<color=lime>InfoData.f_stamp = </color>" + InfoData.f_stamp);
		if (!InfoData.f_stamp)
		{
			DebugTool.Log("<color=lime>スタンプ生成しない.</color>");
		}
		else
		{
			SuccessStamp();
		}
	}

	public void SuccessStamp()
	{
		DebugTool.Log("<color=lime>SuccessStamp start</color>");
		if (!create_flag)
		{
			GameObject prefab = Resources.Load("LegendMission/StampMove") as GameObject;
			GameObject stampObject = Instantiate(prefab) as GameObject;
			int successCount = 0;
			if (InfoData.legend_schedule_id != 0)
			{
				if (CheckCircleSlotFlag())
				{
					successCount = InfoData.previous_mission.success_cnt + 1;
				}
				else
				{
					successCount = InfoData.legend_mission_result[stage_old].success_cnt;
				}
			}
			pStampMove = stampObject.GetComponent<ProgressStampMove>();
			DebugTool.Log("<color=lime>success = </color>" + successCount);
			DebugTool.Log("<color=lime>x Update</color>");
			pStampMove.SetStampPosition(successCount);
			prefab = null;
			stampObject = null;
			Resources.UnloadUnusedAssets();
			create_flag = true;
		}
	}

	public void SetMyData()
	{
		UserData value = GameStateManager.UserData.Value;
		if (value != null)
		{
			LabelMyCulbName.Text = value.club_name;
			if (string.IsNullOrEmpty(value.nickname))
			{
				pMyTitle.Text = LegendTextDataManager.Change("DEFAULT_NICKNAME");
			}
			else
			{
				pMyTitle.Text = value.nickname;
			}
			LabelMyCulbLevel.Text = TextDataManager.Change("C_LEAGUE_LABEL_CLUB_LEBEL") + value.level;
			EmblemData emblemData = EmblemDataManager.Get(value.emblem_id);
			ImageMyEmblem.renderer.material.mainTexture = emblemData.LoadIcon();
			if (InfoData.legend_schedule_id != 0)
			{
				WinValu.Text = InfoData.legend_circle_result[circle_cnt].win.ToString();
				LoseValu.Text = InfoData.legend_circle_result[circle_cnt].lose.ToString();
				DrawValu.Text = InfoData.legend_circle_result[circle_cnt].draw.ToString();
				E_WinValu.Text = InfoData.legend_circle_result[circle_cnt].lose.ToString();
				E_LoseValu.Text = InfoData.legend_circle_result[circle_cnt].win.ToString();
				E_DrawValu.Text = InfoData.legend_circle_result[circle_cnt].draw.ToString();
			}
		}
	}

	public void UpdateCostTest()
	{
		UserData value = GameStateManager.UserData.Value;
		if (value != null)
		{
			currentGameCost = value.legend_point;
			labelCurrentGameCost.Text = string.Format("{0:d4}", currentGameCost);
			afterGameCost = currentGameCost - needGameCost;
			if (afterGameCost < 0)
			{
				GameStateManager.DeactivateChildren(labelCantPlayMatch.gameObject);
				GameStateManager.DeactivateChildren(labelAfterGameCost.gameObject, false);
				GameStateManager.DeactivateChildren(labelAfterGameCostName.gameObject, false);
				labelCantPlayMatch.gameObject.SetActiveRecursively(true);
				labelAfterGameCost.gameObject.SetActiveRecursively(false);
				labelAfterGameCostName.gameObject.SetActiveRecursively(false);
			}
			else
			{
				labelAfterGameCost.Text = string.Format("{0:d4}", afterGameCost);
				GameStateManager.DeactivateChildren(labelCantPlayMatch.gameObject, false);
				GameStateManager.DeactivateChildren(labelAfterGameCost.gameObject);
				GameStateManager.DeactivateChildren(labelAfterGameCostName.gameObject);
				labelCantPlayMatch.gameObject.SetActiveRecursively(false);
				labelAfterGameCost.gameObject.SetActiveRecursively(true);
				labelAfterGameCostName.gameObject.SetActiveRecursively(true);
			}
		}
	}

	private void SetGameCostLabel(bool _force)
	{
		UserData value = GameStateManager.UserData.Value;
		if (value != null && (_force || currentGameCost != value.match_point))
		{
			labelNawGameCostName.Text = LegendTextDataManager.Change("C_LEGEND_LABEL_NOW_COST");
			labelNeededGameCostName.Text = LegendTextDataManager.Change("C_LEGEND_LABEL_NEEDED_COST");
			labelAfterGameCostName.Text = LegendTextDataManager.Change("C_LEGEND_LABEL_AFTER_COST");
			currentGameCost = value.legend_point;
			labelCurrentGameCost.Text = string.Format("{0:d4}", currentGameCost);
			labelNeededGameCost.Text = "- " + needGameCost;
			DebugTool.Log("<color=lime>currentGameCost = </color>" + currentGameCost);
			afterGameCost = currentGameCost - needGameCost;
			DebugTool.Log("<color=lime>afterGameCost = </color>" + afterGameCost);
			if (afterGameCost < 0)
			{
				GameStateManager.DeactivateChildren(labelCantPlayMatch.gameObject);
				GameStateManager.DeactivateChildren(labelAfterGameCost.gameObject, false);
				GameStateManager.DeactivateChildren(labelAfterGameCostName.gameObject, false);
				labelCantPlayMatch.gameObject.SetActiveRecursively(true);
				labelAfterGameCost.gameObject.SetActiveRecursively(false);
				labelAfterGameCostName.gameObject.SetActiveRecursively(false);
			}
			else
			{
				labelAfterGameCost.Text = string.Format("{0:d4}", afterGameCost);
				GameStateManager.DeactivateChildren(labelCantPlayMatch.gameObject, false);
				GameStateManager.DeactivateChildren(labelAfterGameCost.gameObject);
				GameStateManager.DeactivateChildren(labelAfterGameCostName.gameObject);
				labelCantPlayMatch.gameObject.SetActiveRecursively(false);
				labelAfterGameCost.gameObject.SetActiveRecursively(true);
				labelAfterGameCostName.gameObject.SetActiveRecursively(true);
			}
		}
	}

	public void SetLegendTeamData(int _id)
	{
		if (pLegendData != null)
		{
			LabelOpponentCulbName.Text = pLegendData.name;
			LabelOpponentCulbLevel.Text = LegendTextDataManager.Change("C_LEGEND_LABEL_LEVEL") + InfoData.legend_level;
			EmblemData emblemData = EmblemDataManager.Get(pLegendData.emblem_id);
			ImageOpponentEmblem.renderer.material.mainTexture = emblemData.LoadIcon();
		}
	}

	public void GoToLockerRoom()
	{
		if (isPushButton)
		{
			return;
		}
		isPushButton = true;
		UserData value = GameStateManager.UserData.Value;
		if (CostProcess.StartProcess(CostProcess.CostType.Legend, needGameCost))
		{
			GameObject gameInstance = UnityEngine.Object.Instantiate(theGame, Vector3.zero, Quaternion.identity) as GameObject;
			TheGame component = gameInstance.GetComponent<TheGame>();
			component.gameCost = needGameCost;
			component.matchType = TheGame.MatchType.LegendMission;
			component.isHomeGame = true;
			component.stadiumID = ClubLevelDataManager.Get(value.level).stadium_id;
			component.isYaocho = false;
			component.legend_helpers = helperList;
			component.award_win_exp = pCirclesData.award_win_exp;
			component.award_win_supporter_cnt = pCirclesData.award_win_supporter_cnt;
			component.award_lose_exp = pCirclesData.award_lose_exp;
			component.award_lose_supporter_cnt = pCirclesData.award_lose_supporter_cnt;
			component.award_draw_exp = pCirclesData.award_draw_exp;
			component.award_draw_supporter_cnt = pCirclesData.award_draw_supporter_cnt;
			DebugTool.Log("<color=lime>pLegendData.formation_id = </color>" + pLegendData.formation_id);
			Team team = OpposingTeamManager.InstantiateLegendTeam(pLegendTeamData, pLegendData.formation_id - 1).GetComponent<Team>();
			GameResult.opponentEmblemID = pLegendTeamData.emblem_id;
			if ((bool)team)
			{
				InfoData.stage_old = InfoData.stage_now;
				SetPreviousMissionData();
				GameStateManager.LoadLevelAndEffect("Blank");
			}
			else
			{
				isPushButton = false;
			}
		}
		else
		{
			isPushButton = false;
		}
	}

	public void SetPreviousMissionData()
	{
		if (!CheckEndLegendMission())
		{
			InfoData.previous_mission.legend_circle_id = InfoData.legend_mission_result[InfoData.stage_now].legend_circle_id;
			InfoData.previous_mission.legend_mission_id = InfoData.legend_mission_result[InfoData.stage_now].legend_mission_id;
			InfoData.previous_mission.mission_number = InfoData.legend_mission_result[InfoData.stage_now].mission_number;
			InfoData.previous_mission.success_cnt = InfoData.legend_mission_result[InfoData.stage_now].success_cnt;
			InfoData.previous_mission.circle_number = InfoData.legend_mission_result[InfoData.stage_now].circle_number;
			InfoData.previous_mission.challenge_cnt = InfoData.legend_mission_result[InfoData.stage_now].challenge_cnt;
		}
	}

	private IEnumerator WaitingForResultClosed()
	{
		while (isOpenResult)
		{
			yield return null;
		}
		yield return true;
	}

	public void SetupMacthResult()
	{
		UnityEngine.Object.Instantiate(resultPrefab);
	}

	private void ShowBarButtons(bool _flag)
	{
		if (!NotNextButton.gameObject.activeSelf)
		{
			NextButton.gameObject.SetActive(_flag);
		}
		BackButton.gameObject.SetActive(_flag);
		TeamButton.gameObject.SetActive(_flag);
		ItemButton.gameObject.SetActive(_flag);
	}

	public int GetUserStrongestEleven()
	{
		OwnedFootballers = GameStateManager.OwnedFootballerData.Value;
		if (OwnedFootballers == null)
		{
			return 2000;
		}
		foreach (long key in OwnedFootballers.Keys)
		{
			LegendUserFootBallerPower legendUserFootBallerPower = new LegendUserFootBallerPower();
			legendUserFootBallerPower.id = OwnedFootballers[key].footballer_id;
			if (OwnedFootballers[key].footballer_type == OwnedFootballerType.Barcode)
			{
				BarcodeFootballerData barcodeData = OwnedFootballers[key].barcodeData;
				if (barcodeData.position_id == FootballerPositionType.GK)
				{
					legendUserFootBallerPower.power = OwnedFootballers[key].jump + OwnedFootballers[key].toughness + OwnedFootballers[key].saving + OwnedFootballers[key].stamina + OwnedFootballers[key].defense + OwnedFootballers[key].bonus_point;
					int basePower = barcodeData.jump + barcodeData.toughness + barcodeData.saving + barcodeData.stamina + barcodeData.defense;
					legendUserFootBallerPower.power += basePower;
					legendUserFootBallerPower.type = 1;
					GkPower.Add(legendUserFootBallerPower);
				}
				else
				{
					legendUserFootBallerPower.power = OwnedFootballers[key].kick + OwnedFootballers[key].heading + OwnedFootballers[key].finish + OwnedFootballers[key].assist + OwnedFootballers[key].control + OwnedFootballers[key].defense + OwnedFootballers[key].speed + OwnedFootballers[key].toughness + OwnedFootballers[key].stamina + OwnedFootballers[key].bonus_point;
					int basePower = barcodeData.kick + barcodeData.heading + barcodeData.finish + barcodeData.assist + barcodeData.control + barcodeData.defense + barcodeData.speed + barcodeData.toughness + barcodeData.stamina;
					legendUserFootBallerPower.power += basePower;
					legendUserFootBallerPower.type = 1;
					FieldPower.Add(legendUserFootBallerPower);
				}
			}
			else
			{
				PcFootballerData pcData = OwnedFootballers[key].pcData;
				if (pcData.position_id == FootballerPositionType.GK)
				{
					DebugTool.Log("<color=cyan>OwnedFootballers[key].bonus_point</color> = " + OwnedFootballers[key].bonus_point);
					legendUserFootBallerPower.power = OwnedFootballers[key].jump + OwnedFootballers[key].toughness + OwnedFootballers[key].saving + OwnedFootballers[key].stamina + OwnedFootballers[key].defense + OwnedFootballers[key].bonus_point;
					int basePower = pcData.jump + pcData.toughness + pcData.saving + pcData.stamina + pcData.defense;
					legendUserFootBallerPower.power += basePower;
					legendUserFootBallerPower.type = 0;
					GkPower.Add(legendUserFootBallerPower);
				}
				else
				{
					DebugTool.Log("<color=cyan>OwnedFootballers[key].bonus_point</color> = " + OwnedFootballers[key].bonus_point);
					legendUserFootBallerPower.power = OwnedFootballers[key].kick + OwnedFootballers[key].heading + OwnedFootballers[key].finish + OwnedFootballers[key].assist + OwnedFootballers[key].control + OwnedFootballers[key].defense + OwnedFootballers[key].speed + OwnedFootballers[key].toughness + OwnedFootballers[key].stamina + OwnedFootballers[key].bonus_point;
					int basePower = pcData.kick + pcData.heading + pcData.finish + pcData.assist + pcData.control + pcData.defense + pcData.speed + pcData.toughness + pcData.stamina;
					legendUserFootBallerPower.power += basePower;
					legendUserFootBallerPower.type = 0;
					FieldPower.Add(legendUserFootBallerPower);
				}
			}
		}
		FieldPower.Sort(PowerSort);
		GkPower.Sort(PowerSort);
		DebugTool.Log("<color=cyan>FieldPower.Count = </color>" + FieldPower.Count);
		DebugTool.Log("<color=cyan>GkPower.Count = </color>" + GkPower.Count);
		int legendCount = 0;
		int fieldCount = 0;
		for (int i = 0; i < FieldPower.Count; i++)
		{
			if (fieldCount >= FIELD_MAX)
			{
				DebugTool.Log("<color=cyan>StrongestEleven END </color>");
				break;
			}
			if (FieldPower[i].type == 0)
			{
				PcFootballerData pcFootBaller = PcFootballerDataManager.GetPcFootBaller(FieldPower[i].id);
				if (pcFootBaller.legend == 1)
				{
					legendCount++;
					if (legendCount > GameConstantDataManager.GetConstantData("MAX_LEGEND_FOOTBALLER").intValue)
					{
						DebugTool.Log("<color=cyan>LEGEND OVER</color>");
						continue;
					}
				}
			}
			StrongestEleven += FieldPower[i].power;
			fieldCount++;
		}
		StrongestEleven += GkPower[0].power;
		DebugTool.Log("<color=cyan>StrongestEleven = </color>" + StrongestEleven);
		return StrongestEleven;
	}

	private static int PowerSort(LegendUserFootBallerPower a, LegendUserFootBallerPower b)
	{
		return b.power - a.power;
	}
}
