using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// One row of the "cup_news" table: the cup news shown during a period (time, text) and its web
/// page (url, sta_url for the staging server).
/// </summary>
[Serializable]
public class CupNewsData : DataBasis
{
	public readonly int id;
	public readonly string time;
	public readonly string text;
	public readonly string url;
	public readonly string sta_url;
	public readonly string start_at;
	public readonly string end_at;

	private CupNewsData(){}

	protected CupNewsData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
