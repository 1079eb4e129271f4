/*
 * Loads master tables from CSV text into a string-keyed dictionary held by one persistent Unity
 * component per manager type, and caches those tables in a binary file. GetInstance creates the
 * component on first use. Awake registers the component as the static instance, clears its data
 * and, when DataDefine.IsUseLocal is set, parses the bundled resource through LocalSetup and
 * Setup. Setup and Load each build a new dictionary and swap it in, together with MasterVersion,
 * only after every row is read, and then call AfterSetup. Save writes a header followed by
 * key/value pairs, Load reads them back in the same order, and the static accessors reach the data
 * through GetInstance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;


namespace DataBase
{
	//=====================================================================
	//  汎用マスタデータ読み込みクラス
	/// <summary>
	/// このクラスを継承して各マネージャクラスを作成する.
	/// 以下パラメータを適切に設定する必要がある.
	/// TManagerには自分自身のクラス名(型名)を渡す
	/// TDataには「データ基底クラス」のクラス名を設定する
	/// さらに継承先では DataBasis を継承したクラスを用意して渡してやる必要がある
	/// 内部に一意な master::key を [Dictionaly] として保持しておく
	/// autoIdnt を null にすると 0からの連番がキーになる
	/// </summary>
	public abstract class ManagerBase<TManager, TData> : MonoBehaviour, IManagerBase, IDataAfterSetup
		where TManager: ManagerBase<TManager, TData>, new()
		where TData: DataBasis
	{
		//=====================================================================
		// 定数
		/// <summary>
		/// csv-row-mark
		/// </summary>
		static protected readonly string[] DEFAULT_COMMENTS = new string[] { };
		static protected readonly int DEFAULT_HEADER_LINE = 0;
		/// <summary>
		/// Setup compares these marks with column 0 of each row when autoComment is on. A "9" row
		/// is the header of column names, "1" and "3" rows are imported, and "0", "2" or any other
		/// value is skipped.
		/// </summary>
		static protected readonly string COMMENT_ROW_MARK = "0";
		static protected readonly string DATA_ROW_MARK = "1";
		static protected readonly string IPHONE_DATA_ROW_MARK = "2";
		static protected readonly string ANDROID_DATA_ROW_MARK = "3";
		static protected readonly string INDEX_ROW_MARK = "9";
		static protected readonly string DEFAULT_IDNT_FIELD = "id";
		/// <summary>
		/// Save writes this magic first and Load checks it first, along with the two version
		/// numbers below, so a cache written in another layout is rejected.
		/// </summary>
		static protected readonly string SAVE_MAGIC = "ManagerBase";
		static protected readonly int MANAGER_BASE_VERSION = 1;
		/// <summary>
		/// LocalSetup passes this as the master version when the data comes from the bundled
		/// resource.
		/// </summary>
		static protected readonly int LOCAL_MASTER_VERASION = 0;

		//=====================================================================
		// 変数
		static protected TManager instance = null;
		/// <summary>
		/// The subclass's layout version, which Save writes and Load compares, so changing it makes
		/// older caches fail to load.
		/// </summary>
		protected readonly int managerVersion;
		/// <summary>
		/// Names the TData field that is read as each row's key; null makes Setup use the keys "0",
		/// "1", ... in row order instead.
		/// </summary>
		protected readonly string autoIdnt;
		/// <summary>
		/// When false, Setup treats every row from DEFAULT_HEADER_LINE on as data and never builds
		/// a column map, so SetupData always receives a null columnDic.
		/// </summary>
		protected readonly bool autoComment;

		//=====================================================================
		// パラメータ
		public static readonly string managerName = typeof(TManager).Name;
		static public TManager Instance { get { return GetInstance(); } }
		static public bool IsExistInstance { get { return (instance != null); } }
		public string DatabaseName { get; protected set; }
		public int MasterVersion { get; protected set; }
		/// <summary>
		/// Clear, Setup and Load replace this dictionary as a whole, and Reset sets it to null; the
		/// static accessors read it through the registered instance.
		/// </summary>
		protected Dictionary<string, TData> Dictionary { get; set; }

		//=====================================================================
		// 直接にはマネージャのインスタンスを作るのではなく GetInstanceを通す
		// GetInstanceが取得した場合は DontDestroyOnLoad が適用される
		/// <summary>
		/// 常設Managerのインスタンスを取得する
		/// 設定データを読ませる前に必ず”一度”呼び出す必要がある.
		/// </summary>
		public static TManager GetInstance()
		{
			//インスタンスが無ければ作成
			if (instance == null) {
				//ゲームオブジェクトの作成
				var newObj = new GameObject();
				// AddComponent runs Awake on the new component at once, and Awake stores it in
				// instance, so instance is non-null by the return below.
				newObj.AddComponent<TManager>();
				//ゲームオブジェクトに名前をつける
				newObj.name = managerName;
			}
			return instance;
		}

		//=====================================================================
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ManagerBase(string databaseName, int managerVersion, string autoIdnt, bool autoComment)
		{
			DatabaseName = databaseName;
			this.managerVersion = managerVersion;
			this.autoIdnt = autoIdnt;
			this.autoComment = autoComment;
			// Starts with an empty dictionary and MasterVersion 0, so lookups made before any
			// setup find nothing instead of hitting a null dictionary.
			Clear();
		}

		//=====================================================================
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ManagerBase(string databaseName, int managerVersion, string autoIdnt)
			: this(databaseName, managerVersion, autoIdnt, true)
		{
		}

		//=====================================================================
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ManagerBase(string databaseName, int managerVersion)
			: this(databaseName, managerVersion, DEFAULT_IDNT_FIELD)
		{
		}



		//=====================================================================
		/// <summary>
		/// アプリ終了時にインスタンスを破棄する
		/// </summary>
		public void OnApplicationQuit()
		{
			// Destroy receives the component, not its GameObject, and OnDestroy then clears the
			// static reference.
			if(instance != null){
				Destroy(instance);
			}
		}

		//=====================================================================
		/// <summary>
		/// インスタンスを登録し、必要ならローカルデータを読み込む
		/// </summary>
		public void Awake() {
			// A second component of the same type destroys its whole GameObject and leaves the
			// first registered instance in place.
			if(instance != null){
				Destroy(gameObject);
				return;
			}
			// Keeps the manager alive across scene loads so its data stays loaded.
			DontDestroyOnLoad(gameObject);
			instance = this as TManager;

			DebugTool.Log( managerName + "#Awake");
			Clear();
			// LocalSetup throws both when Setup returns false and on any exception while loading
			// the resource; either one ends up in DebugTool.BreakOrThrow.
			if(DataDefine.IsUseLocal){
				try{
					LocalSetup();
				} catch (Exception e){
					// ここは結構あり得る フォーマットに失敗
					// Error落ちにしてる

					DebugTool.BreakOrThrow( "fatal error " + managerName + " local-setup data fail e=" + e);
				}
			}
		}

		//=====================================================================
		public void OnDestroy()
		{
			// Only the registered instance clears the reference, so destroying a rejected
			// duplicate does not unregister the live manager.
			if(instance == this){
				instance = null;
			}
		}
        
        //=====================================================================
        /// <summary>
        /// ManagerBase データを　バイナリ化して　ローカルに保存する
        /// </summary>
        public void Save()
        {
            // Builds the file name from DataDefine.SAVE_NAME and DatabaseName, as Load and
            // DeleteFile do, so each manager type has its own cache file.
            string saveFilename = string.Format(DataDefine.SAVE_NAME, DatabaseName);
            bool result = Utility.EasySave(Utility.GetCachePath(), saveFilename, true, stream => {
	            // Each header value is written as a string in a fixed order (magic, base version,
	            // subclass version, master version, entry count), and Load parses them back in
	            // that same order with int.Parse and long.Parse.
	            IFormatter formatter = new BinaryFormatter();
	        	//マジック
	        	formatter.Serialize( stream, SAVE_MAGIC);
	        	//ManagerBaseのバージョン
	        	formatter.Serialize( stream, MANAGER_BASE_VERSION.ToString());
	        	//継承先のバージョン
	        	formatter.Serialize( stream, managerVersion.ToString());
	        	//マスコンのバージョン
	        	formatter.Serialize( stream, MasterVersion.ToString());
	        	//Count
	        	formatter.Serialize( stream, Dictionary.Count.ToString());
	        	// Each entry is written as its key followed by its TData object, so TData must be
	        	// serializable by BinaryFormatter; Load reads exactly Count such pairs.
	        	foreach (var item in Dictionary) {
	        		formatter.Serialize( stream, item.Key);
	        		formatter.Serialize( stream, item.Value);
	        	}
	        	DebugTool.Log( managerName + "#Save success version=" + MasterVersion + " count=" + Dictionary.Count);
				return true;
			});

			// A false result from EasySave is only logged, and the in-memory data is not affected.
			if(!result) {
				DebugTool.LogWarning( managerName + " save fail");
			}
		}

		/// <summary>
        /// ローカルに保存したデータを読み込む
        /// </summary>
        public bool Load()
        {
            string saveFilename = string.Format(DataDefine.SAVE_NAME, DatabaseName);
            bool result = Utility.EasyLoad(Utility.GetCachePath(), saveFilename, true, stream => {
                IFormatter formatter = new BinaryFormatter();
                // Deserialization can only produce the types that LoadBinder accepts.
                formatter.Binder = new LoadBinder();

		    	// マジック
		    	string magic = (string)formatter.Deserialize( stream);
		    	// Each header check returns false before anything is assigned, so a mismatched
		    	// cache leaves the current Dictionary and MasterVersion unchanged. For example, a
		    	// cache written with managerVersion 2 is rejected once the subclass passes 3.
		    	if(magic != SAVE_MAGIC) {
					DebugTool.LogWarning( managerName + " load wrong magic " +
						" load=[" + magic + "] now=[" + SAVE_MAGIC + "]");
					return false;
		    	}

		    	// ManagerBaseのバージョン
		    	int load_manager_base_version = int.Parse((string)formatter.Deserialize( stream));
		    	if(load_manager_base_version != MANAGER_BASE_VERSION) {
					DebugTool.LogWarning( managerName + " load wrong manager-base-version" +
						" load=" + load_manager_base_version + " now=" + MANAGER_BASE_VERSION);
					return false;
		    	}

		    	// 継承先で設定したバージョン
		    	int load_manager_version = int.Parse((string)formatter.Deserialize( stream));
		    	if(load_manager_version != managerVersion) {
					DebugTool.LogWarning( managerName + " load wrong manager-version" +
						" load=" + load_manager_version + " now=" + managerVersion);
					return false;
		    	}

		    	// マスターバージョン
		    	int load_master_version = int.Parse((string)formatter.Deserialize( stream));
		    	int l_master_version = load_master_version;

		    	// データカウント
		    	Dictionary<string, TData> l_Dictionary = new Dictionary<string, TData>();

		    	// Entries go into a local dictionary, so an exception partway through leaves the
		    	// live data untouched; Add throws on a repeated key.
		    	long count = long.Parse((string)formatter.Deserialize( stream));
		    	for(long i = 0; i < count; ++i) {
		    		string idnt = (string)formatter.Deserialize( stream);
		    		TData data = (TData)formatter.Deserialize( stream);
		    		l_Dictionary.Add( idnt, data);
		    	}

		    	// Dictionary and MasterVersion are swapped together only after every pair is read,
		    	// and AfterSetup then sees the loaded data.
		    	Dictionary = l_Dictionary;
		    	MasterVersion = l_master_version;
		    	DebugTool.Log( managerName + "#Load success version=" + l_master_version + " count=" + l_Dictionary.Count);

		    	// セットアップ後処理
		    	AfterSetup();

		    	return true;
	        });

	        // 正常なら必要に応じてDumpしておく
	        if(result && DataDefine.IsDumpAfterSetup){
	        	// The dump runs only after a successful load, and only when
	        	// DataDefine.IsDumpAfterSetup is set.
	        	DumpLog();
	        }

			// 失敗してたら警告
            if(!result) {
				DebugTool.LogWarning( managerName + " load fail");
            }

			return result;
		}

		//=====================================================================
		/// <summary>
		/// 読み込み時に復元できる型を制限する
		/// </summary>
		private sealed class LoadBinder : SerializationBinder
		{
			/// <summary>
			/// TData is matched by its full type name alone, whatever assembly name was recorded.
			/// Any other type must resolve with its recorded assembly name and be primitive or
			/// string; otherwise a SerializationException stops the load.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				// Only the row type, primitives and string are allowed, as for the save data.
				if(typeName == typeof(TData).FullName) {
					return typeof(TData);
				}
				Type type = Type.GetType(typeName + ", " + assemblyName, false);
				if(type != null && (type.IsPrimitive || type == typeof(string))) {
					return type;
				}
				throw new SerializationException(managerName + " unexpected type=" + typeName);
			}
		}

		//=====================================================================
		/// <summary>
        /// データを空にする setup前にも実行される最初の初期化
        /// </summary>
        public void Clear()
        {
			// Unlike Reset, this leaves an empty dictionary rather than null, so Count, Get and
			// ContainsId keep working.
			Dictionary = new Dictionary<string, TData>();
			MasterVersion = 0;
		}

		//=====================================================================
		/// <summary>
		/// Dataを廃棄する
		/// </summary>
		public void Reset(){
			// After this the dictionary is null and Count reports 0. Setup, Load or Clear must run
			// before ContainsId, Get or the collection accessors are used again.
			if(Dictionary != null){
				Dictionary.Clear();
				Dictionary = null;
			}
		}

		//=====================================================================
		/// <summary>
		/// ローカルバージョンのデータ読み込み
		/// </summary>
		public virtual void LocalSetup()
		{
			// The resource path is DataDefine.RESOURCE_NAME formatted with DatabaseName, and the
			// text has its UTF BOM removed before it is parsed.
			string local_path = string.Format(DataDefine.RESOURCE_NAME, DatabaseName);
			TextAsset text = Resources.Load(local_path) as TextAsset;
			string str = Utility.EraseUtfBom( text.text);

			// bytesじゃなくStringで投げるように変更
			if(Setup( str, LOCAL_MASTER_VERASION)){
			} else {
				// Setup reports failure by returning false, so this line turns that result into an
				// exception for Awake to handle.
				throw new Exception( managerName + " local-setup data fail path=" + local_path);
			}
		}

		//=====================================================================
		/// <summary>
		/// setup-dataすべての処理を担当
		/// </summary>
		public bool Setup(string text, int version)
		{
			bool result = false;
			// Starts at -1, so a failure before the row loop logs line -1; inside the loop it
			// holds the index of the CSV row that failed.
			int current_line = -1;

			try{
				// コメント行の無視
				CsvReader.CommentTokens = DEFAULT_COMMENTS;
				string[,] csv = CsvReader.Analyze( text);

				Dictionary<string, TData> l_Dictionary = new Dictionary<string, TData>();

				// Stays null until the first "9" row, so data rows above it get a null map. Only
				// the first "9" row is used: later ones fail the columnDic == null test and are
				// then skipped as non-data rows.
				IDictionary columnDic = null;
              	int auto_idnt = 0;

				for(current_line = DEFAULT_HEADER_LINE; current_line < csv.GetLength(0); ++current_line)
				{
					// 特殊行はここで除外
					if(autoComment){
						string labelRow = csv[ current_line, 0];
						if(labelRow == INDEX_ROW_MARK && columnDic == null){
							// 項目ごとに名前付きの変数を取れるように辞書を作る
							columnDic = new Dictionary<string, int>();
							// Maps each column name to its column index from column 1 on and skips
							// blank names; a repeated name makes Add throw, which fails the whole
							// Setup.
							for( int i=1; i<csv.GetLength(1); ++i) {
								string field = csv[ current_line, i];
								if(string.IsNullOrEmpty(field)){
									continue;
								}
								columnDic.Add( field, i);
							}
							// 次の行に移る
							continue;
						}
						// Android用とデータ行のみ取り込む
						if(labelRow != ANDROID_DATA_ROW_MARK && labelRow != DATA_ROW_MARK){
							// Only rows marked "1" or "3" get past here; "0" and "2" rows, and
							// rows with any other or empty mark, are dropped.
							continue;
						}
					}

					string idnt;
					TData data;
					MakeData( csv, current_line, columnDic, out idnt, out data);

		            // With autoIdnt null, a row must yield no key and takes the next counter value
		            // instead. Three imported rows get the keys "0", "1" and "2", and skipped rows
		            // do not advance the counter.
		            if(autoIdnt == null){
		            	if(!string.IsNullOrEmpty(idnt)){
		            		throw new Exception( "not empty idnt=[" + idnt + "]");
		            	}
		            	idnt = auto_idnt.ToString();
		            	++auto_idnt;
		            } else {
						// With a key field configured, each row needs both a non-empty key and a
						// created object.
						if(string.IsNullOrEmpty(idnt)){
							throw new Exception( "empty idnt");
						}
						if(data == null){
							throw new Exception( "empty data");
						}
					}
					// A repeated key aborts the whole Setup instead of overwriting the earlier
					// row, and current_line puts the row index in the log.
					if(l_Dictionary.ContainsKey( idnt)){
						throw new Exception( "exist idnt=[" + idnt + "] data=" + data);
					}
					l_Dictionary.Add( idnt, data);
				}

				// The parsed table replaces the current one only here, after every row has
				// succeeded. AfterSetup runs after the swap, so an exception from it returns false
				// with the new data already in place.
				Dictionary = l_Dictionary;
				MasterVersion = version;
				DebugTool.Log( managerName + "#Setup success version=" + version + " count=" + l_Dictionary.Count);

				AfterSetup();

				result = true;

			} catch (Exception e) {
				// Every failure, whether from parsing, a key check or AfterSetup, is logged with
				// the row index and returned as false rather than thrown.
				DebugTool.LogWarning( managerName + "#Setup fail line=" + current_line + " e=" + e);
			}
			if(result && DataDefine.IsDumpAfterSetup){
				DumpLog();
			}
			return result;
		}

		//=====================================================================
		/// <summary>
		/// ローカルにキャッシュしたファイルを削除
		/// </summary>
		public void DeleteFile()
		{
			// Uses the same file name as Save and Load, appended directly to the cache path, and
			// deletes nothing if the file is absent.
			string saveFilename = string.Format(DataDefine.SAVE_NAME, DatabaseName);

			string filepath = string.Format("{0}{1}",Utility.GetCachePath(), saveFilename);
			DebugTool.LogWarning( "path=" + filepath);
			if(File.Exists( filepath)){
				File.Delete( filepath);
			}
		}

		//=====================================================================
		/// <summary>
		/// 個別のデータ生成用のフック
		/// </summary>
		protected virtual void MakeData(string[,] csv, int line, IDictionary columnDic, out string idnt, out TData data)
		{
			var type = typeof(TData);
			// The true argument lets Activator use a non-public parameterless constructor of
			// TData.
			data = (TData)Activator.CreateInstance( type, true);
			// The row fills itself from the CSV cells; columnDic can be null when autoComment is
			// off or when the row comes before any "9" row.
			data.SetupData( csv, line, columnDic);
			if(autoIdnt == null){
				idnt = null;
			} else {
				// Reads the field named by autoIdnt and turns it into a string, so an int id of 12
				// becomes the key "12". BindingFlags.GetField means it must be a field, not a
				// property, and a null value makes ToString throw, which fails Setup.
				var member = type.InvokeMember(
					autoIdnt,
					BindingFlags.GetField,
					null,
					data,
					null).ToString();
				idnt = member;
			}
		}

		//=====================================================================
		/// <summary>
		/// データを完全にセットアップしたあと実行される関数
		/// </summary>
		public virtual void AfterSetup()
		{
		}

		//=====================================================================
		/// <summary>
		/// マネージャ中身のデータをログに出力する。イテレーター取ってるから定期呼び出し不可
		/// </summary>
		public void DumpLog()
		{
			// Walks the whole dictionary and logs one line per entry, so the cost grows with the
			// size of the table.
			DebugTool.Log( "===== START =========================");
			DebugTool.Log( "Manager = " + this);
			DebugTool.Log( "ManagerVersion = " + managerVersion);
			DebugTool.Log( "MastartVersion = " + MasterVersion);
			// Count is the static accessor, so it reads the registered instance rather than this
			// object.
			DebugTool.Log( "Count = " + Count);

			Dictionary<string, TData> dict = Dictionary;

			foreach (var item in dict) {
				DebugTool.Log( "[" + item.Key + "] = " + item.Value);
			}
			DebugTool.Log( "====== END ========================");
		}

		//=====================================================================
		// データの取得 全部のIDを取得したい
		public static Dictionary<string, TData>.KeyCollection AllIdnt
		{
			get{
				// Returns the live key collection, not a copy: it reflects later changes and keeps
				// pointing at the old table once Setup or Load replaces the dictionary.
				var d = GetInstance().Dictionary;
				return d.Keys;
			}
		}

		//=====================================================================
		// 全部のデータを取得
		public static Dictionary<string, TData>.ValueCollection AllData
		{
			get{
				var d = GetInstance().Dictionary;
				return d.Values;
			}
		}

		//=====================================================================
		// 全部のデータを取得
		public static TData[] AllDataToArray
		{
			get{
				var d = GetInstance().Dictionary;
				// Copies the values into a new array in the dictionary's enumeration order, so the
				// caller can keep or index it regardless of later reloads.
				TData[] data_array = new TData[d.Values.Count];
				d.Values.CopyTo(data_array, 0);
				return data_array;
			}
		}

		//=====================================================================
		/// <summary>
		/// Count Property (read only)
		/// </summary>
		public static long Count
		{
			get{
				var d = GetInstance().Dictionary;
				// The null check covers the state that Reset leaves behind.
				if(d != null) {
					return d.Count;
				}
				return 0;
			}
		}

		//=====================================================================
		/// <summary>
		/// IDがあるかどうか
		/// </summary>
		public static bool ContainsId( string idnt)
		{
			var d = GetInstance().Dictionary;
			return d.ContainsKey( idnt);
		}

		//=====================================================================
		/// <summary>
		/// Get function
		/// </summary>
		public static TData Get( string idnt)
		{
			var d = GetInstance().Dictionary;
			TData data;
			// On a missing key, clears the "check" preference, saves PlayerPrefs, logs the
			// database name and opens a warning dialog that names the database; the dialog's OK
			// handler exits the game and then throws.
			if(!d.TryGetValue( idnt, out data)) {
				PlayerPrefs.SetString("check", string.Empty);
				PlayerPrefs.Save();
				Debug.LogError("w4e DatabaseName =" + GetInstance().DatabaseName);                

                var dialog = DialogManager.Instance.CallAppliDialog(string.Format("本地数据\"{0}\"损坏，请重新进入游戏进行自动修复！", GetInstance().DatabaseName), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok,
                                                                    (  dlg,  result) => {                                                                                                                                        
                                                                        GameStateManager.ExitGame(true);                                                                
																		throw new Exception();
                                                                    }                                                                    
																,0);
                dialog.SetButtonLabel(SystemDialog.Result.Ok, "确定");
            }
            // On a miss the dialog is only opened, so the caller still receives default(TData),
            // which is null for a class.
            return data;
		}

		//=====================================================================
		/// <summary>
		/// Get-Int function
		/// </summary>
		public static TData Get( int idnt)
		{
			// Keys are strings, so an int id is converted with ToString; for example, 7 becomes
			// "7".
			return Get( idnt.ToString());
		}
	}
}
