using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// One row of the "formations" table: the name of formation id (1-based).
/// </summary>
[Serializable]
public class FormationData : DataBasis
{
	public readonly int id;
	public readonly string name;

	private FormationData(){}

	protected FormationData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
