using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// One row of the "legend_texts" table: a text key (id) and its text, for the legend mode.
/// </summary>
[Serializable]
public class LegendTextData : DataBasis
{
	public readonly string id;
	public readonly string text;

	private LegendTextData(){}

	protected LegendTextData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
