/*
 * Owns a single SaveData instance on a self-creating GameObject that survives scene loads. Awake
 * registers the first component as the instance, removes any later duplicate, and loads the save
 * file. Save and Load go through Utility's file helpers with a BinaryFormatter. The nested binder
 * limits what a loaded stream may create to SaveData, primitive types and strings. A failed load
 * falls back to freshly initialised data.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

//----------------------------------------
// セーブデータ管理
// ※例外処理は無し。アプリから例外機構で抜けることはありえないので、Console.Write()で赤くするかExit()で終了すること
// ※ダイアログ類表示中を前提として、 常に アプリ上から削除できないので、表に出すものはかなり安全に行うこと
//----------------------------------------
public class SaveDataManager : MonoBehaviour
{
	// セーブファイル名
	static readonly string SAVE_FILENAME=	"game.sav";

	// シングルトン（Destroyを全部走る前に呼ぶとnullになる仕様注意）
	static public SaveDataManager Instance {
		get {
			return GetInstance();
		}
	}

	// シングルトンが作成されているかどうか
	static public bool IsExistInstance {
		get {
			return (instance != null) ? true : false;
		}
	}

	// セーブデータアクセス（エイリアス用途）
	static public SaveData Data {
		get {
			return GetInstance().saveData;
		}
		set {
			GetInstance().saveData = value;
		}
	}

	// インスタンスアクセス
	static SaveDataManager	instance;
	static public SaveDataManager GetInstance()
	{
		// AddComponent runs Awake right away for a new active object, and Awake sets instance, so
		// the return below is not null after creation.
		if (instance == null) {
			GameObject gameObject = new GameObject();
			gameObject.AddComponent<SaveDataManager>();
			gameObject.name = "SaveDataManager";
		}
		return instance;
	}

	//----------------------------------------
	// 入口・終端
	//----------------------------------------
	// インスタンス
	private SaveData	saveData;

	// 終了自動呼び出し不能系が付属しているため、自分で実行する
	public void OnApplicationQuit()
	{
		// 再セーブさせない
		if (instance != null) {
			// Destroying the component leads to OnDestroy clearing instance, after which Save no
			// longer reaches this manager's data.
			Destroy(instance);
		}
	}

	//----------------------------------------
	// メソッド公開
	//----------------------------------------
	// Mono系はnew不可のためAwakeで行う
	public void Awake()
	{
		// シングルトン化
		if (instance != null) {
			// A duplicate removes its whole GameObject and skips Load, so only the registered
			// manager reads the file.
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		// Set before Load, because Load calls GetInstance and the Data setter, which both go
		// through instance.
		instance = this;
		
		DebugTool.Log("SaveDataManager#Awake");
	
		Load();
	}
	
	public void OnDestroy()
	{
		// Only the registered instance clears the static field, so destroying a duplicate leaves
		// it in place.
		if (instance == this) {
			instance = null;
		}
	}
	
	//----------------------------------------
	// オリジナルメソッド
	//----------------------------------------
	// セーブ
	public static void Save()
	{
		// インスタンスの作成がまだなら作る
		GetInstance();
		
		// セーブ
		bool result = Utility.EasySave(Utility.GetDocumentPath(), SAVE_FILENAME, true, delegate(Stream stream) {
			// バイナリフォマーマターでシリアライズ
			IFormatter formatter = new BinaryFormatter();
			
			// セーブファイルシリアライズ
			SaveData saveData = Data;
			formatter.Serialize(stream, saveData);
			DebugTool.Log("SaveData save success version=0x" + saveData.version.ToString("X"));
			
			return true;
		});
		
		// 保存に失敗した連絡
		if (!result) {
			DebugTool.LogError("SaveData save fail");
			// When saving fails, any pending shop receipt is written to the error log.
			if (Data.shopReceipt != null) {
				DebugTool.LogError("SaveData lost receipt=[" + Data.shopReceipt + "]");
			}
		}
	}
	
	// ロード
	public static void Load()
	{
		// インスタンスの作成がまだなら作る
		GetInstance();
		
		// ロード
		bool result = Utility.EasyLoad(Utility.GetDocumentPath(), SAVE_FILENAME, true, delegate(Stream stream) {
			// バイナリフォマーマターでシリアライズ
			IFormatter formatter = new BinaryFormatter();
			// The binder is attached before Deserialize, so any type it rejects makes the load
			// fail.
			formatter.Binder = new SaveDataBinder();
			// ロード
			SaveData saveData = (SaveData)formatter.Deserialize(stream);
			DebugTool.Log("SaveData load success version=0x" + saveData.version.ToString("X"));
			Data = saveData;
			return true;
		});
		
		// ロードに失敗したら操作ミスの可能性を疑う
		if (!result) {
			DebugTool.LogWarning("SaveData load fail");
			// Whenever EasyLoad reports failure, defaults with the current version replace the
			// data.
			Data = new SaveData().InitialSetup();
		}
	}

	// セーブデータと基本型以外の型を復元させない
	sealed class SaveDataBinder : SerializationBinder
	{
		public override System.Type BindToType(string assemblyName, string typeName)
		{
			// SaveData matches by full type name whatever the assembly name. Any other type must
			// resolve and be primitive or string, otherwise a SerializationException is thrown.
			if (typeName == typeof(SaveData).FullName) {
				return typeof(SaveData);
			}
			System.Type type = System.Type.GetType(typeName + ", " + assemblyName, false);
			if (type != null && (type.IsPrimitive || type == typeof(string))) {
				return type;
			}
			throw new SerializationException("SaveData unexpected type=" + typeName);
		}
	}
}
