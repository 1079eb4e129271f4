/*
 * Holds persisted settings and per-bundle version numbers in a form the binary formatter can
 * store. Bundle versions live in two parallel, non-serialized int lists. GetObjectData flattens
 * them into JSON strings before writing, and AfterSetup parses the strings back after loading. The
 * deserialization constructor runs the default constructor, copies each eligible instance field by
 * reflection, upgrades or resets the version, then applies the sound settings. InitialSetup gives
 * a fresh instance the current version, which GetObjectData requires before it will write.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Reflection;

using MiniJSON;

[System.Serializable]
public class SaveData : ISerializable, IDataAfterSetup
{
	/// <summary>
	/// JSON text of assetbundle_ver. It matches the list only right after GetObjectData or
	/// AfterSetup.
	/// </summary>
	private string str_assetbundle_ver = "";
	/// <summary>
	/// Current format version. Older loaded data is stepped up one version at a time to this value;
	/// newer or non-positive values are reset.
	/// </summary>
	public static readonly int VERSION = 2; 	// セーブデータのバージョン番号（増やしたら定数を定義すること）
	public static readonly int BUNDLE_NUM = 9;	//v51の時点でバンドルは9個
	
	public static readonly int MODEL_ASSET_NUM = 100;
	
	// セーブするデータのバージョン番号
	public int				version;
	
	// セーブするデータ
	public string			shopReceipt;						// (String)(version:1〜)
	public string			paychannel;							// (String)(version:1〜)
	public bool				soundBgmEnable;						// (bool)  (version:1〜)
	public bool				soundSeEnable;						// (bool)  (version:1〜)
	public string			twitterAccessToken;					// (String)(version:1〜)
	public string			twitterAccount;						// (String)(version:1〜)
	public string			twitterPassword;					// (String)(version:1〜)
	public string			facebookAccount;					// (String)(version:1〜)
	public string			facebookPassword;					// (String)(version:1〜)
	public bool				makeUserData;
	public bool				firstBootKpiSaved;					// (bool)(version:1～)機能開発よりKPIの初回起動送信フラグとする
	public bool				tutorialAssetBundleDownloaded;		// チュートリアル用アセットバンドルダウンロード済みフラグ


	/// <summary>
	/// Skipped by the reflection restore in the constructor and rebuilt from the JSON strings in
	/// AfterSetup.
	/// </summary>
	[System.NonSerialized]
	private List<int> assetbundle_ver	= new List<int>();
	[System.NonSerialized]
	private List<int> assetbundle_id	= new List<int>();
	/// <summary>
	/// JSON counterpart of assetbundle_id. Element i of the id list pairs with element i of the
	/// version list.
	/// </summary>
	private string str_assetbundle_id	= "";
	//----------------------------------------
	// 入口
	//----------------------------------------
	public SaveData()
	{
		Clear();
	}

	//----------------------------------------
	// データ復元用
	//----------------------------------------
	protected SaveData(SerializationInfo info, StreamingContext context) : this()
	{
		// クラスのフィールド情報を取得（foreachでフィールドの繰り返しを行う）
		// privateな変数を取得するにはインスタンスを作りBindingFlagsを指定する必要があるので注意
		System.Type type = GetType();
		// Private fields are included, so the private JSON string fields are restored along with
		// the public ones.
		FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		foreach (var field in fields) {
			System.Type fieldType = field.FieldType;
			string fieldName = field.Name;
			
			// シリアライズしないフィールドにスキップ
			if (field.IsDefined(typeof(System.NonSerializedAttribute), false)) {
				continue;
			}
			
			// ユニティの変数しか（というか、SerializeFieldに使用出来ないクラスは使用不可）
			if (!fieldType.IsPrimitive && fieldType != typeof(string) && !fieldType.IsArray) {
				// Any field that is not a primitive, a string or an array aborts loading with an
				// exception instead of being skipped. The two lists get through only because they
				// are marked NonSerialized.
				throw new System.Exception("SaveData wrong field name=[" + fieldName + "] type=" + fieldType);
			}
			
			// データの復元
			// ※表示用変数と復元用変数を分けた場合は、復元用変数だけを読み込むようにしておく
			// ※のちのち文字列から値に復元を行う場合にこれらの内容を見て変換しなければならないので注意
			object value;
			try {
				if (fieldType.IsEnum) {
					value = info.GetInt32(fieldName);
				}
				else {
					value = info.GetValue(fieldName, fieldType);
				}
			}
			catch (System.Runtime.Serialization.SerializationException e) {
				// A field missing from the stored data keeps the value set by Clear in the chained
				// constructor, so data written without that field still loads.
				DebugTool.LogWarning("SaveData deserialize not found name=[" + fieldName + "] e=" + e);
				continue;
			}
			
			// フィールドの情報を書き換え
			field.SetValue(this, value);
		}
		
		// 逆シリアライズ後に処理を行う
		AfterDeserialize(info);
		
		// 設定完了後に処理を行う
		AfterSetup();
	}

	//----------------------------------------
	// 終端（SaveDataManagerから呼ばれる）
	//----------------------------------------
	public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		//----------------------------------------
		// バージョンチェック
		//----------------------------------------
		if( version != VERSION ) {
			DebugTool.LogWarning("SaveData wrong save version=0x" + version.ToString("X") + "/0x" + VERSION.ToString("X") );
			// An instance whose version was never set, such as a plain new SaveData() with version
			// 0, cannot be saved. It must come from InitialSetup or a load.
			throw new System.Exception("SaveData fail save data");
		}

		//文字列に変更.
		str_assetbundle_ver	= Json.Serialize( assetbundle_ver );
		// The strings are refreshed here so the stored text matches the lists at save time.
		// Example: ids [3, 7] become "[3,7]".
		str_assetbundle_id	= Json.Serialize( assetbundle_id  );

		DebugTool.Log( "GetObjectData str_assetbundle_ver:" + str_assetbundle_ver );
		DebugTool.Log( "GetObjectData str_assetbundle_id:" + str_assetbundle_id );

		//----------------------------------------
		// シリアライズ
		//----------------------------------------
		SerializeHelper.GetObjectData(this, info, context);
	}

	//----------------------------------------
	// 共通処理
	//----------------------------------------
	// インスタンス作成直後の初期値
	private void Clear()
	{
		version						= 0;
		shopReceipt					= null;
		soundBgmEnable				= true;
		soundSeEnable				= true;
		twitterAccessToken			= null;
		twitterAccount				= null;
		twitterPassword				= null;
		facebookAccount				= null;
		facebookPassword			= null;
		makeUserData				= false;
		firstBootKpiSaved			= false;
		tutorialAssetBundleDownloaded		= false;
	}

	// 初期設定
	public SaveData InitialSetup()
	{
		//クリア.
		Clear();
		
		//バージョン設定.
		version						= VERSION;
		
		return this;
	}

	// 逆シリアライズの後に必要な前準備
	private void AfterDeserialize(SerializationInfo info)
	{
		// バージョン確認
		if (version <= 0 || VERSION < version) {
			// Version 0 or any value above VERSION discards the loaded settings: Clear restores
			// defaults and the version becomes current.
			DebugTool.LogError("SaveData wrong load version=0x" + version.ToString("X") + "/0x" + VERSION.ToString("X") );
			// 不明なバージョンは初期化
			InitialSetup();
		} else {
			// バージョンアップ対応
			while (version < VERSION) {
				// Each pass upgrades from the current value and then increments it. Example:
				// stored version 1 with VERSION 2 calls UpVersion once with 1 and ends at 2.
				DebugTool.Log("SaveData load version up from version=0x" + version.ToString("X") + "/0x" + VERSION.ToString("X") );
				UpVersion(info);
				version++; // バージョンが上がるたびにチェック
			}
		}
	}

	// データバージョンアップ処理
	private void UpVersion(SerializationInfo info)
	{
		// Going from version 1 to 2 changes no fields.
		switch (version) {
		case 1:
			break;
		}
	}

	// 設定完了後に必要な後処理
	public void AfterSetup()
	{
		// サウンド
		Sound.EnableBgm		= soundBgmEnable;
		// Pushes the stored sound flags into Sound, so this must run after the fields are filled.
		Sound.EnableSe		= soundSeEnable;

		DebugTool.Log( "AfterSetup str_assetbundle_ver:" + str_assetbundle_ver );
		//リストに入れる.
		assetbundle_ver.Clear();
		// An empty string leaves the list empty. Otherwise MiniJSON returns a List<object>, and
		// each element is converted through ToString and int.Parse.
		if( !string.IsNullOrEmpty( str_assetbundle_ver ) ) {
			object data		        = Json.Deserialize( str_assetbundle_ver );
			List<object> ver_array	= (List<object>)data;
			for( int i = 0; i < ver_array.Count; i++ ) {
				int value	        = int.Parse( ver_array[i].ToString() );
				assetbundle_ver.Add( value );
			}
		}

		DebugTool.Log( "AfterSetup str_assetbundle_id:" + str_assetbundle_id );
		//リストに入れる.
		assetbundle_id.Clear();
		if( !string.IsNullOrEmpty( str_assetbundle_id ) ) {
			object data		        = Json.Deserialize( str_assetbundle_id );
			List<object> id_array	= (List<object>)data;
			for( int i = 0; i < id_array.Count; i++ ) {
				int value	        = int.Parse( id_array[i].ToString() );
				assetbundle_id.Add( value );
			}
		}
	}

	// ダイアログ表示
	public override string ToString()
	{
		return Utility.ToDefaultString(this);
	}
	//----------------------------------------
	// 機能メソッド
	//----------------------------------------
	/// <summary>
	/// バンドルのバージョン更新
	/// </summary>
	public bool UpdateBundleVersion(int _id, int _version, AssetBundleData _data )
	{
		// Stores the version for the id and returns true.
		bool _updated = true;
		SetAssetBundleVersion(_id, _version);
		return _updated;
	}
	
	/// <summary>
	/// バンドルのバージョン取得
	/// </summary>
	public int GetBundleVersion(int _id, AssetBundleData _data)
	{
		int _retVersion = 0;
		//新方式.
		_retVersion = GetAssetBundleVersion(_id);
		return _retVersion;
	}
		
	public int GetAssetBundleVersion(int _id)
	{
		// If the parallel lists ever differ in length, both are emptied, and every bundle then
		// reads as version 0.
		if( assetbundle_id.Count != assetbundle_ver.Count ) {
			assetbundle_id.Clear();
			assetbundle_ver.Clear();
		}

		for( int i = 0; i < assetbundle_id.Count; i++ ) {
			if( _id == assetbundle_id[i] ) {
				//バージョンを返却.
				return assetbundle_ver[i];
			}
		}
		// 0 means no version is stored for this id.
		return 0;
	}
	
	public void SetAssetBundleVersion( int _id, int _version )
	{
		if( assetbundle_id.Count != assetbundle_ver.Count ) {
			assetbundle_id.Clear();
			assetbundle_ver.Clear();
		}

		// An existing id is overwritten in place. A new id is appended to both lists together,
		// which keeps the indices paired.
		for (int i = 0; i < assetbundle_id.Count; i++) {
			if( _id == assetbundle_id[i] ) {
				//上書き.
				assetbundle_ver[i] = _version;
				return;
			}
		}
		assetbundle_id.Add( _id );
		assetbundle_ver.Add( _version );
	}
}
