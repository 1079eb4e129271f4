using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// One row of the "rarities" table: a footballer rarity, the stat range a barcode footballer of this
/// rarity is rolled in, and its weight (barcode_rate) in the barcode draw.
/// </summary>
[Serializable]
public class RarityData : DataBasis
{
	public readonly int id;
	public readonly string name;
	public readonly int parameter_min_value;
	public readonly int parameter_max_value;
	public readonly int barcode_rate;

	private RarityData(){}

	protected RarityData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
