using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using DataBase;

/// <summary>
/// Block Data structures.
/// </summary>
[Serializable]
public class BlockData : DataBasis
{
	// Inspector에서 갱신중에 예기치않게 값이 변경 되지 않도록 상수로만 열어둔다.
	public readonly int 			id;
	/// <summary>
	/// Compared with the current region by the block manager's MakeList.
	/// </summary>
	public readonly Region	region_id;
	public readonly string	name;

	private BlockData(){}

	/// <summary>
	/// JsonFx Deserialize sequence
	/// Do not delete or modify!
	/// </summary>
	protected BlockData(SerializationInfo info, StreamingContext context)
	{
		// 시리얼라이즈후 호출되는 초기화 함수를 생성자에서 호출한다.
		SerializeHelper.Constructor(this, info, context);
	}
}
