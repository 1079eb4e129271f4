using System;
using System.Runtime.Serialization;
using DataBase;
using UnityEngine;

/// <summary>
/// One row of the "nationalities" table: a nationality, its flag icon and its weight (barcode_rate) in
/// the barcode draw.
/// </summary>
[Serializable]
public class NationalityData : DataBasis
{
	public readonly int id;
	public readonly string name;
	public readonly string icon_id;
	public readonly int barcode_rate;

	private NationalityData(){}

	protected NationalityData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	public static readonly string RESOURCE_TEXTURE_PATH = "GUI/Nationality/";

	/// <summary>
	/// The flag texture GUI/Nationality/{icon_id}; null (logged) when it is missing.
	/// </summary>
	public Texture LoadIcon()
	{
		Texture icon = Resources.Load(RESOURCE_TEXTURE_PATH + icon_id) as Texture;
		if (icon == null) {
			DebugTool.LogError("NationalityData#LoadIcon not found icon_id=" + icon_id);
		}
		return icon;
	}
}
