using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Shared helpers: hashing, file locations and guarded save/load, reflection helpers for dumps and
/// JSON defaults, recursive scene-graph setters and searches, UI camera sizing, and the few device
/// calls (push notification, device token, forced quit).
/// </summary>
public static class Utility
{
	private static readonly string DEVICE_TOKEN_KEY = "DEVICE_TOKEN";
	private static readonly string[] UI_CAMERA_NAMES = new string[] { "GUI Camera Default", "GUI Camera" };

	#region hash

	public static byte[] CalcSha256(byte[] data)
	{
		using (SHA256 sha = SHA256.Create()) {
			return sha.ComputeHash(data);
		}
	}

	/// <summary>
	/// Lower-case hex, two digits a byte: {0x0a, 0xff} gives "0aff".
	/// </summary>
	public static string BytesToHexString(byte[] bytes)
	{
		var sb = new StringBuilder(bytes.Length * 2);
		foreach (byte b in bytes) {
			sb.Append(b.ToString("x2"));
		}
		return sb.ToString();
	}

	#endregion

	#region files

	/// <summary>
	/// Folder for downloaded and rebuildable files (master caches, res.cfg/res.data, bundles),
	/// ending with a separator so a file name can be appended.
	/// </summary>
	public static string GetCachePath()
	{
		return WithSeparator(Application.temporaryCachePath);
	}

	/// <summary>
	/// Folder for the user's own files (game.sav), ending with a separator.
	/// </summary>
	public static string GetDocumentPath()
	{
		return WithSeparator(Application.persistentDataPath);
	}

	private static string WithSeparator(string path)
	{
		if (!path.EndsWith("/") && !path.EndsWith("\\")) {
			path += "/";
		}
		return path;
	}

	/// <summary>
	/// Creates the folder when needed and lets write fill the file. With isSafe the data goes to a
	/// temporary file first and replaces the old file only when write returned true, so a failed or
	/// interrupted save keeps the previous file. Any exception counts as failure.
	/// </summary>
	public static bool EasySave(string dir, string fileName, bool isSafe, Func<Stream, bool> write)
	{
		string path = dir + fileName;
		string writePath = isSafe ? path + ".tmp" : path;
		try {
			if (!Directory.Exists(dir)) {
				Directory.CreateDirectory(dir);
			}
			bool result;
			using (FileStream stream = new FileStream(writePath, FileMode.Create, FileAccess.Write)) {
				result = write(stream);
			}
			if (isSafe) {
				if (result) {
					File.Copy(writePath, path, true);
				}
				File.Delete(writePath);
			}
			return result;
		} catch (Exception e) {
			DebugTool.LogWarning("Utility#EasySave fail path=" + path + " e=" + e);
			if (isSafe && File.Exists(writePath)) {
				File.Delete(writePath);
			}
			return false;
		}
	}

