using System;
using System.Runtime.Serialization;
using DataBase;
using System.Globalization;

/// <summary>
/// One row of the "match_constants" table: a tuning value of the match engine under its name.
/// </summary>
[Serializable]
public class MatchConstantData : DataBasis
{
	public readonly string name;
	public readonly string value;
	public readonly string description;

	private MatchConstantData(){}

	protected MatchConstantData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	/// <summary>
	/// The parsed values are kept masked like the match state in TheGame: each is stored XOR a
	/// random mask drawn at setup, so the plain number never sits in memory.
	/// </summary>
	[NonSerialized] private int maskedInt;
	[NonSerialized] private int maskedFloat;
	[NonSerialized] private int mask;

	public int intValue { get { return maskedInt ^ mask; } }
	public float floatValue { get { return BitConverter.ToSingle(BitConverter.GetBytes(maskedFloat ^ mask), 0); } }

	/// <summary>
	/// Parses value like GameConstantData: a value that is not a number leaves that form at 0.
	/// </summary>
	public override void AfterSetup()
	{
		int i = 0;
		float f = 0f;
		int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i);
		float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f);
		mask = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
		maskedInt = i ^ mask;
		maskedFloat = BitConverter.ToInt32(BitConverter.GetBytes(f), 0) ^ mask;
	}
}
