using System;
using System.Runtime.Serialization;
using DataBase;

/// <summary>
/// One row of the "npc_clubs" table: a computer club, its level, emblem, uniform set and its keeper and
/// ten field footballers (npc_footballers).
/// </summary>
[Serializable]
public class NpcClubData : DataBasis
{
	public readonly int id;
	public readonly string name;
	public readonly int level;
	public readonly int emblem_id;
	public readonly int uniform_set_id;
	public readonly int npc_footballer_id_keeper;
	public readonly int npc_footballer_id1;
	public readonly int npc_footballer_id2;
	public readonly int npc_footballer_id3;
	public readonly int npc_footballer_id4;
	public readonly int npc_footballer_id5;
	public readonly int npc_footballer_id6;
	public readonly int npc_footballer_id7;
	public readonly int npc_footballer_id8;
	public readonly int npc_footballer_id9;
	public readonly int npc_footballer_id10;

	private NpcClubData(){}

	protected NpcClubData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	[NonSerialized] private UniformAvatarInfomation fieldUniform;
	[NonSerialized] private UniformAvatarInfomation keeperUniform;

	/// <summary>
	/// The club's uniforms, copied from its uniform set on first use (uniform sets are set up after
	/// this table). The copies are the club's own, so a match may recolour them.
	/// </summary>
	public UniformAvatarInfomation field_uniform {
		get { SetupUniform(); return fieldUniform; }
	}

	public UniformAvatarInfomation keeper_uniform {
		get { SetupUniform(); return keeperUniform; }
	}

	private void SetupUniform()
	{
		if (fieldUniform == null) {
			if (UniformSetDataManager.Count == 0) UniformSetDataManager.Instance.Load();   // Top frees the table
			UniformSetData set = UniformSetDataManager.Get(uniform_set_id);
			fieldUniform = (UniformAvatarInfomation)set.field_uniform.Clone();
			keeperUniform = (UniformAvatarInfomation)set.keeper_uniform.Clone();
		}
	}
}
