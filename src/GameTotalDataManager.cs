/*
 * Keeps one persistent MonoBehaviour that owns a singleton of every manager in
 * DataDefine.AllManager and runs load, save, clear, dump and setup across them in list order.
 * GetInstance creates the GameObject on first access; Awake then registers it, keeps it across
 * scene loads and builds the manager list, so the list is filled before any bulk method runs.
 * Load, save and setup are coroutines that yield between managers and raise IsLoading, IsSaving or
 * IsSetuping while running. Setup compares each manager's MasterVersion with the server versions
 * and rebuilds only differing ones, showing a dialog if any database fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Security.Cryptography;
using Network;
using UnityEngine;
using DataBase;

/// <summary>
/// ゲーム全体で使われるデータマネージャを保持するクラス.
/// シングルトンで持つ事とする.
/// シーンを超えて存在し続ける.
/// </summary>
public class GameTotalDataManager : MonoBehaviour
{
	/// <summary>
	/// Load progress callback, receiving the fraction of managers loaded so far, from 0 to 1.
	/// </summary>
	public delegate void Processer(float value);
	static public event Processer processer;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy by the registered instance only.
	/// </summary>
	protected static GameTotalDataManager instance = null;

	private static DataBase.Region region;

	/// <summary>
	/// 各マネージャをリスト化して持つだけのクラス.
	/// </summary>
	private List<IManagerBase> totalList = new List<IManagerBase> ();

    public bool IsLoading { get; private set; }   // ロード中
    public bool IsSaving { get; private set; }    // セーブ中
    public bool IsSetuping { get; private set; }  // セットアップ中

    public static DataBase.Region Region
    {
        get { return region; }
        private set { region = value; }
    }

	#region マネージャ群に対してのインターフェース

	/// <summary>
	/// シングルトンのアクセサ.
	/// シーンの途中で呼ばれても、初めてGetされたときにインスタンスを作るように
	/// </summary>
	public static GameTotalDataManager Instance
	{
		get { return GetInstance (); }
	}

	public void OnApplicationQuit()
	{
		if(instance != null)
		{
			Destroy(instance);
		}
	}

	#endregion

	#region モノビヘイビア

	/// <summary>
	/// インスタンス作成時のコールバック.
	/// </summary>
	public void Awake()
	{
		// A second GameTotalDataManager, such as one placed in a later scene, destroys its own
		// GameObject so only the first survives.
		if(instance != null) 
		{
			Destroy(gameObject);
			return;
		}

		// The managers are parented to this transform below, so keeping this object across scenes
		// keeps them too.
		DontDestroyOnLoad (this.gameObject);
		instance = this;

        DebugTool.Log("GameTotalDataManager#Awake");
        
        IsLoading = false;
        IsSaving = false;
        IsSetuping = false;
        Region = DataBase.Region.JP; ;
        DebugTool.Log("setup Region=" + Region);

        // Each type's static GetInstance is invoked by reflection in AllManager order; any
        // failure, including a result that is not a MonoBehaviour, is wrapped and rethrown,
        // aborting Awake.
        foreach (Type t in DataBase.DataDefine.AllManager)
        {
            try
            {
                // GetInstance呼び出しでインスタンス取得
                object singleton = t.InvokeMember(
                    "GetInstance",
                    BindingFlags.InvokeMethod | BindingFlags.FlattenHierarchy | BindingFlags.Public | BindingFlags.Static,
                    null,
                    null,
                    null
                );

                // A result that does not implement IManagerBase becomes null here and is reported
                // as a failure.
                IManagerBase manager = singleton as IManagerBase;

                if (manager == null)
                    throw new Exception("GameTotalDataManager generate fail null type=" + t);

                totalList.Add(manager);
                ((MonoBehaviour)manager).transform.parent = this.transform;
            }
            catch (Exception e)
            {
                throw new Exception("GameTotalDataManager generate fail type=" + t+  " e=" + e);
            }
        }
        
	}

    private bool m_bRootBreak = false;//root check
    public void setRootBreak(bool bRootBreak) { m_bRootBreak = bRootBreak; }
    public bool getRootBreak() { return m_bRootBreak; }
    
	/// <summary>
	/// インスタンス破棄時のコールバック
	/// </summary>
	public void OnDestroy()
	{
		// Only the registered instance clears the static field, so a duplicate destroyed in Awake
		// does not reset it.
		if(instance == this) {
			instance = null;
		}
	}

	#endregion

	/// <summary>
	/// インスタンスの返却.
	/// いきなり途中で呼ばれても作れるように.
	/// </summary>
	/// <returns>The instance.</returns>
	public static GameTotalDataManager GetInstance()
	{
		// AddComponent runs Awake at once on the new active object, which sets instance, so the
		// return below already sees it.
		if(instance == null) {
			GameObject go = new GameObject();
			go.AddComponent<GameTotalDataManager>();
			go.name = "GameTotalDataManager";
		}

		return instance;
	}

    #region パブリックメソッド

    // 全体にコマンドを実行

    // ロード・セーブ・セットアップ中でなければtrue
    private bool PreCheckAll()
    {
        // Any of the three bulk operations in progress counts as busy.
        if (IsLoading || IsSaving || IsSetuping)
            return false;

        return true;
    }

    // 順番にセーブを実行する.ファイルアクセスなのでコルーチン化して負荷を散らす.
	public void SaveAll()
	{
	    StartCoroutine (SaveAllProcess ());
	}
    
    // 順番にロードを実行する.ファイルアクセスなのでコルーチン化して負荷を散らす.
	public void LoadAll()
	{
	    StartCoroutine (LoadAllProcess ());
	}
    
    // 全てを初期化する
    public void ClearAll()
	{
		foreach (IManagerBase manager in totalList)
            manager.Clear();
    }

    //全てデータログ表示
    public void DumpLogAll()
    {
        foreach (IManagerBase manager in totalList)
            manager.DumpLog();
    }

    //全てデータリフレッシュ必要ですか
    protected static bool CheckUpdate(int managerVersion, int newestVersion)
    {
        // With IsUseLocal, stored data is never replaced; otherwise any difference counts, so
        // stored 3 against server 5 and stored 5 against server 3 both return true.
        if (DataDefine.IsUseLocal)
            return false;

        return managerVersion != newestVersion;
    }

    // 更新リストを見て、一つでも更新が必要ならtrueを返す
    public bool CheckUpdateAll(System.Collections.IDictionary versions)
	{
		// In network test mode no update is ever requested.
		if(Network.NetworkTest.IsTest){
			return false;
		}

        bool result = false;

        foreach (IManagerBase manager in totalList)
        {
            string managerName = manager.DatabaseName;

            // A database the server does not list forces an update unless local data is in use.
            if (!versions.Contains(managerName))
            {
                DebugTool.LogWarning("CheckUpdateAll not found database=" + managerName);

                if (!DataDefine.IsUseLocal)
                    result = true;

                continue;
            }

            int newVersion = (int)versions[managerName];
            bool need = CheckUpdate(manager.MasterVersion, newVersion);

            // Every manager is still checked and logged after one needs updating; the result is
            // the OR of all.
            result |= need;

            DebugTool.Log("Database CheckUpdate [" + managerName + "] MasterVersion=" + manager.MasterVersion + " check=" + newVersion + " need=" + need);

        }

        return result;
    }

    public void SetupAll(System.Collections.IDictionary versions, System.Collections.IDictionary datas)
	{
        StartCoroutine( SetupAllProcess(versions, datas) );
    }
    
    #endregion

    #region コルーチン

    private IEnumerator SaveAllProcess()
    {
        if (PreCheckAll())
            IsSaving = true;
        else
            yield return 0;

        foreach (IManagerBase manager in totalList)
        {
            manager.Save();
            yield return 0;
        }

        IsSaving = false;
    }

    private IEnumerator LoadAllProcess()
    {
        if (PreCheckAll())
            IsLoading = true;
        else
            yield return 0;

        float counter = 0;

		foreach (IManagerBase manager in totalList)
		{
            // Only TextDataManager falls back to LocalSetup when Load fails; other managers are
            // left as they are.
            if (!manager.Load() && manager is TextDataManager)
            {
                // ビルド時からセットされている自分リソースからロードを試みる
                manager.LocalSetup();
            }

			counter++;

			if(processer != null){
				// Progress is managers done over the total; with 80 managers, the callback after
				// the 20th gets 0.25.
				processer(Mathf.Clamp01(counter / (float)totalList.Count));
			}

            yield return 0;
        }

        IsLoading = false;
    }

    private IEnumerator SetupAllProcess(System.Collections.IDictionary versions, System.Collections.IDictionary datas)
    {
		if (PreCheckAll())
            IsSetuping = true;
        else
            yield return new WaitForEndOfFrame();

        bool success = true;

        foreach (IManagerBase manager in totalList)
        {
			// Waits one frame before each manager to spread the setup cost.
			yield return new WaitForEndOfFrame();
            string databaseName = manager.DatabaseName;

            // A database missing from either dictionary marks the whole setup as failed, but the
            // loop goes on with the rest.
            if (!versions.Contains(databaseName) || !datas.Contains(databaseName))
            {
				DebugTool.LogWarning("Database Setup not found database=" + databaseName);
                
				success = false;
				continue;
            }

            int version = (int)versions[databaseName];
            bool need = CheckUpdate(manager.MasterVersion, version);

            // Current managers are left untouched; stale ones are cleared before Setup so old rows
            // do not mix with new ones, and are saved whether or not Setup succeeded.
            if (need)
            {
                manager.Clear();
                string data = (string)datas[databaseName];

                if (! manager.Setup(data, version) )
                {
                    Debug.LogError("DataError:" + databaseName); success = false; manager.Save();
                }
                else
                {
                    manager.Save();                
                }
            }
        }

		// One warning dialog covers all failures; confirming clears the "check" preference, saves
		// preferences and exits the game.
		if (!success) {
			SystemDialog dialog = DialogManager.Instance.CallAppliDialog (
				"本地数据损坏，请重新进入游戏进行自动修复！",  // 本地数据损坏.ゲームを再起動してください.
				SystemDialog.AppearanceType.Warning, 
				SystemDialog.ButtonType.Ok,
				(Dialog dlg, int result) =>
				{
                    PlayerPrefs.SetString("check", string.Empty);
                    PlayerPrefs.Save();
                    GameStateManager.ExitGame(true);
					throw new Exception();
				},
				0f
			);
			dialog.SetButtonLabel( SystemDialog.Result.Ok , "确定" );     // 了解
		}

        yield return new WaitForEndOfFrame();

        // The flag drops a frame after the dialog is requested, whether or not setup failed.
        IsSetuping = false;
    }
    #endregion
}
