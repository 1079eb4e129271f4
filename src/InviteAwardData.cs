/*
 * Defines invite award rows and a manager that lists awards by type. Unlike most rows here, the
 * fields are not readonly.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

[Serializable]
public class InviteAwardData : DataBase.DataBasis
{
	public int id;
	public int type_id;
	public string description;
	public int footballer_id;
	public int item_id;
	public int cnt;
	public int condition_cnt;

	private InviteAwardData()
	{
	}

    protected InviteAwardData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	/// <summary>
	/// Only runs the base setup and derives no extra values.
	/// </summary>
	public override void AfterSetup()
	{
		base.AfterSetup();
	}
}

public class InviteAwardDataManager : DataBase.ManagerBase<InviteAwardDataManager, InviteAwardData>
{
	
	public InviteAwardDataManager() : base("invite_awards", 1)
	{
	}

	/// <summary>
	/// Returns the rows whose type_id equals _type_id, in AllData order, or an empty array when
	/// none match.
	/// </summary>
	public static InviteAwardData[] MakeList(int _type_id)
	{
		var awards = new System.Collections.Generic.List<InviteAwardData>();

		foreach (var award in AllData)
		{
			if (award.type_id == _type_id)
			{
				awards.Add(award);
			}
		}

		return awards.ToArray();
	}
}
