using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Network;

/// <summary>
/// Downloads asset bundles from the game server into the cache folder (Utility.GetCachePath)
/// and loads them from there. One instance, made on first use and kept across scenes.
/// Bundles are fetched from GetURL() + download file name + EXTENSION_URL and saved as
/// file_name + EXTENSION_SAVE.
/// </summary>
public class AssetBundleLoader : MonoBehaviour
{
	/// <summary>
	/// _result 1 with _error null is success; 0 is failure (statusCode tells why).
	/// </summary>
	public delegate void DownloadCallback(int _result, string _error);
	public delegate void SetupCallback(int _result, string _error);

	public const string EXTENSION_SAVE = ".unity3d";
	public const string EXTENSION_URL = ".unity3d";

	/// <summary>
	/// statusCode when the server could not be reached (no HTTP status).
	/// </summary>
	public const int STATUS_CONNECT_ERROR = 21000;

	/// <summary>
	/// Progress of the running batch, 0 to 1.
	/// </summary>
	public class DownloadMeter
	{
		public float progress;
	}

	private static string s_url = Zalrarel.ZalrarelCore.SERVER_URL;
	private static AssetBundleLoader instance = null;
	// Bundles loaded from the cache and not yet unloaded, by name.
	private static Dictionary<string, AssetBundle> loadedBundles = new Dictionary<string, AssetBundle>();

	// Files in the batch and files finished; the progress gauges read them.
	public int DownloadNum = 0;
	public int Index = 0;
	public DownloadMeter meter = new DownloadMeter();
	// HTTP status of the last download (200 when it went well).
	public int statusCode = 0;

	private Coroutine downloadRoutine = null;
	private Coroutine checkRoutine = null;

	public static AssetBundleLoader Instance
	{
		get {
			if (instance == null) {
				GameObject container = new GameObject("AssetBundleLoader");
				instance = container.AddComponent<AssetBundleLoader>();
				DontDestroyOnLoad(container);
			}
			return instance;
		}
	}

	public void OnDestroy()
	{
		if (instance == this) {
			instance = null;
		}
	}

	/// <summary>
	/// The game server the bundles come from (NetworkDefine.Setup passes SERVER_URL).
	/// </summary>
	public static void SetUrl(string _url)
	{
		s_url = _url;
	}

	public string GetURL()
	{
		string url = s_url;
		if (!url.EndsWith("/")) {
			url += "/";
		}
		return url + "assetbundles/";
	}

