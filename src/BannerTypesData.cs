using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using DataBase;
using UnityEngine;

/// <summary>
/// BannerTypes Data structures.
/// </summary>
[Serializable]
public class BannerTypesData : DataBasis
{
	// Inspector에서 갱신중에 예기치않게 값이 변경 되지 않도록 상수로만 열어둔다.
	public readonly	int		id;
	public readonly	int		seq;
	public readonly string file_name;
	public readonly	string	url;				
	public readonly string scene_name;
	public readonly int type;
	public readonly	string	description; 

	/// <summary>
	/// Prefix for local textures under Resources, used when no bundle is given.
	/// </summary>
	public static readonly string RESOURCE_TEXTURE_PATH = "Top/Banner/";

	private BannerTypesData(){}

	/// <summary>
	/// JsonFx Deserialize sequence
	/// Do not delete or modify!
	/// </summary>
	protected BannerTypesData(SerializationInfo info, StreamingContext context)
	{
		// 시리얼라이즈후 호출되는 초기화 함수를 생성자에서 호출한다.
		SerializeHelper.Constructor(this, info, context);
	}

	/// <summary>
	/// With no bundle, the icon loads from Resources under the banner path. Otherwise it loads by
	/// the plain file name from the bundle. A missing texture returns null and logs the path.
	/// </summary>
	public Texture LoadIcon(AssetBundle in_bundle)
	{
		Texture modelPrefab = null;
		string fileName = this.file_name;
		if(in_bundle == null)
		{
			fileName = RESOURCE_TEXTURE_PATH + fileName;
				modelPrefab	= Resources.Load(fileName) as Texture;
		}
		else
		{
			modelPrefab = AssetBundleDownloader.Load(in_bundle, fileName,
				                                      typeof(Texture)) as Texture;
			DebugTool.Log("<color=cyan>BannerTypesData#LoadIcon Read OK = " + fileName + "</color>");
		}
		
		if (modelPrefab == null)
		{
			DebugTool.Log("BannerTypesData#LoadIcon not found path = " + fileName);
		}
		return modelPrefab;
	}

}
