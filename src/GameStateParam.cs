/*
 * Holds one piece of game-state data of type TData that is filled from a server message. GetServer
 * registers the holder in the shared static lists of GameStateParamManager. Only the first holder
 * for a given message type builds and sends that message, found by reflection. On success the
 * manager gives the reply to every listed holder of that type, and each reads its own property
 * through SetupData. Assigning Value records the old value, clears IsUpdate and raises OnSetup.
 */
using System;
using System.Reflection;
using Network;


/// <summary>
/// ゲーム状態に共通のパラメータ保管の抽象クラス
/// </summary>
/// <typeparam name='TData'>
/// パラメータのクラスの型
/// </typeparam>
public class GameStateParam<TData> : GameStateParamManager , IGameStateParam
	where TData : class
{
	private TData value;
	/// <summary>
	/// typeGetMessage must be a Message subclass with a property named nameGetProperty that returns
	/// a TData.
	/// </summary>
	public GameStateParam(System.Type typeGetMessage, string nameGetProperty)
	{
		this.TypeGetMessage = typeGetMessage;
		this.NameGetProperty = nameGetProperty;
		ClearData();
	}
	
	public delegate void CallbackSetup(TData value);	//!< 更新コールバック
	public event CallbackSetup OnSetup;					//!< 更新コールバック
	public System.Type TypeGetMessage { get; private set; }	//!< 取得メッセージのタイプ
	private string NameGetProperty { get; set; }		//!< 取得メッセージのプロパティ名
	public bool IsExecute { get; set; }					//!< 取得中
	/// <summary>
	/// A true value makes the next GetServer fetch again even when data exists; every assignment to
	/// Value resets it to false.
	/// </summary>
	public bool IsUpdate { get; set; }					//!< 更新する
	public TData Value			//!< 値
	{
		get { return value; }
		// PrevValue is taken before the field is overwritten, and handlers run after IsUpdate is
		// cleared.
		private set {
			this.PrevValue = this.value;
			this.value = value;
			this.IsUpdate = false;
			if( this.OnSetup != null)
			{
				this.OnSetup(this.Value);
			}
		}
	}
	public TData PrevValue { get; private set; }	//!< 前の値
	
	/// <summary>
	/// OnSetupイベント削除
	/// </summary>
	public void ResetOnSetup()
	{
		this.OnSetup = null;
	}
	/// <summary>
	/// データ削除
	/// </summary>
	public void ClearData()
	{
		this.InitialData(null);
	}
	/// <summary>
	/// データ初期化
	/// </summary>
	/// <param name='value'>
	/// 初回の値
	/// </param>
	public void InitialData(TData value)
	{
		// The field is written first, so the setter also copies the new value into PrevValue;
		// after InitialData(x), both Value and PrevValue are x.
		this.value = value;
		this.Value = value;
	}
	/// <summary>
	/// データ更新
	/// </summary>
	/// <param name='value'>
	/// 更新する値
	/// </param>
	public void UpdateData(TData value)
	{
		this.Value = value;
	}
	/// <summary>
	/// ゲーム状態リストへ登録
	/// </summary>
	/// <param name='message'>
	/// サーバーからのメッセージデータ
	/// </param>
	public void SetupData(Message message)
	{
		TData setValue = (TData)this.TypeGetMessage.InvokeMember(
			this.NameGetProperty,
			BindingFlags.GetProperty,
			null,
			message,
			null 
			);
		this.Value = setValue;
	}
	/// <summary>
	/// サーバーからデータ取得開始
	/// </summary>
	/// <param name='callback'>
	/// 処理終了callback
	/// </param>
	public void GetServer(GameStateParamManager.CallbackFinish callback = null, bool force = false)
	{
		this.GetServer(null, callback, force);
	}
	/// <summary>
	/// サーバーからデータ取得開始
	/// </summary>
	/// <param name='callbackErrorDialog'>
	/// エラー画面callback
	/// </param>	
	/// <param name='callback'>
	/// 処理終了callback
	/// </param>
	public void GetServer(Message.CallbackErrorDialog callbackErrorDialog, GameStateParamManager.CallbackFinish callback = null, bool force = false)
	{
		// The callback is registered before either early return, so it still fires when this
		// holder is skipped.
		GameStateParamManager.AddFinish(callback);
		
		if( !GameStateParamManager.AddExecute(this))
		{	// 取得中なら何もしない
			return;
		}

		// When data is present, no update is flagged and force is not set, the holder finishes at
		// once. If nothing else is fetching, the finish callbacks may run right here.
		if( !force && this.value != null && !this.IsUpdate)
		{	// データがあるなら何もしない
			GameStateParamManager.FinishExecute(this);
			return;
		}
		// 送信
		Message.Callback callback1 = (Message message) => {
			bool res = false;
			if( message.IsSuccess) {
				GameStateParamManager.SetupDataAll(message);
				res = true;
			} else {
				GameStateParamManager.isFail = true;
			}
			GameStateParamManager.FinishExecute(this);

			return res;
		};
		// The two-argument constructor is preferred. The one-argument form is used only when that
		// one is missing and no error-dialog callback was given; otherwise a missing constructor
		// throws.
		ConstructorInfo ctor = this.TypeGetMessage.GetConstructor(new Type[] { typeof(Message.Callback),typeof(Message.CallbackErrorDialog) });
		Message sendMessage;
		if(ctor == null&&callbackErrorDialog == null)
		{
			ctor = this.TypeGetMessage.GetConstructor(new Type[] { typeof(Message.Callback) });
			if(ctor == null)
			{
				throw new Exception("not found ctor( Message.Callback ) type=" + this.TypeGetMessage.Name);
			}
			sendMessage = (Message)ctor.Invoke(new object[] { callback1 });
		}
		else
		{
			if(ctor == null)
			{
				throw new Exception("not found ctor( Message.Callback, Message.CallbackErrorDialog ) type=" + this.TypeGetMessage.Name);
			}
			sendMessage = (Message)ctor.Invoke(new object[] { callback1,callbackErrorDialog });
		}
		sendMessage.Send();
	}
}