	/// <summary>
	/// The version of the bundle for the server in use; -1 means the bundle is withdrawn.
	/// </summary>
	public int GetVersionId(AssetBundleData _data)
	{
		if (NetworkDefine.IS_STAGE_SERVER) {
			return _data.sta_version;
		}
		if (NetworkDefine.IS_TEST_SERVER) {
			return _data.dev_version;
		}
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			return _data.apple_version;
		}
		return _data.manage_version;
	}

	/// <summary>
	/// The server-side file name of the bundle for the server in use (file_name when none is set).
	/// </summary>
	public string GetDownloadFileName(AssetBundleData _data)
	{
		string name;
		if (NetworkDefine.IS_STAGE_SERVER) {
			name = _data.sta_download_file;
		} else if (NetworkDefine.IS_TEST_SERVER) {
			name = _data.dev_download_file;
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			name = _data.apple_download_file;
		} else {
			name = _data.manage_download_file;
		}
		return string.IsNullOrEmpty(name) ? _data.file_name : name;
	}

	public bool IsExistFile(string _saveName)
	{
		return File.Exists(Utility.GetCachePath() + _saveName);
	}

	public void DeleteFile(string _saveName)
	{
		string path = Utility.GetCachePath() + _saveName;
		if (File.Exists(path)) {
			File.Delete(path);
		}
	}

	/// <summary>
	/// Downloads one file into the cache and reports through _callback. One download at a time:
	/// a new call stops the one running (CheckAssetBundles runs its own).
	/// </summary>
	public void DownloadFile(string _url, string _saveName, DownloadCallback _callback)
	{
		StopDownload();
		downloadRoutine = StartCoroutine(Download(_url, _saveName, (_result, _error) => {
			downloadRoutine = null;
			_callback(_result, _error);
		}));
	}

	private IEnumerator Download(string _url, string _saveName, DownloadCallback _callback)
	{
		DebugTool.Log("AssetBundleLoader download " + _url);
		WWW www = new WWW(_url);
		// A download takes at least a frame, so callbacks never run inside DownloadFile.
		do {
			yield return null;
			SetMeter(www.progress);
		} while (!www.isDone);
		string error = www.error;
		byte[] bytes = string.IsNullOrEmpty(error) ? www.bytes : null;
		www.Dispose();
		if (!string.IsNullOrEmpty(error)) {
			statusCode = ParseStatusCode(error);
			DebugTool.LogError("AssetBundleLoader download error " + _url + " : " + error);
			_callback(0, error);
			yield break;
		}
		string path = Utility.GetCachePath();
		if (!Directory.Exists(path)) {
			Directory.CreateDirectory(path);
		}
		File.WriteAllBytes(path + _saveName, bytes);
		statusCode = 200;
		SetMeter(1f);
		_callback(1, null);
	}

	/// <summary>
	/// Compares every bundle of the master with the cache and the saved versions, downloads the
	/// missing or changed ones one after another, then calls _callback (1 done, 0 failed).
	/// </summary>
	public void CheckAssetBundles(SetupCallback _callback)
	{
		if (checkRoutine != null) {
			StopCoroutine(checkRoutine);
		}
		checkRoutine = StartCoroutine(Check(_callback));
	}

	private IEnumerator Check(SetupCallback _callback)
	{
		List<int> indexes = new List<int>();
		int index = 0;
		foreach (AssetBundleData data in AssetBundleDataManager.AllData) {
			int newVersion = GetVersionId(data);
			bool exist = IsExistFile(data.file_name + EXTENSION_SAVE);
			if (newVersion == -1) {
				if (exist) {
					DeleteFile(data.file_name + EXTENSION_SAVE);
				}
			} else if (!exist || newVersion != SaveDataManager.Data.GetBundleVersion(index, data)) {
				indexes.Add(index);
			}
			index++;
		}
		DownloadNum = indexes.Count;
		Index = 0;
		meter.progress = 0f;

		foreach (int i in indexes) {
			AssetBundleData data = AssetBundleDataManager.GetData(i);
			int result = 0;
			string error = null;
			yield return Download(GetURL() + GetDownloadFileName(data) + EXTENSION_URL, data.file_name + EXTENSION_SAVE,
				(_result, _error) => { result = _result; error = _error; });
			if (result != 1) {
				checkRoutine = null;
				_callback(0, error);
				yield break;
			}
			SaveDataManager.Data.UpdateBundleVersion(i, GetVersionId(data), data);
			SaveDataManager.Save();
			Index++;
		}
		meter.progress = 1f;
		checkRoutine = null;
		_callback(1, null);
	}

	/// <summary>
	/// Stops the running download and check; their callbacks are not called.
	/// </summary>
	public void Abort()
	{
		if (checkRoutine != null) {
			StopCoroutine(checkRoutine);
			checkRoutine = null;
		}
		StopDownload();
	}

	private void StopDownload()
	{
		if (downloadRoutine != null) {
			StopCoroutine(downloadRoutine);
			downloadRoutine = null;
		}
	}

	// Whole-batch progress: finished files plus the part of the running one.
	private void SetMeter(float _fileProgress)
	{
		meter.progress = DownloadNum > 0 ? Mathf.Clamp01((Index + _fileProgress) / DownloadNum) : _fileProgress;
	}

	// WWW errors start with the HTTP status ("404 Not Found"); no number means no connection.
	private static int ParseStatusCode(string _error)
	{
		string[] parts = _error.Split(' ');
		int code;
		if (parts.Length > 0 && int.TryParse(parts[0], out code)) {
			return code;
		}
		return STATUS_CONNECT_ERROR;
	}

	/// <summary>
	/// Opens a cached bundle (null when it is not in the cache). A bundle already open is
	/// returned again.
	/// </summary>
	public AssetBundle LoadAssetBundleFromLocal(string _name)
	{
		AssetBundle bundle;
		if (loadedBundles.TryGetValue(_name, out bundle) && bundle != null) {
			return bundle;
		}
		string path = Utility.GetCachePath() + _name + EXTENSION_SAVE;
		if (!File.Exists(path)) {
			DebugTool.LogError("AssetBundleLoader no bundle " + path);
			return null;
		}
		AssetBundleDownloader.abname = _name;
		bundle = AssetBundle.CreateFromMemoryImmediate(File.ReadAllBytes(path));
		if (bundle != null) {
			loadedBundles[_name] = bundle;
		}
		return bundle;
	}

	/// <summary>
	/// Unloads the bundles opened with LoadAssetBundleFromLocal; objects already loaded from
	/// them stay.
	/// </summary>
	public static void UnLoadCurrentAssetBundle()
	{
		foreach (AssetBundle bundle in loadedBundles.Values) {
			if (bundle != null) {
				bundle.Unload(false);
			}
		}
		loadedBundles.Clear();
	}
}
