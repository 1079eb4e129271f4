using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using DataBase;

/// <summary>
/// Area Data structures.
/// </summary>
[Serializable]
public class AreaData : DataBasis
{
	// Inspector에서 갱신중에 예기치않게 값이 변경 되지 않도록 상수로만 열어둔다.
	public readonly int  			id;
	/// <summary>
	/// Used by the area manager's MakeList to keep only the current region's areas.
	/// </summary>
	public readonly Region	region_id;
	public readonly int				block_id;
	public readonly string	name;

	/// <summary>
	/// Not serialized. It is filled in AfterSetup from block_id.
	/// </summary>
	[NonSerialized,JsonNonSerialized]
	public BlockData				blockData;

	private AreaData(){}

	/// <summary>
	/// JsonFx Deserialize sequence
	/// Do not delete or modify!
	/// </summary>
	protected AreaData(SerializationInfo info, StreamingContext context)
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
		// Looks up the block here, so the block data must be loaded before the areas finish setup.
		blockData = ManagerBase<BlockDataManager, BlockData>.Get(block_id);
	}
}
