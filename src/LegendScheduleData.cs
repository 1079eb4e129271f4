using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// One row of the "legend_schedules" table: a legend event, its period, and the legend club met in it:
/// its captain (a pc footballer; manager_flg 0) or manager (manager_name; other values), formation,
/// emblem, uniform set and keeper and ten field footballers (pc_footballers).
/// </summary>
[Serializable]
public class LegendScheduleData : ScheduleDataBasis
{
	public readonly int id;
	public readonly string name;
	public readonly string description;
	public readonly int manager_flg;
	public readonly string manager_name;
	public readonly int captain_id;
	public readonly int formation_id;
	public readonly int emblem_id;
	public readonly int uniform_set_id;
	public readonly int footballer_id_keeper;
	public readonly int footballer_id1;
	public readonly int footballer_id2;
	public readonly int footballer_id3;
	public readonly int footballer_id4;
	public readonly int footballer_id5;
	public readonly int footballer_id6;
	public readonly int footballer_id7;
	public readonly int footballer_id8;
	public readonly int footballer_id9;
	public readonly int footballer_id10;
	[NonSerialized]
	public UniformAvatarInfomation field_uniform;
	[NonSerialized]
	public UniformAvatarInfomation keeper_uniform;

	private LegendScheduleData(){}

	protected LegendScheduleData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	/// <summary>
	/// Builds fresh copies of the uniforms from the uniform set, undoing any match recolouring.
	/// </summary>
	public override void AfterSetup()
	{
		if (UniformSetDataManager.Count == 0) UniformSetDataManager.Instance.Load();   // Top frees the table
		UniformSetData set = UniformSetDataManager.Get(uniform_set_id);
		field_uniform = (UniformAvatarInfomation)set.field_uniform.Clone();
		keeper_uniform = (UniformAvatarInfomation)set.keeper_uniform.Clone();
	}

	/// <summary>
	/// Fills club with this legend club (name, emblem, uniforms, footballers).
	/// </summary>
	public void SetUpLegendClubData(LegendClubData club)
	{
		club.name = name;
		club.emblem_id = emblem_id;
		club.field_uniform = field_uniform;
		club.keeper_uniform = keeper_uniform;
		club.footballer_id_keeper = footballer_id_keeper;
		club.footballer_id1 = footballer_id1;
		club.footballer_id2 = footballer_id2;
		club.footballer_id3 = footballer_id3;
		club.footballer_id4 = footballer_id4;
		club.footballer_id5 = footballer_id5;
		club.footballer_id6 = footballer_id6;
		club.footballer_id7 = footballer_id7;
		club.footballer_id8 = footballer_id8;
		club.footballer_id9 = footballer_id9;
		club.footballer_id10 = footballer_id10;
	}
}
