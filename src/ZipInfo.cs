/*
 * Tracks a packed resource bundle, and SetPath must run first to fill the StreamingAssets sources
 * and the cache targets. CheckZipFile reads res.cfg through GetZipFileInfo, decides whether the
 * config or the data file must be copied into the cache, and opens a WWW for it. ICopyZipFile
 * waits on that WWW, writes the bytes and calls CheckZipFile again, so the config is copied before
 * the data. GetVer, GetSize and IsFileExist look up per-file entries parsed from the config.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
public  static class ZipInfo
{
	public static string resdataPath;
	public static string resCfgPath;
	public static string outPath;
	public static string targetPath;
	public static string CfgtargetPath;

	/// <summary>
	/// Keyed by file name without its directory; stays null until a cached config has been read.
	/// </summary>
	static private  Dictionary<string, ZipFileInfo> ZipFileInfoDic = null;
	public static bool bCompleted = false;
	public static WWW www;
	public static bool bNeedDownloadResData = false;
	public static bool bNeedDownloadResCfg = false;
	public static bool bDownloading = false;

	/// <summary>
	/// -1 until res.cfg supplies the sizes; ZipedFileSize is compared with the length of the cached
	/// res.data.
	/// </summary>
	public static long  ZipedFileSize = -1;
	public static long  UnzipedFileSize = -1;

	/// <summary>
	/// Application内存储空间类型
	/// </summary>
	public static string SpaceType = string.Empty;
	/// <summary>
	/// Application内存储空间剩余容量
	/// </summary>
	public static long SpaceLeft = -1;

	public static void CheckZipFile ()
	{
		// The config is re-read when nothing is loaded or fewer than 11 entries are present.
		if (null == ZipFileInfoDic) {
			GetZipFileInfo ();
		} else if (ZipFileInfoDic.Count < 11) {
			GetZipFileInfo ();
		}

		if (File.Exists (CfgtargetPath)) {
			if (null == ZipFileInfoDic) {
				bNeedDownloadResCfg = true;
				Debug.LogError ("w4e GetZipFileInfo Error");
			} else if (ZipFileInfoDic.Count < 10) {
				bNeedDownloadResCfg = true;
				Debug.LogError ("w4e GetZipFileInfo Error");
			} else {
				bNeedDownloadResCfg = false;
				if (System.IO.File.Exists (targetPath)) {
					FileStream file = System.IO.File.OpenRead (targetPath);  
					// A cached res.data whose length differs from ZipedFileSize is deleted and
					// queued for copying; a matching length means no copy.
					if (file.Length != ZipedFileSize) {
						bNeedDownloadResData = true;
					} else {
						bNeedDownloadResData = false; 
					}
					file.Close ();
					file = null;
					if (bNeedDownloadResData) {
						System.IO.File.Delete (targetPath);
					}
				} else {
					bNeedDownloadResData = true;
				}
				
			}
		} else {
			bNeedDownloadResCfg = true;
		}

		// Any earlier WWW is disposed first; www stays null when nothing needs copying.
		if (www != null) {
			www.Dispose ();
			www = null;
		}

		if (bNeedDownloadResCfg) {
			
			// The config takes priority; the data is copied only on the next CheckZipFile, after
			// the config is in place.
			www = new WWW (resCfgPath); 
		} else if (bNeedDownloadResData) {
			
			www = new WWW (resdataPath);
		}
	}

	public static void GetZipFileInfo ()
	{	
		if (!File.Exists (CfgtargetPath)) {
			Debug.LogError ("w4e GetZipFileInfo return" + CfgtargetPath);
			bNeedDownloadResCfg = true;
			return;
		}

		// Earlier entries are dropped so that reading the config again does not add duplicate
		// keys.
		if (ZipFileInfoDic != null) {
			ZipFileInfoDic.Clear ();
			ZipFileInfoDic = null;
			ZipFileInfoDic = new Dictionary<string, ZipFileInfo> ();
		} else {
			ZipFileInfoDic = new Dictionary<string, ZipFileInfo> ();
		}

		string[] lines = System.IO.File.ReadAllLines (CfgtargetPath);
		foreach (string line in lines) {
			Debug.LogError ("w4e line= " + line);
			// Contains is case-sensitive, so "UnzipedSize" (lowercase z) does not match this test
			// and reaches the next branch. Size lines use "key:value".
			if (line.Contains ("ZipedSize")) {
				string[] strs = line.Split (':');
				ZipedFileSize = long.Parse (strs [1]);
			} else if (line.Contains ("UnzipedSize")) {
				string[] strs = line.Split (':');
				UnzipedFileSize = long.Parse (strs [1]);
			} else {
                
				// Other lines need at least three ';' fields, for example "a/b.png;1024;3" adds
				// key "b.png" with size 1024 and version 3; a repeated file name makes Add throw.
				string[] strs = line.Split (';');
				ZipFileInfo zInfo = new ZipFileInfo ();
				zInfo.FileName = System.IO.Path.GetFileName (strs [0]);
				zInfo.FileSize = int.Parse (strs [1]);
				zInfo.FileVer = int.Parse (strs [2]);
				ZipFileInfoDic.Add (zInfo.FileName, zInfo);
				Debug.Log ("zInfo.FileName=" + zInfo.FileName + "  zInfo=" + zInfo.ToString ());
			}

		}
	}

	public static bool IsFileExist (string Name)
	{
		// These lookups require GetZipFileInfo to have built the dictionary first.
		if (ZipFileInfoDic.ContainsKey (Name)) {
			return true;
		}
		return false;
	}

	public static int GetVer (string Name)
	{
		if (!ZipFileInfoDic.ContainsKey (Name)) {
			Debug.LogError ("w4e Check ZipFile Ver Error FileName:" + Name);
			return -1;
		}
		return ZipFileInfoDic [Name].FileVer;
	}

	public static long GetSize (string Name)
	{
		if (!ZipFileInfoDic.ContainsKey (Name)) {
			Debug.LogError ("w4e Check ZipFile Size Error FileName:" + Name);
			return -1;
		}
		return ZipFileInfoDic [Name].FileSize;
	}

	public static IEnumerator ICopyZipFile (string SavePath)
	{
		Debug.Log ("ICopyZipFile=" + SavePath);
		bDownloading = true;
		// SpaceLeft of -1 means GetFreeSpace never ran; bDownloading stays true on this path and
		// the error paths, and only a finished write clears it.
		if (SpaceLeft == -1) {
			Debug.LogError ("w4e Check Space Left Error");
			yield break;
		}

		yield return www;

		if (www == null) {
			Debug.LogError ("w4e www error: www is null");    
		} else if (www.error != null) {
			Debug.LogError ("w4e www error:" + www.error.ToString ());
		} else {
			if (!Directory.Exists (Utility.GetCachePath ())) {
				Directory.CreateDirectory (Utility.GetCachePath ());
			}
			// The whole download's byte count is checked against SpaceLeft; if space is short a
			// dialog is shown and nothing is written.
			if (!CheckSpaceLeft (www.bytes.Length)) {
                
				yield break;
			}
			File.WriteAllBytes (SavePath, www.bytes);
			www.Dispose ();
			www = null;
			CheckZipFile ();
			bDownloading = false;
		}
		yield break;
	}

	/// <summary>
	/// 获取Application内存储空间参数
	/// </summary>
	public static void GetFreeSpace ()
	{
		SpaceType = string.Empty;
		// SpaceLeft is reset to 0 and SpaceType emptied before the Java helper class is called.
		SpaceLeft = 0;
		Debug.Log ("Get Free Space");
	
		string SDK_JAVA_CLASS = "w4e.free.space.check.CheckFreeSpace";
		using (AndroidJavaClass sdk = new AndroidJavaClass (SDK_JAVA_CLASS)) {
			sdk.CallStatic ("GetFreeSpace");
		}
	}


	/// <summary>
	/// 检查Application内存储容量
	/// </summary>
	public static bool CheckSpaceLeft (long size)
	{  
		// A negative SpaceLeft counts as unknown and lets the write go ahead.
		if (SpaceLeft < 0) {
			return true;
		}
		if (SpaceLeft < size) {
			// Reports both sizes together in MB using integer division, for example 30 MB zipped
			// plus 70 MB unzipped gives 100.
			long NeedSize = (UnzipedFileSize + ZipedFileSize) / 1024 / 1024;
            
			Debug.LogError ("Now size = " + SpaceLeft + "  Need size = " + NeedSize);
			DialogManager.Instance.CallAppliDialog ("存储空间不足，应用共需要" + NeedSize + "MB空间。请清理出足够的空间后重新进入游戏。关闭对话框后将退出游戏。", SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, (dialog, result) => {
                GameStateManager.ExitGame(false);
            });
            
            return false;
		}
		return true;
        
	}

	public static void SetPath ()
	{
		resdataPath = Application.streamingAssetsPath + "/res.data";
		resCfgPath = Application.streamingAssetsPath + "/res.cfg";

		outPath = Utility.GetCachePath ();
		// The cache path from Utility.GetCachePath is joined to the file name directly, with no
		// separator added.
		targetPath = Utility.GetCachePath () + "res.data";
		CfgtargetPath = Utility.GetCachePath () + "res.cfg";
	}	

	public struct ZipFileInfo
	{
		public string 	FileName;
		public long 	FileSize;
		public int		FileVer;
	}
}
