using System;
using System.Runtime.Serialization;
using DataBase;
using UnityEngine;

/// <summary>
/// One row of the "emblems" table: a club emblem, its icon and the item that grants it.
/// </summary>
[Serializable]
public class EmblemData : DataBasis
{
	public readonly int id;
	public readonly Region region_id;
	public readonly string name;
	public readonly string description;
	public readonly string icon;
	public readonly int item_id;

	private EmblemData(){}

	protected EmblemData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	public static readonly string RESOURCE_TEXTURE_PATH = "GUI/Emblem/";

	/// <summary>
	/// The emblem texture GUI/Emblem/{icon}; null (logged) when it is missing.
	/// </summary>
	public Texture LoadIcon()
	{
		Texture texture = Resources.Load(RESOURCE_TEXTURE_PATH + icon) as Texture;
		if (texture == null) {
			DebugTool.LogError("EmblemData#LoadIcon not found icon=" + icon);
		}
		return texture;
	}
}
