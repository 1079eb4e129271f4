/*
 * Static bookkeeping shared by every GameStateParam: the finish callbacks, the holders in the
 * current fetch round, and a failure flag. AddExecute admits a holder and decides whether it sends
 * its own request. FinishExecute marks the holder done; once none is still fetching, it empties
 * both lists, resets the flag and calls each saved callback with the round's overall success.
 */
using System;
using System.Collections.Generic;
using Network;

/// <summary>
/// ゲーム状態に共通のパラメータ管理の抽象クラス
/// </summary>
public class GameStateParamManager
{
	public delegate void CallbackFinish(bool isSuccessAll);
	
	private static List<CallbackFinish> callbackList = new List<CallbackFinish>();

	protected static bool isFail = false;
	
	private static List<IGameStateParam> executeList = new List<IGameStateParam>();

	public static void AddFinish(CallbackFinish callback)
	{
		if(callback == null)
			return;

		// A delegate already in the list is skipped, so it runs once per round even when several
		// GetServer calls pass it.
		if(callbackList.IndexOf(callback) >= 0)
		{
			return;	
		}
		
		callbackList.Add(callback);
	}
	public static void RemoveFinish(CallbackFinish callback)
	{
		callbackList.Remove(callback);
	}
	
	public static void ClearFinish()
	{
		callbackList.Clear();
	}

	protected static bool AddExecute(IGameStateParam item)
	{
		if(executeList.IndexOf(item) >= 0)
		{	// リストにある
			return false;
		}
		
		// 取得メッセージが同じ
		bool isExecuted = false;
		System.Type typeGetMessage = item.TypeGetMessage;
		foreach(IGameStateParam p in executeList)
		{
			if(p.TypeGetMessage == typeGetMessage) {
				isExecuted = true;
				break;
			}
		}
		// Only the first holder listed for a message type gets IsExecute true and sends. Example:
		// A and B share a type, giving A true and B false, and B waits on A's reply.
		item.IsExecute = !isExecuted;
		executeList.Add(item);
		return item.IsExecute;
	}

	protected static void RemoveExecute(IGameStateParam item)
	{
		executeList.Remove(item);
	}
	
	protected static void ClearExecute()
	{
		executeList.Clear();
	}
	
	/// <summary>
	/// リストのすべての実行が終了したかどうか
	/// </summary>
	/// <returns>true.リストの実行が終了していない / false.すべてリストの実行終了した</returns>
	public static bool IsExecuteAll()
	{
		foreach(IGameStateParam p in executeList)
		{
			if(p.IsExecute)
			{	// まだ実行中
				return true;
			}
		}
		
		return false;
	}
	protected static void FinishExecute(IGameStateParam item)
	{
		// 取得終了
		item.IsExecute = false;
		
		// １つでも取得中か調べる
		if(IsExecuteAll()) {
			return;
		}
			
		// コールバック
		List<CallbackFinish> callbacks = new List<CallbackFinish>();
		// Callbacks are copied and both lists cleared before any of them runs, so a callback can
		// start a new round safely.
		callbacks.AddRange(callbackList);
		ClearFinish();
		ClearExecute();
		// Reports false if any reply in the round failed, then resets the flag for the next round.
		bool adjIsSucces = !isFail;
		isFail = false;
		foreach(CallbackFinish c in callbacks)
		{
			c(adjIsSucces);
		}
	}
	protected static void SetupDataAll(Message message)
	{
		// Matching uses the reply's runtime type, the same type the sender constructed.
		System.Type typeGetMessage = message.GetType();
		foreach(IGameStateParam p in executeList)
		{	// 取得メッセージが同じ
			if(p.TypeGetMessage == typeGetMessage)
			{
				p.SetupData(message);
			}
		}
	}
}