	/// <summary>
	/// Opens the file and lets read parse it; false when the file is missing, read returns false or
	/// throws. With isSafe a file that throws while being read is deleted, so the next save starts
	/// clean.
	/// </summary>
	public static bool EasyLoad(string dir, string fileName, bool isSafe, Func<Stream, bool> read)
	{
		string path = dir + fileName;
		if (!File.Exists(path)) {
			return false;
		}
		try {
			using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read)) {
				return read(stream);
			}
		} catch (Exception e) {
			DebugTool.LogWarning("Utility#EasyLoad fail path=" + path + " e=" + e);
			if (isSafe) {
				try { File.Delete(path); } catch (Exception) { }
			}
			return false;
		}
	}

	/// <summary>
	/// Drops a leading UTF-8 byte order mark (U+FEFF) from text; null stays null.
	/// </summary>
	public static string EraseUtfBom(string text)
	{
		if (!string.IsNullOrEmpty(text) && text[0] == '\uFEFF') {
			return text.Substring(1);
		}
		return text;
	}

	#endregion

	#region reflection

	/// <summary>
	/// "TypeName{field=value, ...}" over all instance fields; lists and arrays print their items.
	/// </summary>
	public static string ToDefaultString(object obj)
	{
		if (obj == null) {
			return "null";
		}
		Type type = obj.GetType();
		var sb = new StringBuilder(type.Name);
		sb.Append("{");
		bool first = true;
		foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
			if (!first) {
				sb.Append(", ");
			}
			first = false;
			sb.Append(field.Name).Append("=").Append(ValueToString(field.GetValue(obj)));
		}
		sb.Append("}");
		return sb.ToString();
	}

	private static string ValueToString(object value)
	{
		if (value == null) {
			return "null";
		}
		if (value is string) {
			return "\"" + value + "\"";
		}
		IEnumerable list = value as IEnumerable;
		if (list != null && !(value is IDictionary)) {
			var sb = new StringBuilder("[");
			bool first = true;
			foreach (object item in list) {
				if (!first) {
					sb.Append(", ");
				}
				first = false;
				sb.Append(item == null ? "null" : item.ToString());
			}
			return sb.Append("]").ToString();
		}
		return value.ToString();
	}

	public static bool IsNullable(Type type)
	{
		return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
	}

	/// <summary>
	/// default(T) for a runtime type: zero for value types, null for references and Nullable.
	/// </summary>
	public static object GetDefaultValue(Type type)
	{
		if (type.IsValueType && !IsNullable(type)) {
			return Activator.CreateInstance(type);
		}
		return null;
	}

	#endregion

	#region scene graph

	public static void SetLayerRecursively(GameObject obj, int layer)
	{
		if (obj == null) {
			return;
		}
		obj.layer = layer;
		foreach (Transform child in obj.transform) {
			SetLayerRecursively(child.gameObject, layer);
		}
	}

	/// <summary>
	/// Activates obj with all its children and gives them the layer of layerSource.
	/// </summary>
	public static void SetActiveAndLayerRecursively(GameObject obj, GameObject layerSource)
	{
		if (obj == null) {
			return;
		}
		obj.SetActiveRecursively(true);
		SetLayerRecursively(obj, layerSource.layer);
	}

	/// <summary>
	/// Shows or hides every renderer under obj; colliders and active state are left alone.
	/// </summary>
	public static void SetVisibleRecursively(GameObject obj, bool visible)
	{
		if (obj == null) {
			return;
		}
		foreach (Renderer r in obj.GetComponentsInChildren<Renderer>(true)) {
			r.enabled = visible;
		}
	}

	/// <summary>
	/// Shows or hides every renderer under obj and switches its colliders with them, so hidden
	/// parts cannot be touched either.
	/// </summary>
	public static void SetRendererAndColliderRecursively(GameObject obj, bool enable)
	{
		if (obj == null) {
			return;
		}
		SetVisibleRecursively(obj, enable);
		foreach (Collider c in obj.GetComponentsInChildren<Collider>(true)) {
			c.enabled = enable;
		}
	}

	/// <summary>
	/// First descendant of root (depth first, root excluded) named name that carries a T.
	/// </summary>
	public static T SearchComponentInChildren<T>(GameObject root, string name) where T : Component
	{
		if (root == null) {
			return null;
		}
		foreach (Transform child in root.transform) {
			if (child.name == name) {
				T component = child.GetComponent<T>();
				if (component != null) {
					return component;
				}
			}
			T found = SearchComponentInChildren<T>(child.gameObject, name);
			if (found != null) {
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// Descendant of root named name, searched level by level down to depth levels (1 = direct
	/// children only; 0 or less = no limit).
	/// </summary>
	public static GameObject SearchGameObjectInChildren(GameObject root, string name, int depth)
	{
		if (root == null) {
			return null;
		}
		foreach (Transform child in root.transform) {
			if (child.name == name) {
				return child.gameObject;
			}
		}
		if (depth == 1) {
			return null;
		}
		foreach (Transform child in root.transform) {
			GameObject found = SearchGameObjectInChildren(child.gameObject, name, depth - 1);
			if (found != null) {
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// Puts child under parent, keeping its world position.
	/// </summary>
	public static void SetParent(GameObject parent, GameObject child)
	{
		child.transform.parent = (parent != null) ? parent.transform : null;
	}

	#endregion

	#region ui camera

	/// <summary>
	/// The camera that draws the 2D interface: the scene's "GUI Camera Default" or "GUI Camera",
	/// otherwise the main camera.
	/// </summary>
	public static Camera GetUiCamera()
	{
		foreach (string name in UI_CAMERA_NAMES) {
			GameObject obj = GameObject.Find(name);
			if (obj != null) {
				Camera cam = obj.GetComponent<Camera>();
				if (cam != null) {
					return cam;
				}
			}
		}
		return Camera.main;
	}

	/// <summary>
	/// Returns the UI camera and the visible area in UI units: an orthographic height of
	/// 2 * orthographicSize and the width from the screen aspect (pixels for a perspective camera).
	/// Null, with zero sizes, when there is no camera.
	/// </summary>
	public static Camera CalcUiCameraScreenSize(out float width, out float height)
	{
		Camera cam = GetUiCamera();
		width = 0f;
		height = 0f;
		if (cam == null) {
			return null;
		}
		float aspect = (Screen.height > 0) ? (float)Screen.width / Screen.height : 1.5f;
		if (cam.orthographic) {
			height = cam.orthographicSize * 2f;
			width = height * aspect;
		} else {
			width = Screen.width;
			height = Screen.height;
		}
		return cam;
	}

	/// <summary>
	/// Smallest power of two that holds size (1 for anything below 2): 100 gives 128, 128 gives 128.
	/// </summary>
	public static int CalcTextureSize(int size)
	{
		int result = 1;
		while (result < size) {
			result <<= 1;
		}
		return result;
	}

	#endregion

	#region game

	/// <summary>
	/// "min～max" for a range, or the single value when both ends are equal.
	/// </summary>
	public static string MakeValueRangeLabel(int min, int max)
	{
		if (min == max) {
			return min.ToString();
		}
		return min + "～" + max;
	}

	/// <summary>
	/// True when the PC footballer is one of the barcode award footballers.
	/// </summary>
	public static bool IsBarcodeAwards(int footballerId)
	{
		foreach (BarcodeAwardsData data in BarcodeAwardsDataManager.AllData) {
			if (data.footballer_id == footballerId) {
				return true;
			}
		}
		return false;
	}

	#endregion

	#region device

	/// <summary>
	/// The push token to register: the one the platform handed over, otherwise a token made once
	/// for this install and kept in PlayerPrefs.
	/// </summary>
	public static string GetDeviceToken()
	{
		if (!string.IsNullOrEmpty(Zalrarel.ZalrarelCore.deviceToken)) {
			return Zalrarel.ZalrarelCore.deviceToken;
		}
		string token = PlayerPrefs.GetString(DEVICE_TOKEN_KEY, string.Empty);
		if (string.IsNullOrEmpty(token)) {
			token = Guid.NewGuid().ToString("N");
			PlayerPrefs.SetString(DEVICE_TOKEN_KEY, token);
			PlayerPrefs.Save();
		}
		return token;
	}

	/// <summary>
	/// Push notifications are registered by the platform side; here the start is only logged.
	/// </summary>
	public static void StartPushNotification()
	{
		DebugTool.Log("Utility#StartPushNotification");
	}

	/// <summary>
	/// Clears the application's notification badge; Android has none to clear.
	/// </summary>
	public static void ResetPushBadge()
	{
		DebugTool.Log("Utility#ResetPushBadge");
	}

	/// <summary>
	/// Logs the error under tag and ends the application.
	/// </summary>
	public static void ApplicationForceQuitWithError(string tag, Exception e)
	{
		Debug.LogError("ApplicationForceQuitWithError [" + tag + "] " + e);
		Application.Quit();
	}

	#endregion
}
