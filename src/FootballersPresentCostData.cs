using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// One row of the "footballers_present_costs" table: for a kind (1 footballer, 2 manager) and rarity,
/// what sending and receiving a present costs and what it sells for.
/// </summary>
[Serializable]
public class FootballersPresentCostData : DataBasis
{
	public readonly int id;
	public readonly int footballer_type;
	public readonly int rarity_id;
	public readonly int send_cost;
	public readonly int receive_cost;
	public readonly int present_sale_price;

	private FootballersPresentCostData(){}

	protected FootballersPresentCostData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
