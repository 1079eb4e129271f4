using System;
using DataBase;

/// <summary>
/// Base of the schedule rows (cups, night cups, legends): the start_at/end_at columns, held as text
/// ("yyyy-MM-dd HH:mm:ss" as every date column), and the period checks and labels callers use.
/// </summary>
[Serializable]
public abstract class ScheduleDataBasis : DataBasis
{
	public readonly string start_at;
	public readonly string end_at;

	protected ScheduleDataBasis(){}

	public DateTime StartAt { get { return DateTime.Parse(start_at); } }
	public DateTime EndAt { get { return DateTime.Parse(end_at); } }

	/// <summary>
	/// True from start_at (inclusive) to end_at (exclusive).
	/// </summary>
	public bool isOpening(DateTime now)
	{
		return StartAt <= now && now < EndAt;
	}

	/// <summary>
	/// now - end_at: negative while the period has not ended, the time since its end afterwards.
	/// </summary>
	public TimeSpan GetTimeSpanFromEnd(DateTime now)
	{
		return now - EndAt;
	}

	/// <summary>
	/// The start as "yyyy/M/d H:mm" without the year part unless withYear, and without the time
	/// unless withTime.
	/// </summary>
	public string GetString_StartAt(bool withYear, bool withTime)
	{
		string format = (withYear ? "yyyy/" : string.Empty) + "M/d" + (withTime ? " H:mm" : string.Empty);
		return StartAt.ToString(format);
	}

	/// <summary>
	/// Short start and end labels, "M/d H:mm".
	/// </summary>
	public string GetString_StartAt2()
	{
		return StartAt.ToString("M/d H:mm");
	}

	public string GetString_EndAt2()
	{
		return EndAt.ToString("M/d H:mm");
	}

	/// <summary>
	/// The end time appended to a start label: "～H:mm".
	/// </summary>
	public string GetString_EndAt3()
	{
		return "～" + EndAt.ToString("H:mm");
	}
}
