using System;
using UnityEngine;

// url+保存
public class UrlWebViewDataManager : DataBase.ManagerBase<UrlWebViewDataManager, UrlWebViewData>
{
	/// <summary>
	/// Each row carries url_type, url, sta_url and a start_at/end_at window; the getters below pick
	/// the row that is active now.
	/// </summary>
	public UrlWebViewDataManager() : base("url_web_view", 1) { }

	///<summary>
	///タグの種類よってURLを戻り
	///</summary>
	///<param name = "type">Type</param>
	///<returns>URL</returns>
	static public string GetUrl (int type)
	{
		// Callers get an empty string, never null, when no row of this type is active at the
		// current time.
		var status_text = string.Empty;

		// Uses the device's local clock, so the window check follows the device time and time
		// zone.
		UrlWebViewData fb = GetUrlWebViewData (System.DateTime.Now, type);
		if (fb != null)
			status_text = fb.url;

		return status_text;
	}

	//=====================================for sta===============================================================

	///<summary>
	///タグの種類によってSTAURLを戻り
	///</summary>
	///<param name = "type">Type</param>
	///<returns>URL</returns>
	static public string GetStaUrl (int type)
	{
		var status_text = string.Empty;

		UrlWebViewData fb = GetUrlWebViewData (System.DateTime.Now, type);
		if (fb != null)
			status_text = fb.sta_url;

		return status_text;
	}

	///<summary>
	///タグの種類によってSTAFlagでURLを戻り
	///</summary>
	///<param name = "type">Type</param>
	///<param name = "sta">STAFlag</param>
	///<returns>URL</returns>
	static public string GetSwitchUrl (int type, bool sta)
	{
		var status_text = string.Empty;

		// true reads the sta_url column of the active row, false reads the url column; both use
		// the same type and window lookup.
		if(sta)
			status_text = GetStaUrl (type);
		else
			status_text = GetUrl (type);			

		return status_text;
	}

	///<summary>
	///ゲーム定数からURLの種類を取得
	///</summary>
	///<param name = "type">Type</param>
	///<returns>Type</returns>
	static public int GetType(string type)
	{
		// A missing constant gives 0, which is then looked up as url_type 0 rather than being
		// reported as an error.
		var status_int = 0;

		GameConstantData fb = GameConstantDataManager.GetConstantData (type);
		if (fb != null)
			status_int = fb.intValue;

		return status_int;
	}
	///<summary>
	///ログイン後
	///</summary>
	///<param name = "sta">STAFlag</param>
	///<returns>Url</returns>
	static public string GetLoginAfter(bool sta = false)
	{
		// The type number is read from the game constants on every call, so it tracks whatever
		// constant table is currently loaded.
		var status = GetType ("URL_WEBVIEW_TYPE_LOGIN_AFTER");
		var status_text = GetSwitchUrl (status, sta);

		return status_text;
	}

	///<summary>
	///ログインボーナス
	///</summary>
	///<param name = "sta">STAFlag</param>
	///<returns>Url</returns>
	static public string GetLoginBonus(bool sta = false)
	{
		var status = GetType ("URL_WEBVIEW_TYPE_LOGIN_BONUS");
		var status_text = GetSwitchUrl (status, sta);

		return status_text;
	}

	///<summary>
	///TOPニュース
	///</summary>
	///<param name = "sta">STAFlag</param>
	///<returns>Url</returns>
	static public string GetTopNews(bool sta = false)
	{
		var status = GetType ("URL_WEBVIEW_TYPE_TOP_NEWS");
		var status_text = GetSwitchUrl (status, sta);

		return status_text;
	}

	///<summary>
	///販売ページ
	///</summary>
	///<param name = "sta">STAFlag</param>
	///<returns>Url</returns>
	static public string GetTrade(bool sta)
	{
		var status = GetType ("URL_WEBVIEW_TYPE_TRADE");
		var status_text = GetSwitchUrl (status, sta);

		return status_text;
	}

	///<summary>
	///ログイン前
	///</summary>
	///<param name = "sta">STAFlag</param>
	///<returns>Url</returns>
	static public string GetLoginBefore(bool sta)
	{
		var status = GetType ("URL_WEBVIEW_TYPE_LOGIN_BEFORE");
		var status_text = GetSwitchUrl (status, sta);

		return status_text;
	}
	/// <summary>
	///【アンケートサポート】課金ピーク
	/// </summary>
	/// <param name="sta">STAフラグ</param>
	/// <returns>URL</returns>
	static public string GetSupport(bool sta)
	{
		var status = GetType ("URL_WEBVIEW_TYPE_SUPPORT");
		var status_text = GetSwitchUrl (status, sta);

		return status_text;
	}
	//=========================新規タイプ（週間アンケート）=====================================
	///<summary>
	///週間アンケート
	///</summary>
	///<param name = "sta">STAFlag</param>
	///<returns>Url</returns>
	static public string GetSurvey(bool sta)
	{
		var status = GetType ("URL_WEBVIEW_TYPE_SURVEY");
		var status_text = GetSwitchUrl (status, sta);

		return status_text;
	}

	///<summary>
	///【ランキング必勝法】TOP7以上
	///</summary>
	///<param name = "sta">STAFlag</param>
	///<returns>Url</returns>
	static public string GetStrategy(bool sta = false)
	{
		var status = GetType ("URL_WEBVIEW_TYPE_STRATEGY");
		var status_text = GetSwitchUrl (status, sta);

		return status_text;
	}

	///<summary>
	///メールマガジン
	///</summary>
	///<param name = "sta">STAFlag</param>
	///<returns>Url</returns>
	static public string GetMailMagajin(bool sta)
	{
		var status = GetType ("URL_WEBVIEW_TYPE_MAILMAGAJIN");
		var status_text = GetSwitchUrl (status, sta);

		return status_text;
	}
	
	///<summary>
	///レジェンド
	///</summary>
	///<param name = "sta">STAFlag</param>
	///<returns>Url</returns>
	static public string GetLegendHelp(bool sta = false)
	{
		var status = GetType ("URL_WEBVIEW_TYPE_LEGEND");
		var status_text = GetSwitchUrl (status, sta);

		return status_text;
	}
	
	/// <summary>
	/// 説明文項目毎にURL
	/// </summary>
	static public UrlWebViewData GetUrlWebViewData(System.DateTime _date, int Type)
	{
		// Rows are scanned in AllData order and the first active match wins, so overlapping
		// windows for one type resolve to the earlier row.
		foreach (UrlWebViewData data in AllData)
		{
			if(data.url_type == Type)
			{
				// DateTime.Parse throws FormatException on a start_at or end_at it cannot read,
				// which aborts the whole lookup.
				System.TimeSpan start = _date - System.DateTime.Parse (data.start_at);
				System.TimeSpan end = System.DateTime.Parse (data.end_at) - _date;
				// The window is half-open: a row is active when _date equals start_at, but no
				// longer when _date equals end_at.
				if (start.TotalSeconds >= 0 && end.TotalSeconds > 0)
					return data;
			}
		}
		// Null means no row of this type is active at _date.
		return null;
	}

}
