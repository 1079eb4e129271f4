/*
 * Holds one deserialized asset bundle record: an id, a file name, a file count, and four download
 * file and version pairs side by side, each pair with its own prefix. All are readonly and are
 * filled by SerializeHelper.Constructor through the protected serialization constructor. Two
 * nested enums tag bundle kinds and model part kinds with Label strings.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using DataBase;

/// <summary>
/// AssetBundle Data manager.
/// </summary>
[Serializable]
public class AssetBundleData : DataBasis
{
	/// <summary>
	/// Each member carries a Label string, so renaming or reordering members should keep the labels
	/// matching whatever reads them.
	/// </summary>
	public enum Type
	{
		[Label("player")] PLAYER,
		[Label("sound")] SOUND,
		[Label("gacha")] GACHA,
		[Label("campaign")] CAMPAIGN,
		[Label("campaign2")] CAMPAIGN2,
		[Label("stadium1")] STADIUM1,
		[Label("stadium2")] STADIUM2,
		[Label("stadium3")] STADIUM3,
		[Label("stadium4")] STADIUM4,
		[Label("tutorial")] TUTORIAL,
		[Label("stadium5")] STADIUM5,
		[Label("stadium6")] STADIUM6,
		[Label("stadium7")] STADIUM7,
		[Label("stadium8")] STADIUM8,
		[Label("stadium9")] STADIUM9,
		[Label("banner")] BANNER,
	}
		
	public enum ModelType : int
	{
		[Label("tex_hair")] HAIR_TEXTURE,
		[Label("tex_faceall")] FACEALL_TEXTURE,
		[Label("tex_skin")] SKIN_TEXTURE,
		[Label("model_body")] BODY_MODEL,
		[Label("model_hair")] HAIR_MODEL,
		[Label("model_head")] HEAD_MODEL,
		/// <summary>
		/// MAX follows the six labelled parts and, with default numbering from zero, equals 6, the
		/// count of part kinds.
		/// </summary>
		MAX,
	}

	public readonly	int			id;
	public readonly	string	file_name;
	public readonly	string	manage_download_file;
	public readonly	int			manage_version;
	public readonly	string	dev_download_file;
	public readonly	int			dev_version;
	public readonly string	sta_download_file;
	public readonly int			sta_version;
	public readonly string	apple_download_file;
	public readonly int			apple_version;
	public readonly int				filenum;
	
	/// <summary>
	/// The private parameterless constructor keeps outside code from building records by hand, so
	/// instances come from deserialization.
	/// </summary>
	private AssetBundleData(){}

	/// <summary>
	/// JsonFx Deserialize sequence
	/// Do not delete or modify!
	/// </summary>
	protected AssetBundleData(
		SerializationInfo info,
		StreamingContext context)
	{
		// 시리얼라이즈후 호출되는 초기화 함수를 생성자에서 호출한다.
		SerializeHelper.Constructor(this, info, context);
	}

}
