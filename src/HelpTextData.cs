/*
 * Defines help text rows, each with a type and a text, image or space value, and a manager that
 * collects all rows that share one help_id.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

[Serializable]
public class HelpTextData : DataBase.DataBasis
{
	public enum TYPE
	{
		NONE,
		TEXT,
		IMAGE,
		SPACE,
	}
	
	public readonly int id;
	public readonly int help_id;
	public readonly TYPE type;
	public readonly string text;
	public readonly string image;
	public readonly int space;

	public static readonly string IMAGE_PATH = "Help/";

	private HelpTextData()
	{
	}

    protected HelpTextData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}

public class HelpTextDataManager : DataBase.ManagerBase<HelpTextDataManager, HelpTextData>
{
	
	public HelpTextDataManager() : base("help_texts", 1)
	{
	}
	
	/// <summary>
	/// Returns the rows whose help_id equals _id, in AllData order, or an empty array when none
	/// match.
	/// </summary>
	public static HelpTextData[] GetHelpTextDataList(int _id)
	{
		System.Collections.Generic.List<HelpTextData> data_list = new System.Collections.Generic.List<HelpTextData>();
		
		foreach (var data in AllData)
		{
            if (data.help_id == _id)
            {
				data_list.Add(data);
			}
		}

        return data_list.ToArray();
	}
}
