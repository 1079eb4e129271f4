using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using DataBase;

/// <summary>
/// CampaignSchedules Data structures.
/// </summary>
[Serializable]
public class CampaginSchedulesData : DataBasis
{
	public readonly int		id;
	/// <summary>
	/// campaign_type is compared with type ids read from game constants.
	/// </summary>
	public readonly int		campaign_type;
	public readonly int		target_id;
	public readonly string	text;
	/// <summary>
	/// Start and end times are text, and the seconds are dropped for display.
	/// </summary>
	public readonly string	start_at;
	public readonly string	end_at;

	private CampaginSchedulesData(){}

	/// <summary>
	/// JsonFx Deserialize sequence
	/// Do not delete or modify!
	/// </summary>
	protected CampaginSchedulesData(SerializationInfo info, StreamingContext context)
	{
		// 시리얼라이즈후 호출되는 초기화 함수를 생성자에서 호출한다.
		SerializeHelper.Constructor(this, info, context);
	}
}
