/*
 * Shows the terms of use as a scroll list, with one list item per string from
 * UseAgreementDataManager. Awake loads that data if nothing is loaded yet, and OnDestroy resets
 * it. Start fills the list once. OpendWindow and CloseWindow add and remove a background mask,
 * toggle sibling activity and report 0 to the caller.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

//----------------------------------------
// スクロールができる規約画面
//----------------------------------------
public class Login_UserPolicyScrollViewWindow : MonoBehaviour {
		private Callback callback; 
		
		public GameObject		 prefabScreenMask;
		private GameObject 		 objectScreenMask;
		private bool 			 isPushButton;
		private bool			 m_bSetupScrollList;
		//----------------------------------
		// ライフサイクル
		//--------
		void Awake() {
		    // The terms are loaded only when the manager holds no entries, so a second window
		    // reuses data that is already loaded.
		    if(UseAgreementDataManager.Count == 0)
            {
                UseAgreementDataManager.Instance.Load();
            }
		}
	
		//--------
		void OnDestroy()
		{
            // Resets the shared manager when this window is destroyed, so a later window will load
            // the data again.
            if(UseAgreementDataManager.IsExistInstance)
            {
                UseAgreementDataManager.Instance.Reset();
            }
		}

		// Use this for initialization
		void Start () {
			setupScrollList();
		}
	
		// Update is called once per frame
		void Update () {
	
		}
		//----------------------------------
		// スクロールリスト設定
		//--------
		private void setupScrollList()
		{
		// 既に設定していたら抜ける
        if(m_bSetupScrollList){ return; }
			// The target list is found by the object name UserPolicyScrollView, so that object
			// must exist in the scene when Start runs.
			List<String> strList = UseAgreementDataManager.GetStrList();
            GameObject preObj     = (GameObject)Resources.Load( "Login/UserPolicyListItem" );
			GameObject obj        = GameObject.Find("UserPolicyScrollView");
			UIScrollList scrollList = obj.GetComponent<UIScrollList>();
			for(int i = 0 ; i < strList.Count ; i++)
			{
                GameObject listObj = (GameObject)Instantiate(preObj);
                UIListItem listItem = listObj.GetComponent<UIListItem>();
                Label label = listObj.GetComponentInChildren<Label>();
                label.text = strList[i];
                // The line count is the string length divided by 23, rounded up, with a minimum of
                // 2 for one-line strings. For example, 50 characters gives 2 plus a remainder, so
                // 3 lines and a height of 84; 10 characters gives 1 line, raised to 2, so 56; an
                // empty string stays at 0.
                int textLineNum = strList[i].Length / 23;
                if(strList[i].Length % 23 > 0)
                {
                    textLineNum++;
                }
                if(textLineNum == 1)
                {
                   textLineNum ++;
                }
                listItem.height = (28) * textLineNum;
                label.textHeight  = (28) * textLineNum;
				scrollList.AddItem(listItem);
			}
			// Set once every item has been added, so later calls leave the list as it is.
			m_bSetupScrollList = true;
		}

		//----------------------------------
		// ウインドウを表示
		//--------
		public void OpendWindow(Callback _callback) {

			//--------
			// オブジェクトの表示のため、背景用にマスクを生成
			//--------
			objectScreenMask = Instantiate(prefabScreenMask) as GameObject;
			objectScreenMask.transform.parent = this.transform;
			objectScreenMask.transform.position = this.transform.position;
			
			//--------
			// 自身以外の子供のアクティブを一時的に無効
			// 今回表示させたいウインドウのアクティブを有効
			//--------
			GameStateManager.DeactivateChildren( gameObject, true );
			gameObject.SetActiveRecursively( true );
			
			//--------
			this.callback 	  = _callback;
			this.isPushButton = false;
		}
		
		//----------------------------------
		// ウインドウを閉じる
		//--------
		public void CloseWindow() {
			Destroy(objectScreenMask);
			
			//--------
			// 自身以外の子供のアクティブを有効
			// 自身のアクティブを無効
			//--------
			GameStateManager.DeactivateChildren( gameObject, false );
			gameObject.SetActiveRecursively( false );
			
			//--------
			if( callback != null ) { callback(0); }
		}
		
		//----------------------------------
		// 戻るボタンクリック
		//--------
		public void OnButtonClickClose() 
		{
		    // Ignores presses after the first until OpendWindow clears the flag again.
		    if(this.isPushButton) { return; }
				this.isPushButton = true;
				CloseWindow();
		}
		
		//--------------------------
		// デリゲート定義
		//----
		public delegate void Callback(int _result);
	
}
