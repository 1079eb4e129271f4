/*
 * Sends the gacha network requests for GachaScene and turns their replies into game state and
 * result data. A reply to a single draw (sendPlayGacha) or an eleven draw (sendPlayGachaEleven)
 * updates owned footballers, team data and user counters. It then chains into
 * sendGetGachaPlayCampaignsHistories, whose reply stores the campaign histories and calls
 * sendGetGachaPlayHistories, whose reply stores the play histories and finally invokes the
 * caller's callback. Every send stores its callback in the one mMessageOnCompletedCallback field,
 * so a new request started before a chain ends replaces the callback that chain will invoke.
 * Failed draw replies reload user data and either clear the scene's isPushButton or show a
 * currency-mismatch dialog.
 */
using UnityEngine;
using System.Collections.Generic;

public class GachaMessenger
{
    /// <summary>
    /// Receives only the play histories, even when the chain began with a draw. Campaign histories
    /// are read through getGachaCampaignsHistories.
    /// </summary>
    public delegate void OnMessageCompletedCallback(Dictionary<int, Network.MessageGetGachaPlayHistories.GachaPlayHistory> gachaHistories);

    private GachaScene mGachaScene = null;

    private Dictionary<int, Network.MessageGetGachaPlayHistories.GachaPlayHistory> mGachaHistories = null;
    private Dictionary<int, Network.MessageGetCampaignGachaPlayHistories.GachaCampaignPlayHistory> mGachaCampaignHistories = null;
    private GachaGroupData                                  mGachaGroupData = null;
    /// <summary>
    /// Index into the gacha data list built for the group. It is -1 until a draw reply matches a
    /// footballer, and it keeps the previous match when a later reply finds none.
    /// </summary>
    private int                                             mSelectedPlayerNo = -1;
    private Network.MessagePlayGacha.Status                 mResultCode = Network.MessagePlayGacha.Status.NONE;
    private OnMessageCompletedCallback                      mMessageOnCompletedCallback = null;

    public GachaMessenger(GachaScene gachaScene)
    {
        mGachaScene = gachaScene;
    }

    //--------------------
    // Getter
    //--------------------
    public Dictionary<int, Network.MessageGetGachaPlayHistories.GachaPlayHistory> getGachaHistories()
    {
        return mGachaHistories;
    }

    public Dictionary<int, Network.MessageGetCampaignGachaPlayHistories.GachaCampaignPlayHistory> getGachaCampaignsHistories()
    {
        return mGachaCampaignHistories;
    }

    public int getSelectedPlayerNo()
    {
        return mSelectedPlayerNo;
    }

    //--------------------
    // メッセージの送信
    //--------------------
    // ガチャ履歴リストの取得
    public void sendGetGachaPlayHistories(OnMessageCompletedCallback callback)
    {
        // Cleared before sending, so getGachaHistories returns null until this reply succeeds.
        mGachaHistories = null;
        mMessageOnCompletedCallback = callback;

        new Network.MessageGetGachaPlayHistories(callbackGetGachaPlayHistories).Send();
    }
    private bool callbackGetGachaPlayHistories(Network.Message message)
    {
        if (message.Command == Network.Command.GetGachaPlayHistories)
        {
            Network.MessageGetGachaPlayHistories getGachaPlayHistoriesMessage = (Network.MessageGetGachaPlayHistories)message;
            if (message.IsSuccess == true)
            {
                mGachaHistories = getGachaPlayHistoriesMessage.GachaHistories;
                // When reached from a draw, this is the end of the chain, so the callback runs
                // after both the campaign and play histories are refreshed.
                mMessageOnCompletedCallback(mGachaHistories);

                return true;
            }
            else
            {
                //失敗
                mGachaScene.updateUserData();
            }
        }

        return false;
    }

    public void sendGetGachaPlayCampaignsHistories(OnMessageCompletedCallback callback)
    {
        mGachaCampaignHistories = null;
        mMessageOnCompletedCallback = callback;

        new Network.MessageGetCampaignGachaPlayHistories(callbackGetGachaPlayCampaignsHistories).Send();
    }
    private bool callbackGetGachaPlayCampaignsHistories(Network.Message message)
    {
        if (message.Command == Network.Command.GetGachaPlayHistories)
        {
            Network.MessageGetCampaignGachaPlayHistories getGachaPlayCampaignsHistoriesMessage = (Network.MessageGetCampaignGachaPlayHistories)message;
            if (message.IsSuccess == true)
            {
                mGachaCampaignHistories = getGachaPlayCampaignsHistoriesMessage.GachaHistories;
                // Passes the stored callback on, so the play-history request that follows
                // completes the chain and invokes it.
                sendGetGachaPlayHistories(mMessageOnCompletedCallback);

                return true;
            }
            else
            {
                //失敗
                mGachaScene.updateUserData();
            }
        }

        return false;
    }

