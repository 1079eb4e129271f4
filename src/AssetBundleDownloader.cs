/*
 * Works out which asset bundles are missing or out of date in local storage, queues them, and
 * downloads them one at a time through AssetBundleLoader. A DownloadAssetBundle overload stores
 * the caller's callback and lets SetDownloadQueue filter and enqueue entries, adding each one to
 * the loader's DownloadNum. RestartDownload then starts the head of the queue. Each completion
 * callback removes the finished entry, updates the loader's Index for progress, and starts the
 * next entry while order_flag is set; the callback fires when the queue empties or on the first
 * failure. The class also wraps local loading, existence checks and deletion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using DataBase;

public class AssetBundleDownloader : MonoBehaviour
{
	//チュートリアルのアセットバンドルの名称
	public readonly string TUTORIAL_ASSET_BUNDLE = "short_tutorial";

	/// <summary>
	/// Only read in Load, where it names the cached bundle file to delete after a failed resource
	/// load, so it must hold that bundle's name before Load is called.
	/// </summary>
	public static string abname;

	//ダウンロードのリストをもって、順次DLして行く
	Queue<string> download_name_queue=new Queue<string>();
	/// <summary>
	/// The name queue is always served before the index queue. An entry is only peeked when its
	/// download starts and stays at the head until it succeeds, so a failed entry is tried again on
	/// the next RestartDownload.
	/// </summary>
	Queue<int> download_index_queue=new Queue<int>();

	/// <summary>
	/// Cleared by StopDownload or a failed download; completion callbacks only chain the next
	/// download while it is set.
	/// </summary>
	bool order_flag;						//ダウンロードの順序指示フラグ
	/// <summary>
	/// Blocks a second download from starting while one is in flight; each completion callback
	/// resets it first.
	/// </summary>
	bool process_flag;						//ダウンロードの途中経過フラグ

	/// <summary>
	/// Overwritten by every DownloadAssetBundle call, so only the latest caller hears about
	/// completion or failure.
	/// </summary>
	AssetBundleLoader.DownloadCallback dcallback;

	static AssetBundleDownloader instance=null;
	/// <summary>
	/// Lazily creates a GameObject that survives scene loads; OnDestroy clears the static so the
	/// next call builds a fresh one.
	/// </summary>
	public static AssetBundleDownloader Instance()
	{
		if(instance==null){
			GameObject container=new GameObject("AssetBundleDownloader");
			instance=container.AddComponent<AssetBundleDownloader>();
			DontDestroyOnLoad(container);
		}
		return instance;
	}

	public void Awake()
	{
	}
	
	public void Start()
	{
	}

	public void Update()
	{
	}

	public void OnDestroy()
	{
		instance=null;
	}

	/// <summary>
	/// Returns false when no user data is loaded yet.
	/// </summary>
	public bool IsTutorial()
	{
		UserData user = GameStateManager.UserData.Value;
		if(user == null){
			return false;
		}
		return !user.IsCompletedTutorial();
	}
	
    public AssetBundle LoadAssetBundleFromLocal(string _name) {
        DebugTool.Log ("BCdebug : Load File : " + _name) ;

        return AssetBundleLoader.Instance.LoadAssetBundleFromLocal(_name);
    }

	/// <summary>
	/// Resolves the catalogue entry to its file_name and returns null for an unknown index.
	/// </summary>
	public AssetBundle LoadAssetBundleFromLocal (int _index)
	{
		AssetBundleData data = AssetBundleDataManager.GetData (_index);
		if(data == null){
			return null;
		}
		string name = data.file_name;
		return LoadAssetBundleFromLocal (name);
	}

	/// <summary>
	/// Returns the loaded object, or null after an exception. The catch clears the "check"
	/// preference and deletes the cached file at cache path + abname + EXTENSION_SAVE. The finally
	/// block then shows a warning that the local bundle is damaged, and its OK button exits the
	/// game.
	/// </summary>
	public static UnityEngine.Object Load(AssetBundle _bundle,string _name,Type _type)
	{
		DebugTool.Log ("BCdebug : Load Resource File : " + _name + " . " + _type) ;
		
		UnityEngine.Object ret = null;
		bool hasError = false;

		try
		{
			ret = _bundle.Load(_name,_type);
			return ret;
		}
		catch (Exception e)
		{		
			Debug.LogException (e);
			PlayerPrefs.SetString ("check", string.Empty);
			PlayerPrefs.Save ();
			hasError = true;
			string path = Utility.GetCachePath();
			path = path + abname + AssetBundleLoader.EXTENSION_SAVE;
			File.Delete (path);
		}
		finally{
			if(hasError){
				Debug.LogError ("w4e bundle name =" + _bundle.name + "  _name=" + _name);
				SystemDialog dialog = DialogManager.Instance.CallAppliDialog("本地资源包损坏，请重新进入游戏进行自动修复！", SystemDialog.AppearanceType.Warning, 
		                                               SystemDialog.ButtonType.Ok,
		                                               (dlg, result) => {
		                                               		GameStateManager.ExitGame(true);
		                                               });
		        dialog.SetButtonLabel(SystemDialog.Result.Ok, "确定");
			}
		}
		return ret;
	}

	/// <summary>
	/// Returns the total from before the reset, then zeroes both Index and DownloadNum so the next
	/// batch counts from scratch.
	/// </summary>
	public int ClearDownloadTotal()
	{
		AssetBundleLoader instance = AssetBundleLoader.Instance;
		int result=instance.DownloadNum;
		instance.Index=0;
		instance.DownloadNum=0;
		return result;
	}

	public int GetDownloadTotal()
	{
		return AssetBundleLoader.Instance.DownloadNum;
	}

	// ダウンロードの残リストを数えて返します
	// ０を返したら、ダウンロードの必要は無い
	public int GetRemainingDownload()
	{
		return download_index_queue.Count+download_name_queue.Count;
	}

	/// <summary>
	/// For example, with DownloadNum 5 and two finished downloads, Index is 2 and this returns 3.
	/// </summary>
	public int GetRemainingUABDownload()
	{
        AssetBundleLoader instance = AssetBundleLoader.Instance;
        return instance.DownloadNum - instance.Index;
    }

	//ビルドとランでは呼び出す関数が違う(アセットバンドル名の配列か(ビルド)アセットバンドルインデックスの配列か(ラン))
	//アセットバンドル名の配列
	public bool DownloadAssetBundle(string[] _name_list,AssetBundleLoader.DownloadCallback _callback )
	{
		dcallback = _callback;
		bool result=SetDownloadQueue(_name_list);
		if(result){
			RestartDownload();
		}
		return result;
	}

	//単体
	public bool DownloadAssetBundle(string _name,AssetBundleLoader.DownloadCallback _callback)
	{
		string[] name=new string[1];
		name[0]=_name;
		return DownloadAssetBundle(name,_callback);
	}

	/// <summary>
	/// For a catalogue Count of 3 this returns {0,1,2}, and null when the catalogue is empty.
	/// </summary>
	public int[] GetUsuallyIndexList()
	{
		long count=AssetBundleDataManager.Count;
		if(count<=0){
			return null;
		}
		int[] index_list=new int[count];
		for(int i=0;i<count;i++){
			index_list[i]=i;
		}
		return index_list;
	}
	
	//インデックスの配列
	public bool DownloadAssetBundle(int [] _index_list,AssetBundleLoader.DownloadCallback _callback)
	{
		dcallback=_callback;
		bool result=SetDownloadQueue(_index_list);
		if(result){
			RestartDownload();
		}
		return result;
	}

	//単体
	public bool DownloadAssetBundle(int _index,AssetBundleLoader.DownloadCallback _callback)
	{
		int[] index=new int[1];
		index[0]=_index;
		return DownloadAssetBundle(index,_callback);
	}

	/// <summary>
	/// A name is queued only when its saved file is missing; an existing file is kept whatever its
	/// version. DownloadNum accumulates until ClearDownloadTotal.
	/// </summary>
	bool SetDownloadQueue(string [] _name_list)
	{
		if(_name_list!=null){
			AssetBundleLoader instance = AssetBundleLoader.Instance;

			for(int i=0;i<_name_list.Length;i++){
				string name=_name_list[i] + AssetBundleLoader.EXTENSION_SAVE;
				if(!instance.IsExistFile(name)){
					DebugTool.Log ("BCdebug : Not Exist File : " + name) ;
                    download_name_queue.Enqueue(_name_list [i]);
                    instance.DownloadNum++;
                } else
                {
                    DebugTool.Log ("BCdebug : Keep File : " + name) ;
                }
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns false at the first unknown index and leaves any earlier entries queued. Otherwise
	/// each entry is compared by version: new 3 against stored 2 is queued, while equal versions
	/// are kept.
	/// </summary>
	bool SetDownloadQueue(int [] _index_list)
	{
		if(_index_list!=null){

			AssetBundleLoader instance = AssetBundleLoader.Instance;
			
			for(int i=0;i<_index_list.Length;i++){

				AssetBundleData data = AssetBundleDataManager.GetData(_index_list[i]);
				if(data == null){
					return false;
				}
				string name = data.file_name + AssetBundleLoader.EXTENSION_SAVE;
				int newVersion = instance.GetVersionId(data);
				int oldVersion = SaveDataManager.Data.GetBundleVersion(_index_list[i],data);
				if(!instance.IsExistFile(name)){
					DebugTool.Log ("BCdebug : Not Exist File : " + name) ;
                    // A missing file whose version is -1 is counted in DownloadNum but not queued,
                    // so the Index calculation treats it as already done.
                    if(newVersion != -1) {
                    download_index_queue.Enqueue(_index_list[i]);
                    }
                    instance.DownloadNum++;
                } else if(newVersion == -1) {
                    DebugTool.Log ("BCdebug : Delete File : " + name) ;
                }else if(newVersion!=oldVersion){

					DebugTool.Log ("BCdebug : Download File : " + name) ;
					download_index_queue.Enqueue(_index_list[i]);
					instance.DownloadNum++;
					
				}else{
					
					DebugTool.Log ("BCdebug : Keep File : " + name) ;
					
				}
			}
			return true;
		}
		return false;
	}

	public void StopDownload()
	{
		order_flag=false;
	}


	/// <summary>
	/// Returns true only when it actually starts a download, and false when both queues are empty,
	/// a download is already running, or the catalogue entry is missing.
	/// </summary>
	public bool RestartDownload()
	{
		order_flag = true;
		int total = GetDownloadTotal ();
		AssetBundleLoader instance = AssetBundleLoader.Instance;
		if (0 < download_name_queue.Count) {
			//名称指定のダウンロード
			if(process_flag==false){

				process_flag=true;
				
				string name=download_name_queue.Peek();
				string url = instance.GetURL() + name + AssetBundleLoader.EXTENSION_URL;
				string save_name=name + AssetBundleLoader.EXTENSION_SAVE;
			
				instance.DownloadFile(url,save_name,CallbackOneNameComplete);
				return true;
			}
		} else if (0 < download_index_queue.Count) {
			//インデックス指定のダウンロード
			if(process_flag==false){

				process_flag=true;
				
                    int index = download_index_queue.Peek();
				AssetBundleData data = AssetBundleDataManager.GetData(index);
				if(data == null){
					return false;
				}
				// The URL uses GetDownloadFileName while the saved file uses file_name, so the
				// remote and local names can differ.
				string url = instance.GetURL() + instance.GetDownloadFileName(data) + AssetBundleLoader.EXTENSION_URL;
				string save_name = data.file_name + AssetBundleLoader.EXTENSION_SAVE;
			
				instance.DownloadFile(url,save_name,CallbackOneIndexComplete);
				
				return true;
			}
		}
		return false;
	}

	
	/// <summary>
	/// Success means _result 1 with a null error. On failure the entry stays queued, downloading
	/// stops, and the callback receives the error.
	/// </summary>
	void CallbackOneNameComplete(int _result, string _error)
	{

		//１個のロードが終わったところ。
		//ロードのフラグを戻す
		process_flag=false;

		if(_result==1 && _error==null){
			//そうなるはずだが、念の為チェック
			//一つ履歴を削除し
			download_name_queue.Dequeue();
			
			//リストの残りをみて、残りがあれば次を更新
            AssetBundleLoader instance = AssetBundleLoader.Instance;
            // For example, with DownloadNum 4 and two entries still queued after this success,
            // Index becomes 2.
            instance.Index=instance.DownloadNum - download_name_queue.Count;
			if(0<download_name_queue.Count){
                // After StopDownload the chain pauses with the rest of the queue intact, and
                // RestartDownload resumes it.
                if(order_flag) {
                RestartDownload();
            }
            } else {
				//次がなければ、完了を伝える
				dcallback(_result, _error);
			}
		} else {
			order_flag = false;
			dcallback(_result, _error);
		}
    }

    void CallbackOneIndexComplete(int _result, string _error)
    {
        //１個のロードが終わったところ。
        //ロードのフラグを戻す
        process_flag = false;

        if (_result == 1 && _error == null) {
            //そうなるはずだが、念の為チェック
            //一つ履歴を削除し
            download_index_queue.Dequeue();

            //リストの残りをみて、残りがあれば次を更新
            AssetBundleLoader instance = AssetBundleLoader.Instance;
            // Same progress rule as for names: finished equals the total minus what remains
            // queued.
            instance.Index = instance.DownloadNum - download_index_queue.Count;
            if (0<download_index_queue.Count) {
                if (order_flag) {
                    RestartDownload();
                }
            } else {
                //次がなければ、完了を伝える
                dcallback(_result, _error);
            }
        } else {
            order_flag = false;
            dcallback(_result, _error);
        }
    }

	/// <summary>
	/// Takes a bare bundle name and adds the save extension before asking the loader.
	/// </summary>
	public bool IsExistFile(string _name)
	{
        DebugTool.Log ("BCdebug : Check File : " + _name) ;

        return AssetBundleLoader.Instance.IsExistFile(_name + AssetBundleLoader.EXTENSION_SAVE);
    }

	/// <summary>
	/// Returns false for an unknown index rather than checking any file.
	/// </summary>
	public bool IsExistFile(int _index)
	{
		AssetBundleData data = AssetBundleDataManager.GetData(_index);
		if(data == null){
			return false;
		}		
        return IsExistFile(data.file_name);
    }
	
	public void DeleteFile(string _name)
	{
        DebugTool.Log ("BCdebug : Delete File : " + _name) ;

        AssetBundleLoader.Instance.DeleteFile(_name + AssetBundleLoader.EXTENSION_SAVE);
	}

	/// <summary>
	/// Returns false for an unknown index; otherwise it deletes the saved file and returns true.
	/// </summary>
	public bool DeleteFile(int _index)
	{
		AssetBundleData data = AssetBundleDataManager.GetData(_index);
		if(data == null){
			return false;
		}		
		DeleteFile(data.file_name);
		return true;
	}

}
