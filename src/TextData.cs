using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// One row of the "texts" table: a text key (id) and the text shown for it.
/// </summary>
[Serializable]
public class TextData : DataBasis
{
	public readonly string id;
	public readonly string text;

	private TextData(){}

	protected TextData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