    // ガチャの実行
    public void sendPlayGacha(GachaGroupData groupData, OnMessageCompletedCallback callback)
    {
        mGachaGroupData = groupData;
        mResultCode = Network.MessagePlayGacha.Status.NONE;
        mMessageOnCompletedCallback = callback;

		// The request receives 1 when the scene's isUseMyGoldGacha is set, else 0.
		int isUseMyGoldGacha = 0;
		if(mGachaScene.isUseMyGoldGacha) isUseMyGoldGacha = 1;
		else                             isUseMyGoldGacha = 0;	

        new Network.MessagePlayGacha(callbackPlayGacha, groupData.id, isUseMyGoldGacha, mGachaScene.requestCost).Send();
    }
    private bool callbackPlayGacha(Network.Message message)
    {
        if (message.Command == Network.Command.PlayGacha)
        {
            Network.MessagePlayGacha playGachaMessage = (Network.MessagePlayGacha)message;
            if (message.IsSuccess == true)
            {
                // The status is stored in mResultCode as it is tested. With NONE no result is set,
                // and control falls through to clear isPushButton and return false.
                if ((mResultCode = playGachaMessage.GachaPcFootballerStatus) == Network.MessagePlayGacha.Status.NONE)
                {
                    //ガチャは実行したものの、リストを取り直したら欲しい選手はすでに購入されていた
                    //（かなりレアなバグ発生）
                }
                else
                {
                    //ガチャ結果結果表示用の情報を取得してリザルトにセットする
                    GachaData[] gachaDatas = GachaDataManager.MakeList(mGachaGroupData.id);
                    for (int i = 0; i < gachaDatas.Length; i++)
                    {
                        if (gachaDatas[i].pc_footballer_id == playGachaMessage.GachaPcFootballerId)
                        {
                            mSelectedPlayerNo = i;
                            break;
                        }
                    }

                    //購入データ反映
                    int oldLevel = 0;
                    int newLevel = 0;
                    if (playGachaMessage.GachaPcFootballerStatus == Network.MessagePlayGacha.Status.JOINED_TEAM)
                    {
                        // A newly joined footballer is added under data.id. Dictionary.Add throws
                        // if that key is already present.
                        OwnedFootballerData data = playGachaMessage.OwnedFootballer;
                        if ((data != null) && (playGachaMessage.TeamData != null))
                        {
                            data.SetupMyTeam();
                            GameStateManager.OwnedFootballerData.Value.Add(data.id, data);
                            playGachaMessage.TeamData.ParamToWork(false);
                            GameStateManager.TeamData.UpdateData(playGachaMessage.TeamData);
                        }
                    }
                    else if (playGachaMessage.GachaPcFootballerStatus == Network.MessagePlayGacha.Status.LEVEL_UP)
                    {
                        OwnedFootballerData data = playGachaMessage.OwnedFootballer;
                        // This reads data.level only when the footballer object is present.
                        newLevel = (data != null) ? data.level : 0; //新しい情報から新レベルを取得しておく
                        // The owned PC footballer with the same footballer_id has its old level
                        // read, then takes the new values. A change of can_gift to 1 raises the
                        // scene's level-up present message.
                        if ((data != null) && (playGachaMessage.TeamData != null))
                        {
                            foreach (OwnedFootballerData d in GameStateManager.OwnedFootballerData.Value.Values)
                            {
                                if ((d.footballer_type == OwnedFootballerType.Pc) && (d.footballer_id == data.footballer_id))
                                {
                                    if( (d.can_gift != data.can_gift) && (data.can_gift == 1) )
                                    {
                                        mGachaScene.isLvUpPresentOkMessage = true;
                                    }
                                    oldLevel = d.level; //古い情報から旧レベルを取得しておく
                                    d.ParamCopyFrom(data);
                                    break;
                                }
                            }
                            data.SetupMyTeam();
                            playGachaMessage.TeamData.ParamToWork(false);
                            GameStateManager.TeamData.UpdateData(playGachaMessage.TeamData);
                        }
                    }

                    if (playGachaMessage.MyData != null)
                    {
                        //メールボックマーク反映とフレンド招待数マークの反映
                        GameStateManager.SetInboxNum         (playGachaMessage.MyData.user_box_cnt);
                        GameStateManager.SetInvitedNum       (playGachaMessage.MyData.friend_invited_count);
                        UserData userData = GameStateManager.UserData.Value;
                        if( null!=userData )
                        {
                            userData.tutorial2.CopyFrom(playGachaMessage.MyData.tutorial2);
                        }
                    }

                    // oldLevel and newLevel stay 0 unless the status is LEVEL_UP with data
                    // present. For example, a level 3 footballer raised to 4 passes 3 and 4.
                    mGachaScene.setResult(mResultCode, gachaDatas[mSelectedPlayerNo], oldLevel, newLevel);

                    //ガチャキャンペーン情報の再度取得
                    sendGetGachaPlayCampaignsHistories(mMessageOnCompletedCallback);

                    return true;
                }
            }
            else
            {
                //失敗
                mGachaScene.getUserData(); // Footballer情報の再読み込みは要る
                // IsNgDiffPoint failures go to diffErrorDialog with the status code and return
                // true. Other failures fall through to the line below.
                if (playGachaMessage.IsNgDiffPoint)
                {
                    mGachaScene.isPushButton = false;
                    diffErrorDialog(playGachaMessage.StatusCode);
                    return true; //「isPushButton = false」は実行させない
                }

            }
            //失敗（or再実行必要）
            mGachaScene.isPushButton = false;
        }

        return false;
    }

