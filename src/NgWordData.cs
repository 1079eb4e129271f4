using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// One row of the "ng_words" table: a word names may not contain.
/// </summary>
[Serializable]
public class NgWordData : DataBasis
{
	public readonly int id;
	public readonly string word;

	private NgWordData(){}

	protected NgWordData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
