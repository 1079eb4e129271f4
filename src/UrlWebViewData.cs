using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// One row of the "url_web_view" table: the web page (url, sta_url for the staging server) of a page
/// type (url_type, numbered by the URL_WEBVIEW_TYPE_* game constants) for a period.
/// </summary>
[Serializable]
public class UrlWebViewData : DataBasis
{
	public readonly int id;
	public readonly int url_type;
	public readonly string url;
	public readonly string sta_url;
	public readonly string start_at;
	public readonly string end_at;

	private UrlWebViewData(){}

	protected UrlWebViewData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