    // ガチャ（１１連）の実行
    public void sendPlayGachaEleven(GachaGroupData groupData, OnMessageCompletedCallback callback)
    {
        mGachaGroupData = groupData;
        mResultCode = Network.MessagePlayGacha.Status.NONE;
        mMessageOnCompletedCallback = callback;

        // The eleven-draw request carries only the group id and the scene's requestCost, with no
        // own-gold flag.
        new Network.MessagePlayGachaEleven(callbackPlayGachaEleven, groupData.id, mGachaScene.requestCost).Send();
    }
    private bool callbackPlayGachaEleven(Network.Message message)
    {
        if (message.Command == Network.Command.PlayGachaEleven)
        {
            Network.MessagePlayGachaEleven playGachaElevenMessage = (Network.MessagePlayGachaEleven)message;
            if (message.IsSuccess == true)
            {
                List<GachaScene.ElevenResultData> resultList = new List<GachaScene.ElevenResultData>();

                int i = 0;
                int j = 0;
                for (i = 0; i < playGachaElevenMessage.ElevenDataList.Count; i++)
                {
                    GachaScene.ElevenResultData resultData = new GachaScene.ElevenResultData();

                    Network.MessagePlayGachaEleven.ElevenData elevenData = playGachaElevenMessage.ElevenDataList[i];

					// The pool is the combined list of the high and low groups named by
					// gacha_eleven_id. It is looked up on each pass, though it does not depend on
					// i.
					GachaElevensData elevenDates = GachaElevensDataManager.GetGachaElevensData(mGachaGroupData.gacha_eleven_id);
					
					GachaData[] gachaDatas = GachaDataManager.MakeList2(elevenDates.gacha_group_id_high,elevenDates.gacha_group_id_low);

                    DebugTool.LogWarning("_data.gacha_result=" + elevenData.gacha_result + "i=" + i);

					// Entries with gacha_result 0 are skipped entirely, so resultList can hold
					// fewer than one entry per draw. GachaResultPanel shows 11 minus this count,
					// e.g. 9 recorded entries give 2.
					if( elevenData.gacha_result != 0)
                    {
                        for (j = 0; j < gachaDatas.Length; j++)
                        {
                            if (gachaDatas[j].pc_footballer_id == elevenData.pc_footballer_id)
                            {
                                // mSelectedPlayerNo ends as the match from the last recorded
                                // entry, while each resultData keeps its own index.
                                mSelectedPlayerNo = j;
                                resultData.SelectedPlayerNo = j;
                                break;
                            }
                        }
                    
                        //購入データ反映
                        int oldLevel = 0;
                        int newLevel = 0;
                        if (elevenData.gacha_result == (int)Network.MessagePlayGachaEleven.Status.JOINED_TEAM)
                        {
                            OwnedFootballerData data = elevenData.user_footballer;
                            if ((data != null) && (playGachaElevenMessage.TeamData != null))
                            {
                                data.SetupMyTeam();
                                GameStateManager.OwnedFootballerData.Value.Add(data.id, data);
                                playGachaElevenMessage.TeamData.ParamToWork(false);
                                GameStateManager.TeamData.UpdateData(playGachaElevenMessage.TeamData);
                            }
                        }
                        else if (elevenData.gacha_result == (int)Network.MessagePlayGachaEleven.Status.LEVEL_UP)
                        {
                            OwnedFootballerData data = elevenData.user_footballer;
                            newLevel = (data != null) ? data.level : 0; //新しい情報から新レベルを取得しておく
                            if ((data != null) && (playGachaElevenMessage.TeamData != null))
                            {
                                foreach (OwnedFootballerData d in GameStateManager.OwnedFootballerData.Value.Values)
                                {
                                    // Same update as the single draw's LEVEL_UP branch, without
                                    // the can_gift comparison.
                                    if ((d.footballer_type == OwnedFootballerType.Pc) && (d.footballer_id == data.footballer_id))
                                    {
                                        oldLevel = d.level; //古い情報から旧レベルを取得しておく
                                        d.ParamCopyFrom(data);
                                        break;
                                    }
                                }
                                data.SetupMyTeam();
                                playGachaElevenMessage.TeamData.ParamToWork(false);
                                GameStateManager.TeamData.UpdateData(playGachaElevenMessage.TeamData);
                            }
                        }
                        resultData.newLevel = newLevel;
                        resultData.oldLevel = oldLevel;
                        resultData.gacha_result = elevenData.gacha_result;
                       
                        resultList.Add(resultData);
                    }
                }
                // Published through the static GachaScene.ElevenResultDataList, which
                // GachaResultPanel reads for the eleven-draw caption.
                GachaScene.ElevenResultDataList = resultList;

                i = 0;
                for (i = 0; i < resultList.Count; i++)
                {
                    DebugTool.LogWarning("resultList=" + resultList[i].SelectedPlayerNo);
                    DebugTool.LogWarning("resultState=" + resultList[i].gacha_result);
                }
                // Counters from MyData are applied once after all entries, not once per draw.
                if (playGachaElevenMessage.MyData != null)
                {
                    //メールボックマーク反映とフレンド招待数マークの反映
                    GameStateManager.SetInboxNum(playGachaElevenMessage.MyData.user_box_cnt);
                    GameStateManager.SetInvitedNum(playGachaElevenMessage.MyData.friend_invited_count);
                    UserData userData = GameStateManager.UserData.Value;
                    if (null != userData)
                    {
                        userData.tutorial2.CopyFrom(playGachaElevenMessage.MyData.tutorial2);
                    }
                }

                //ガチャキャンペーン情報の再度取得
                sendGetGachaPlayCampaignsHistories(mMessageOnCompletedCallback);

                return true;
            }
            else
            {
                //失敗
                mGachaScene.getUserData();//＊人員情報の再読み込みが要る
                if (playGachaElevenMessage.IsNgDiffPoint)
                {
                    mGachaScene.isPushButton = false;
                    diffErrorDialog(playGachaElevenMessage.StatusCode);
                    return true; //「isPushButton = false」は実行させない
                }
            }
            //失敗（or再実行必要）
            mGachaScene.isPushButton = false;
        }

        return false;
    }

    /// <summary>
    /// Chooses the warning text by currency type and falls back to the SOLMELOR point text. Pressing OK
    /// reloads the Gachapon scene.
    /// </summary>
    private void diffErrorDialog(Network.StatusCode statusCode)
    {
        string labelDataKey = "C_GACHA_ERROR_DIFF_SOLMELOR_POINT";
        if (statusCode == Network.StatusCode.GACHA_NG_DIFF_FRIEND_POINT)
        {
            labelDataKey = "C_GACHA_ERROR_DIFF_FRIEND_POINT";
        }
        else if (statusCode == Network.StatusCode.GACHA_NG_DIFF_CLUB_MOMEY)
        {
            labelDataKey = "C_GACHA_ERROR_DIFF_CLUB_MONEY";
        }
        else if (statusCode == Network.StatusCode.GACHA_NG_DIFF_SOLMELOR_POINT)
        {
            labelDataKey = "C_GACHA_ERROR_DIFF_SOLMELOR_POINT";
        }
        DialogManager.Instance.CallAppliDialog(TextDataManager.Change(labelDataKey), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok,
                                                delegate(Dialog dialog, int result)
                                                {
                                                    GameStateManager.GotoScene(GameScene.Gachapon, true);
                                                },
                                                0);
    }
}
