/*
 * Defines a serializable help menu row of an id, a help_id and text, and a manager that only
 * passes its arguments to the base constructor.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

[Serializable]
public class HelpMenuData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int help_id;
	public readonly string text;

	private HelpMenuData()
	{
	}

    protected HelpMenuData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}

public class HelpMenuDataManager : DataBase.ManagerBase<HelpMenuDataManager, HelpMenuData>
{
	
	public HelpMenuDataManager() : base("help_menus", 1)
	{
	}
}
