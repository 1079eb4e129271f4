/*
 * Chooses which window to show when the scene starts. In the second half of a game, unless a short
 * tutorial is running, the plain window is shown. Otherwise the tips window appears with one tip
 * drawn at random. Awake loads tip data when none is loaded and, when a game constant equals 1,
 * swaps the texture and scale of the window's Girl child. OnDestroy resets the tip data manager.
 */
using UnityEngine;
using System.Collections.Generic;

using System;


public class Tips : MonoBehaviour
{

    public GameObject	planeWindow;	//	ワイプ用ウィンドウ
    public GameObject   tipsWindow;     // ティップス用ウィンドウ
    public Texture		SantaKamamoto;	//	サンタとカマモト

    public Label	tipsText;
    public int		tipsNumber;


    public bool		isTips = true;


    void Awake()
    {
        // テキストデータを読み込む
        if (TipsDataManager.Count == 0)
        {
            // Loading happens only when the manager holds no tips, so data already present is not
            // loaded twice.
            TipsDataManager.Instance.Load();
        }
        //サンタカマモトに変更
        if (GameConstantDataManager.Get("KAMAMOTO_TEXTURE_CHANGE").intValue == 1 && tipsWindow != null)
        {
            Transform kamamoto_Transform = tipsWindow.transform.FindChild("Girl");
            if (kamamoto_Transform != null)
            {
                GameObject kamamoto_Object = kamamoto_Transform.gameObject;
                // The texture and scale change only when both the Girl child and the replacement
                // texture exist; otherwise the window is left as built.
                if(kamamoto_Object != null && SantaKamamoto != null)
                {
                    kamamoto_Object.transform.localScale = new Vector3(445, 638, 0);
                    kamamoto_Object.renderer.material.mainTexture = SantaKamamoto;
                }
            }
        }
    }

    public void OnDestroy()
    {
        DebugTool.Log("OnDestroy");
        if (TipsDataManager.IsExistInstance)
        {
            TipsDataManager.Instance.Reset();
        }
    }
	
	void Start ()
	{
        TheGame sceneGame = FindObjectOfType(typeof(TheGame)) as TheGame;
        if (sceneGame)
        {
            // This empty branch keeps isTips true during a short tutorial, so tips appear even in
            // the second half.
            if (ShortTutorialManager.IsExec())
            {
            }
            else if (sceneGame.is2ndHalf)
            {
                isTips = false;
            }
		}

		if (isTips)
		{
            GameStateManager.DeactivateChildren(tipsWindow.gameObject, true);

            tipsWindow.gameObject.SetActiveRecursively(true);

            long tipsCnt = TipsDataManager.Count;

            DebugTool.LogWarning("tipsCnt = " + tipsCnt);

            var alldata = new List<TipsData>();
            // Null entries are dropped first, so tipsCnt below counts only real tips.
            foreach (var data in TipsDataManager.AllData)
            {
                if (data != null)
                {
                    alldata.Add(data);
                }
            }

            tipsCnt = alldata.Count;
            if (tipsCnt > 0)
            {
                int i = 0;

                var listText = new List<string>();

                bool sw = OptionScene.IsEnableInvite();

                for (i = 0; i < tipsCnt; ++i)
                {
                    TipsData data = alldata[i];
                    bool isEnable = false;
                    // With invites enabled every tip qualifies; otherwise only tips whose no_apple
                    // is 0 do. For example, ten tips with three flagged give seven candidates when
                    // invites are off.
                    if (sw)
                    {
                        isEnable = true;
                    }
                    else
                    {
                        if (data != null && data.no_apple == 0)
                        {
                            isEnable = true;
                        }
                    }

                    if (data != null && isEnable)
                    {
                        listText.Add(data.jp);
                    }
                }

                int listCnt = listText.Count;

                DebugTool.LogWarning("listCnt = " + listCnt);
                DebugTool.LogWarning("check = " + sw);

                if (listCnt > 0)
                {
                    // The integer Random.Range excludes its upper bound, so n runs from 0 to
                    // listCnt - 1, and the logged number is 1-based.
                    int  n = UnityEngine.Random.Range(0, listCnt);

                    string text = listText[n];
                    if (text != null)
                    {
                        tipsText.text = text;

                        DebugTool.LogWarning("Tips = " + (n + 1));
                    }
                }
            }

		}
		else
		{
            // This branch activates only the plain window and sets no tip text.
            GameStateManager.DeactivateChildren(planeWindow.gameObject, true);
			
            planeWindow.gameObject.SetActiveRecursively(true);
			
		}
	}
	
	void Update ()
	{
	
	}
}
