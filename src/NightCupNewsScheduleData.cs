using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// One row of the "night_cup_news_schedules" table: the web page with the night cup schedule for a
/// period.
/// </summary>
[Serializable]
public class NightCupNewsScheduleData : DataBasis
{
	public readonly int id;
	public readonly string url;
	public readonly string sta_url;
	public readonly string start_at;
	public readonly string end_at;

	private NightCupNewsScheduleData(){}

	protected NightCupNewsScheduleData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
