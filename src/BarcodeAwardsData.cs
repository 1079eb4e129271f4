using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using DataBase;

/// <summary>
/// BarcodeAwards Data structures.
/// </summary>
[Serializable]
public class BarcodeAwardsData : DataBasis
{
	// Inspector에서 갱신중에 예기치않게 값이 변경 되지 않도록 상수로만 열어둔다.
	public readonly int    id;
	public readonly int    footballer_id;

	private BarcodeAwardsData(){}

	/// <summary>
	/// JsonFx Deserialize sequence
	/// Do not delete or modify!
	/// </summary>
	protected BarcodeAwardsData(SerializationInfo info, StreamingContext context)
	{
		// 시리얼라이즈후 호출되는 초기화 함수를 생성자에서 호출한다.
		SerializeHelper.Constructor(this, info, context);
	}
}
