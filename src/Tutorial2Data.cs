using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// One row of the "tutorial2s" table: a step of the second tutorial.
/// </summary>
[Serializable]
public class Tutorial2Data : DataBasis
{
	public readonly int id;
	public readonly string name;

	private Tutorial2Data(){}

	protected Tutorial2Data(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
