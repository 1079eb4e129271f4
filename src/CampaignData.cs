using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using DataBase;

/// <summary>
/// Campaign Data structures.
/// </summary>
[Serializable]
public class CampaignData : DataBasis
{
	// Inspector에서 갱신중에 예기치않게 값이 변경 되지 않도록 상수로만 열어둔다.
	public readonly string   id;
	public readonly string   name;
	public readonly int      type_id;
	public readonly string   description;
	/// <summary>
	/// The start and end are text that DateTime.Parse reads when each check runs.
	/// </summary>
	public readonly string   start_at;
	public readonly string   end_at;
	public readonly string   serial;
	public readonly int			is_multiple_serial;
	public readonly int      footballer_id;
	public readonly int      item_id;
	public readonly int      cnt;

	private CampaignData(){}

	/// <summary>
	/// JsonFx Deserialize sequence
	/// Do not delete or modify!
	/// </summary>
	protected CampaignData(SerializationInfo info, StreamingContext context)
	{
		// 시리얼라이즈후 호출되는 초기화 함수를 생성자에서 호출한다.
		SerializeHelper.Constructor(this, info, context);
	}

	/// <summary>
	/// Deserialize가 완료되면 실행되는 함수.
	/// 사용하기 전에 초기화가 필요한 데이터는 여기에 추가하자.
	/// </summary>
	public override void	AfterSetup()
	{
		base.AfterSetup();
	}
}
