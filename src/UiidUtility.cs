using System;
using UnityEngine;

/// <summary>
/// The device UIID: made once (a new GUID, 32 hex digits) and kept in PlayerPrefs until Reset.
/// </summary>
public static class UiidUtility
{
	private const string PREFS_KEY = "UIID";

	/// <summary>
	/// The current UIID; makes and stores one when there is none.
	/// </summary>
	public static string Get()
	{
		string uiid = PlayerPrefs.GetString(PREFS_KEY, string.Empty);
		if (string.IsNullOrEmpty(uiid)) {
			uiid = Guid.NewGuid().ToString("N");
			PlayerPrefs.SetString(PREFS_KEY, uiid);
			PlayerPrefs.Save();
		}
		return uiid;
	}

	/// <summary>
	/// This device's own UIID (the one stored here, whatever id an SDK login later puts into
	/// NetworkManager.Uiid).
	/// </summary>
	public static string GetMyUIID()
	{
		return Get();
	}

	/// <summary>
	/// Forgets the UIID; the next Get makes a new one.
	/// </summary>
	public static void Reset()
	{
		PlayerPrefs.DeleteKey(PREFS_KEY);
		PlayerPrefs.Save();
	}
}
