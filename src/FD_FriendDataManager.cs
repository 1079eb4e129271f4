/*
 * Keeps the client's friend, search and activity lists and sends the friendship network requests,
 * with every reply coming back through one handler. Each request method stores the caller's
 * delegate in a shared field, builds a message whose reply handler is CallbackMessage, and sends
 * it. CallbackMessage picks a checker by command; the checker maps the reply's flags to RESULT,
 * refreshes a list or the GameStateManager user data, and then the stored delegate is called with
 * the result. Because callback and listType are single fields, a request sent before an earlier
 * reply arrives replaces the earlier caller's delegate. The component registers itself as a static
 * singleton reachable through GetInstance.
 */
using UnityEngine;
using System.Collections.Generic;

public class FD_FriendDataManager : MonoBehaviour {

	// callback
    public delegate void Callback ( RESULT _result );
    /// <summary>
    /// Set by most request methods and called by CallbackMessage after every reply, whatever its
    /// command. It is not cleared after being called, so a later reply (for example one from
    /// UpdateFriendList, which leaves it unchanged) calls whichever delegate was stored last.
    /// </summary>
    private Callback callback = null;

    // callback
    public delegate void CallbackGreeting( RESULT _result, int _old_point, int _new_point );
    /// <summary>
    /// Set only by Greeting and called from CheckCallBackGreeting with the greeting points before
    /// and after the reply; no other request clears it.
    /// </summary>
    private CallbackGreeting callbackGreeting = null;

    // singleton
    private static FD_FriendDataManager instance = null;

    // data
    public List<FriendData> friendDataList = new List<FriendData>();
    /// <summary>
    /// Filled either from friend candidates (wrapped as STATUS_INITIAL) or from the filtered
    /// friendship reply, which keeps the states the server gave.
    /// </summary>
    public List<FriendData> searchDataList = new List<FriendData>();
    /// <summary>
    /// Replaced by reference when an activity reply succeeds, so it then is the message's own list
    /// object.
    /// </summary>
    public List<ActivityData> historyDataList = new List<ActivityData>();

    public List<FriendData> friendList = new List<FriendData>();
    public List<FriendData> invitingList = new List<FriendData>();
    public List<FriendData> invitedList = new List<FriendData>();
    /// <summary>
    /// Records which list the last match-stats request was built from, so the reply handler knows
    /// where to write the returned states.
    /// </summary>
    private LIST_TYPE listType;
    
    /// <summary>
    /// Holds the scene created by StartT2MissionClear so that CallbackTutorial2 can destroy it.
    /// </summary>
    private Tutorial2Scene objectT2scene = null;

    /// <summary>
    /// The first instance claims the static slot; any later copy destroys its own GameObject and
    /// returns before touching the slot, so only one manager holds the data.
    /// </summary>
    void Awake()
    {
        // singleton
        // only one exists
        if (instance != null)
        {
            // destroy myself
            DestroyObject(this.gameObject);
            return;
        }

        // make singleton
        instance = this;
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// The slot is cleared only when the registered instance is destroyed, so destroying a rejected
    /// duplicate leaves the live manager reachable.
    /// </summary>
    public void OnDestroy()
    {
        // singleton

        // me
        if (instance == this)
        {
            // destroy
            instance = null;
        }
    }


    // 状態
    public enum RESULT
    {
        SUCCESS,               // 成功
        NOT_FOUND,             // 見つからない
        ALREADY_SEARCH,        // 検索済み
        ALREADY_SEND,          // 挨拶済み
        ALREADY_FRIEND,        // すでにフレンド
        NOT_FRIEND,            // フレンドでない
        ALREADY_INVITING,      // すでに招待している
        ALREADY_INVITED,       // すでに招待されている
        TARGET_OVER,           // 申請相手が上限オーバー
        INVITER_OVER,          // 申請自分が上限オーバー
        INVALID_STATE,         // 不正なステータス
        /// <summary>
        /// Each checker starts from ERROR and keeps it when the reply failed without any flag it
        /// tests; CallbackMessage returns false only for this value.
        /// </summary>
        ERROR,                 // エラー
    }

    // リストタイプ
    public enum LIST_TYPE
    {
        /// <summary>
        /// Stored in listType to choose the target list for match-stats replies.
        /// </summary>
        FRIEND,
        HISTORY,
        SEARCH
    }

    // singleton
    // instance
    public static FD_FriendDataManager GetInstance()
    {
        // Null before any instance has run Awake, and again after the registered instance is
        // destroyed.
        return instance;
    }

    /// <summary>
    /// Does not touch callback, so the reply still rebuilds friendDataList and the user data, but
    /// the delegate that fires is whatever an earlier request left behind, if any.
    /// </summary>
    public void UpdateFriendList()
    {
        // 通信でフレンドリストを取得する
        Network.MessageGetFriendships message = new Network.MessageGetFriendships( CallbackMessage );

        message.Send();
    }

    /// <summary>
    /// The reply goes to CheckCallBackGetFriendships unless its filter_type is 1.
    /// </summary>
    public void GetFriendships(Callback _callback)
    {
        DebugTool.Log("GetFriendships");
        
        callback = _callback;

        // 通信でフレンドリストを取得する
        Network.MessageGetFriendships message = new Network.MessageGetFriendships( CallbackMessage );
        
        message.Send();
    }

    /// <summary>
    /// The extra arguments go to the message; a reply whose filter_type is 1 fills searchDataList
    /// rather than friendDataList.
    /// </summary>
    public void GetFriendships_Invite(Callback _callback, string _filter_value)
    {
        DebugTool.Log("GetFriendships_Invite");
        
        callback = _callback;

        // 通信でフレンドリストを取得する
        Network.MessageGetFriendships message = new Network.MessageGetFriendships( CallbackMessage, 1, _filter_value);
        
        message.Send();
    }

	/// <summary>
	/// On success the reply replaces searchDataList with the candidates ordered newest played_at
	/// first.
	/// </summary>
	public void GetFriendCandidates( Callback _callback, int _type, string _value )
	{
        DebugTool.Log("GetFriendCandidates");

        callback = _callback;
		// 通信でフレンド候補リストを取得する
		Network.MessageGetFriendCandidates message = new Network.MessageGetFriendCandidates( CallbackMessage, _type, _value );

		message.Send();
	}

    /// <summary>
    /// A successful reply only refreshes the player's own user data; friendDataList is not edited
    /// here and changes only on a later friendship fetch or a direct edit such as
    /// RemoveFriendDataFromID.
    /// </summary>
    public void ProposeFriendships( int _id, Callback _callback )
    {
        DebugTool.Log("ProposeFriendships:"+_id);
        
        callback = _callback;

        // 通信でフレンド申請を送信する
        Network.MessageProposeFriendships message = new Network.MessageProposeFriendships( CallbackMessage, _id );

        message.Send();
    }

    /// <summary>
    /// The reply handler refreshes the user data without carrying over the local tutorial2 object.
    /// </summary>
    public void ProposeCancelFriendships( int _id, Callback _callback )
    {
        DebugTool.Log("ProposeCancelFriendships:"+_id);

        callback = _callback;

        // 通信でフレンド申請キャンセルを送信する
        Network.MessageWithdrawFriendshipProposals message = new Network.MessageWithdrawFriendshipProposals( CallbackMessage, _id );

        message.Send();
    }

    /// <summary>
    /// As with withdrawal, only the user data is refreshed, again without carrying over tutorial2.
    /// </summary>
    public void CancelFriendships( int _id, Callback _callback )
    {
        DebugTool.Log("CancelFriendships:"+_id);

        callback = _callback;

        // 通信でフレンド解除を送信する
        Network.MessageCancelFriendships message = new Network.MessageCancelFriendships( CallbackMessage, _id );

        message.Send();
    }

    /// <summary>
    /// Besides the user data, a successful reply also pushes the new invited count to
    /// GameStateManager.
    /// </summary>
    public void AcceptFriendshipProposals( int _id, Callback _callback )
    {
        DebugTool.Log("AcceptFriendshipProposals:"+_id);

        callback = _callback;

        // 通信でフレンド申請を承認する
        Network.MessageAcceptFriendshipProposals message = new Network.MessageAcceptFriendshipProposals( CallbackMessage, _id );

        message.Send();
    }

    /// <summary>
    /// Handled like acceptance: the user data and the invited count are refreshed.
    /// </summary>
    public void DeclineFriendshipProposals( int _id, Callback _callback )
    {
        DebugTool.Log("DeclineFriendshipProposals:"+_id);
        
        callback = _callback;

        // 通信でフレンド申請を拒否する
        Network.MessageDeclineFriendshipProposals message = new Network.MessageDeclineFriendshipProposals( CallbackMessage, _id );

        message.Send();
    }

    
    /// <summary>
    /// The result arrives through callbackGreeting together with the greeting points before and
    /// after, rather than through callback.
    /// </summary>
    public void Greeting( int _id, int _commentid, CallbackGreeting _callback )
    {
        DebugTool.Log("Greeting:"+_id);

        callbackGreeting = _callback;
        // Cleared so that CallbackMessage does not also fire the previous request's delegate when
        // the greeting reply arrives.
        callback = null;

        // 通信であいさつを送信する
        Network.MessageGreeting message = new Network.MessageGreeting( CallbackMessage, _id, _commentid );

        message.Send();
    }
    
    /// <summary>
    /// With an empty friend list nothing is sent and the caller gets SUCCESS at once; otherwise the
    /// whole list goes into the request.
    /// </summary>
    public void GetFriendMatchStats(Callback _callback)
    {
        if(friendDataList.Count > 0)
        {
            // フレンズカリーグ戦績取得
            Network.MessageGetLeagueMatchStatsOfUsers message = new Network.MessageGetLeagueMatchStatsOfUsers( CallbackMessage, friendDataList );

            message.Send();
            // Tells CheckCallBackGetLeagueMatchState to write the returned states into
            // friendDataList.
            listType = LIST_TYPE.FRIEND;
            callback = _callback;
        }
        else
        {
            if(_callback != null){ _callback(RESULT.SUCCESS); }
        }
    }
    
    public void GetSearchMatchStats(Callback _callback)
    {
        if(searchDataList.Count > 0)
        {
            // フレンズカリーグ戦績取得
            Network.MessageGetLeagueMatchStatsOfUsers message = new Network.MessageGetLeagueMatchStatsOfUsers( CallbackMessage, searchDataList );

            message.Send();
            // Tells the reply handler to write the returned states into searchDataList.
            listType = LIST_TYPE.SEARCH;
            callback = _callback;
        }
        else
        {
            if(_callback != null){ _callback(RESULT.SUCCESS); }
        }
    }
    
    public void GetHistoryMatchStats(Callback _callback)
    {
        
    }

    /// <summary>
    /// On success the reply replaces historyDataList.
    /// </summary>
    public void GetActivities(Callback _callback)
    {
        DebugTool.Log("GetActivities");
        
        callback = _callback;

        // 対戦履歴取得
        Network.MessageGetActivity message = new Network.MessageGetActivity( CallbackMessage );
        
        message.Send();
    }
    
    // メッセージコールバック
    private bool CallbackMessage( Network.Message message )
    {
        DebugTool.Log( "FD_FriendDataManager CallbackMessage " + message.IsSuccess );

        // This starting value survives only when the checker's result is discarded (league stats,
        // activity) or the command is unknown; for example, a failed activity reply reports ERROR
        // and a successful one SUCCESS.
        RESULT ret = RESULT.SUCCESS;
        if ( message.IsSuccess == false )
        {
            ret = RESULT.ERROR;

        }

        switch ( message.Command )
        {
        case Network.Command.GetFriendCandidates:               // フレンド候補取得
            ret = CheckCallBackGetFriendCandidates( message );
            break;

        case Network.Command.GetFriendships:                    // フレンドフレンド取得
            
            Network.MessageGetFriendships msgGetFriendships = (Network.MessageGetFriendships)message;
            // A filter_type of 1 sends the reply to the invite checker, which fills the search
            // list; any other value rebuilds the friend list.
            if(msgGetFriendships.filter_type == 1)
            {
                ret = CheckCallBackGetFriendships_Invite( message );
            }
            else{
                ret = CheckCallBackGetFriendships( message );
            }
            break;

        case Network.Command.ProposeFriendships:                // フレンド申請
            ret = CheckCallBackProposeFriendships( message );
            break;

        case Network.Command.WithdrawFriendshipProposals:       // フレンド申請キャンセル
            ret = CheckCallBackWithdrawFriendshipProposals( message );
            break;

        case Network.Command.CancelFriendships:                 // フレンド解除
            ret = CheckCallBackCancelFriendships( message );
            break;

        case Network.Command.AcceptFriendshipProposals:         // フレンド承認
            ret = CheckCallBackAcceptFriendshipProposals( message );
            break;

        case Network.Command.DeclineFriendshipProposals:        // フレンド拒否
            ret = CheckCallBackDeclineFriendshipProposals( message );
            break;
                
        case Network.Command.Greeting:                          // あいさつ
            ret = CheckCallBackGreeting( message );
            break;

        case Network.Command.GetLeagueMatchStatsOfUsers:        // フレンズカリーグ成績取得
            // The return value is ignored; the result reported is the IsSuccess-based value set
            // above.
            CheckCallBackGetLeagueMatchState( message );
            break;

        case Network.Command.GetActivity:                       // 対戦履歴取得
            CheckCallBackGetActivity( message );
            break;

        default:
            DebugTool.Log(message.Command.ToString());
            break;
        }

        DebugTool.Log("ret: "+ret.ToString());
        
        // Fires for every command, including unknown ones; after Greeting it is null unless set
        // again before the reply.
        if(callback != null)
        {
            callback(ret);
        }
        
        return (ret != RESULT.ERROR);
    }

	/// <summary>
	/// On failure the flags are tested in a fixed order and the first one set decides the result,
	/// so a reply carrying two flags reports only the earlier one.
	/// </summary>
	private RESULT CheckCallBackGetFriendCandidates( Network.Message _message )
	{
		Network.MessageGetFriendCandidates message = (Network.MessageGetFriendCandidates)_message;

        RESULT ret = RESULT.ERROR;

        if(message.IsSuccess)
        {
			// Candidates without played_at are dropped by the sort and never reach the search
			// list.
			SetSearchList ( SortUserList_Played_At(message.Candidates.ToArray()) );

            ret = RESULT.SUCCESS;
        }
        else if(message.IsAlreadyFriend)
        {
            ret = RESULT.ALREADY_FRIEND;
        }
        else if(message.IsNotFriend)
        {
            ret = RESULT.NOT_FRIEND;
        }
        else if(message.IsAlreadyInviting)
        {
            ret = RESULT.ALREADY_INVITING;
        }
        else if(message.IsAlreadyInvited)
        {
            ret = RESULT.ALREADY_INVITED;
        }
        else if(message.IsTargetReachedMaxNumFriend)
        {
            ret = RESULT.TARGET_OVER;
        }
        else if(message.IsInviterReachedMaxNumFriend)
        {
            ret = RESULT.INVITER_OVER;
        }
        else if(message.IsInvalidFriendState)
        {
            ret = RESULT.INVALID_STATE;
        }

        return ret;
    }

    // フレンズプレイ相手選択用
    // 最新の対戦が後ろになってしまうため、一旦配列を反転させる 2014.11.17
    private UserData[] SortUserList_Played_At( UserData[] _list )
    {
        // Null in gives null out; SetSearchList then just empties the search list.
        if(_list == null){
            return null;
        }

        List<UserData> retlist = new List<UserData>();

        int count = _list.Length;

        // An empty input gives an empty array, not null.
        if(count == 0){
            return retlist.ToArray();
        }

        // データがあるかのチェック
        List<UserData> list = new List<UserData>();
        for(int i=0; i<count; i++){
            if(_list[i].played_at != null){
                list.Add( _list[i] );
            }
        }

        count = list.Count;
        if(count == 0){
            return retlist.ToArray();
        }

        // Times are measured in seconds from this base date; a played_at earlier than it gives a
        // negative value.
        System.DateTime baseDate = System.DateTime.Parse("2012-01-01 00:00:00");

        float[] pats = new float[ count ]; 
        for(int i=0; i<count; i++){
            // DateTime.Parse throws FormatException on an unparsable played_at, which would
            // propagate out of the reply handler.
            System.DateTime dt = System.DateTime.Parse( list[i].played_at );
            System.TimeSpan ts = dt - baseDate;
            // A float holds about seven significant digits, so at roughly 100 million seconds two
            // plays a few seconds apart can compare equal; on a tie the earlier index wins because
            // the comparison below is strict.
            pats[i] = (float)ts.TotalSeconds;
        }

        int maxindex;
        for(int i=0; i<count; i++){
            maxindex = -1;
            for(int j=0; j<count; j++){
                // A negative value marks an entry already taken, so an entry dated before the base
                // date is also never picked and is left out of the result.
                if(pats[j] >= 0){
                    if(maxindex == -1){
                        maxindex = j;
                    }
                    else if(pats[j] > pats[maxindex]){
                        maxindex = j;
                    }
                }
            }
            if(maxindex >= 0){
                retlist.Add(list[maxindex]);
                // Marking the picked entry as taken keeps the next pass from choosing it again.
                pats[maxindex] = -1;
            }
        }
        

        return retlist.ToArray();
    }
    
    /// <summary>
    /// On success the friend list is rebuilt from the three groups and, when the reply carries the
    /// player's data, that data is merged in, the invited count is refreshed and the
    /// cooperative-mission clear check runs.
    /// </summary>
    private RESULT CheckCallBackGetFriendships( Network.Message _message )
    {
        Network.MessageGetFriendships message = (Network.MessageGetFriendships)_message;

        RESULT ret = RESULT.ERROR;


        if(message.IsSuccess)
        {
			SetFriendList ( message.Friends.ToArray(), message.Inviting.ToArray(),  message.Invited.ToArray() );
            if(message.MyData != null)
            {
                // T2データはローカルで管理してる分を使う
                UserData local_user = GameStateManager.UserData.Value;
				// The existing tutorial2 object is filled via CopyFrom before UpdateData and
				// reassigned after it, so Value.tutorial2 ends up being the previously held
				// instance, refreshed, rather than the reply's instance.
				local_user.tutorial2.CopyFrom(message.MyData.tutorial2);
                GameStateManager.UserData.UpdateData( message.MyData );
                // Read after UpdateData so the count comes from the reply.
                GameStateManager.SetInvitedNum( GameStateManager.UserData.Value.friend_invited_count );
                GameStateManager.UserData.Value.tutorial2 = local_user.tutorial2;

                // Runs after tutorial2 is put back, since the check reads Value.tutorial2.
                StartT2MissionClear();
            }

            ret = RESULT.SUCCESS;
        }
        else if(message.IsAlreadyFriend)
        {
            ret = RESULT.ALREADY_FRIEND;
        }
        else if(message.IsNotFriend)
        {
            ret = RESULT.NOT_FRIEND;
        }
        else if(message.IsAlreadyInviting)
        {
            ret = RESULT.ALREADY_INVITING;
        }
        else if(message.IsAlreadyInvited)
        {
            ret = RESULT.ALREADY_INVITED;
        }
        else if(message.IsTargetReachedMaxNumFriend)
        {
            ret = RESULT.TARGET_OVER;
        }
        else if(message.IsInviterReachedMaxNumFriend)
        {
            ret = RESULT.INVITER_OVER;
        }
        else if(message.IsInvalidFriendState)
        {
            ret = RESULT.INVALID_STATE;
        }
        
        return ret;
    }
    
    /// <summary>
    /// On success only one status group is used: the first non-empty one of Friends, Inviting and
    /// Invited, else Initial. Example: with no friends and one inviting entry, the search list
    /// holds just that entry.
    /// </summary>
    private RESULT CheckCallBackGetFriendships_Invite( Network.Message _message )
    {
        Network.MessageGetFriendships message = (Network.MessageGetFriendships)_message;

        RESULT ret = RESULT.ERROR;


        if(message.IsSuccess)
        {
            // ステータス的に存在するほうを入れる
            List<FriendData> list = null;
            if(message.Friends.Count > 0){
                list = message.Friends;
            }
            else if(message.Inviting.Count > 0){
                list = message.Inviting;
            }
            else if(message.Invited.Count > 0){
                list = message.Invited;
            }
            else{
                // ステータスDBにIDが無い場合は検索だけして招待可能ステータスを返す
                list = message.Initial;
            }
            // Uses the FriendData overload, so the entries keep the states in the reply instead of
            // being wrapped as STATUS_INITIAL.
            SetSearchList ( list.ToArray() );

            ret = RESULT.SUCCESS;
        }
        else if(message.IsAlreadyFriend)
        {
            ret = RESULT.ALREADY_FRIEND;
        }
        else if(message.IsNotFriend)
        {
            ret = RESULT.NOT_FRIEND;
        }
        else if(message.IsAlreadyInviting)
        {
            ret = RESULT.ALREADY_INVITING;
        }
        else if(message.IsAlreadyInvited)
        {
            ret = RESULT.ALREADY_INVITED;
        }
        else if(message.IsTargetReachedMaxNumFriend)
        {
            ret = RESULT.TARGET_OVER;
        }
        else if(message.IsInviterReachedMaxNumFriend)
        {
            ret = RESULT.INVITER_OVER;
        }
        else if(message.IsInvalidFriendState)
        {
            ret = RESULT.INVALID_STATE;
        }

        return ret;
    }

    /// <summary>
    /// On success the player's data is merged with the same tutorial2 carry-over as the friendship
    /// list, but the invited count is not refreshed.
    /// </summary>
    private RESULT CheckCallBackProposeFriendships( Network.Message _message )
    {
        Network.MessageProposeFriendships message = (Network.MessageProposeFriendships)_message;

        RESULT ret = RESULT.ERROR;

        if(message.IsSuccess)
        {
            if(message.MyData != null)
            {
                // T2データはローカルで管理してる分を使う
                UserData local_user = GameStateManager.UserData.Value;
				local_user.tutorial2.CopyFrom(message.MyData.tutorial2);
                GameStateManager.UserData.UpdateData( message.MyData );
                GameStateManager.UserData.Value.tutorial2 = local_user.tutorial2;
            }
            
            ret = RESULT.SUCCESS;
        }
        else if(message.IsAlreadyFriend)
        {
            ret = RESULT.ALREADY_FRIEND;
        }
        else if(message.IsNotFriend)
        {
            ret = RESULT.NOT_FRIEND;
        }
        else if(message.IsAlreadyInviting)
        {
            ret = RESULT.ALREADY_INVITING;
        }
        else if(message.IsAlreadyInvited)
        {
            ret = RESULT.ALREADY_INVITED;
        }
        else if(message.IsTargetReachedMaxNumFriend)
        {
            ret = RESULT.TARGET_OVER;
        }
        else if(message.IsInviterReachedMaxNumFriend)
        {
            ret = RESULT.INVITER_OVER;
        }
        else if(message.IsInvalidFriendState)
        {
            ret = RESULT.INVALID_STATE;
        }

        return ret;
    }

    private RESULT CheckCallBackWithdrawFriendshipProposals( Network.Message _message )
    {
        // Unlike the propose and friendship-list handlers, tutorial2 is not carried over, so
        // Value.tutorial2 is whatever UpdateData leaves.
        Network.MessageWithdrawFriendshipProposals message = (Network.MessageWithdrawFriendshipProposals)_message;

        RESULT ret = RESULT.ERROR;

        if(message.IsSuccess)
        {
            if(message.MyData != null)
            {
                GameStateManager.UserData.UpdateData( message.MyData );
            }
            
            ret = RESULT.SUCCESS;
        }
        else if(message.IsAlreadyFriend)
        {
            ret = RESULT.ALREADY_FRIEND;
        }
        else if(message.IsNotFriend)
        {
            ret = RESULT.NOT_FRIEND;
        }
        else if(message.IsAlreadyInviting)
        {
            ret = RESULT.ALREADY_INVITING;
        }
        else if(message.IsAlreadyInvited)
        {
            ret = RESULT.ALREADY_INVITED;
        }
        else if(message.IsTargetReachedMaxNumFriend)
        {
            ret = RESULT.TARGET_OVER;
        }
        else if(message.IsInviterReachedMaxNumFriend)
        {
            ret = RESULT.INVITER_OVER;
        }
        else if(message.IsInvalidFriendState)
        {
            ret = RESULT.INVALID_STATE;
        }

        return ret;
    }
    
    /// <summary>
    /// Same handling as withdrawal: only the user data is refreshed.
    /// </summary>
    private RESULT CheckCallBackCancelFriendships( Network.Message _message )
    {
        Network.MessageCancelFriendships message = (Network.MessageCancelFriendships)_message;

        RESULT ret = RESULT.ERROR;

        if(message.IsSuccess)
        {
            if(message.MyData != null)
            {
                GameStateManager.UserData.UpdateData( message.MyData );
            }
            
            ret = RESULT.SUCCESS;
        }
        else if(message.IsAlreadyFriend)
        {
            ret = RESULT.ALREADY_FRIEND;
        }
        else if(message.IsNotFriend)
        {
            ret = RESULT.NOT_FRIEND;
        }
        else if(message.IsAlreadyInviting)
        {
            ret = RESULT.ALREADY_INVITING;
        }
        else if(message.IsAlreadyInvited)
        {
            ret = RESULT.ALREADY_INVITED;
        }
        else if(message.IsTargetReachedMaxNumFriend)
        {
            ret = RESULT.TARGET_OVER;
        }
        else if(message.IsInviterReachedMaxNumFriend)
        {
            ret = RESULT.INVITER_OVER;
        }
        else if(message.IsInvalidFriendState)
        {
            ret = RESULT.INVALID_STATE;
        }

        return ret;
    }

    /// <summary>
    /// Refreshes the user data, then the invited count from it, since accepting changes the pending
    /// count.
    /// </summary>
    private RESULT CheckCallBackAcceptFriendshipProposals( Network.Message _message )
    {
        Network.MessageAcceptFriendshipProposals message = (Network.MessageAcceptFriendshipProposals)_message;

        RESULT ret = RESULT.ERROR;

        if(message.IsSuccess)
        {
            if(message.MyData != null)
            {
                GameStateManager.UserData.UpdateData( message.MyData );
                GameStateManager.SetInvitedNum(GameStateManager.UserData.Value.friend_invited_count);
            }
            
            ret = RESULT.SUCCESS;
        }
        else if(message.IsAlreadyFriend)
        {
            ret = RESULT.ALREADY_FRIEND;
        }
        else if(message.IsNotFriend)
        {
            ret = RESULT.NOT_FRIEND;
        }
        else if(message.IsAlreadyInviting)
        {
            ret = RESULT.ALREADY_INVITING;
        }
        else if(message.IsAlreadyInvited)
        {
            ret = RESULT.ALREADY_INVITED;
        }
        else if(message.IsTargetReachedMaxNumFriend)
        {
            ret = RESULT.TARGET_OVER;
        }
        else if(message.IsInviterReachedMaxNumFriend)
        {
            ret = RESULT.INVITER_OVER;
        }
        else if(message.IsInvalidFriendState)
        {
            ret = RESULT.INVALID_STATE;
        }

        return ret;
    }

    /// <summary>
    /// Same handling as acceptance.
    /// </summary>
    private RESULT CheckCallBackDeclineFriendshipProposals( Network.Message _message )
    {
        Network.MessageDeclineFriendshipProposals message = (Network.MessageDeclineFriendshipProposals)_message;

        RESULT ret = RESULT.ERROR;

        if(message.IsSuccess)
        {
            if(message.MyData != null)
            {
                GameStateManager.UserData.UpdateData( message.MyData );
                GameStateManager.SetInvitedNum(GameStateManager.UserData.Value.friend_invited_count);
            }
            
            ret = RESULT.SUCCESS;
        }
        else if(message.IsAlreadyFriend)
        {
            ret = RESULT.ALREADY_FRIEND;
        }
        else if(message.IsNotFriend)
        {
            ret = RESULT.NOT_FRIEND;
        }
        else if(message.IsAlreadyInviting)
        {
            ret = RESULT.ALREADY_INVITING;
        }
        else if(message.IsAlreadyInvited)
        {
            ret = RESULT.ALREADY_INVITED;
        }
        else if(message.IsTargetReachedMaxNumFriend)
        {
            ret = RESULT.TARGET_OVER;
        }
        else if(message.IsInviterReachedMaxNumFriend)
        {
            ret = RESULT.INVITER_OVER;
        }
        else if(message.IsInvalidFriendState)
        {
            ret = RESULT.INVALID_STATE;
        }
        
        return ret;
    }

    /// <summary>
    /// Handles the greeting reply and calls callbackGreeting itself; on failure, or when either
    /// user record is missing, it reports points of 0 and 0. Only IsAlreadySend is mapped; every
    /// other failure stays ERROR.
    /// </summary>
    private RESULT CheckCallBackGreeting( Network.Message _message )
    {
        Network.MessageGreeting message = (Network.MessageGreeting)_message;

        RESULT ret = RESULT.ERROR;
        int greeting_point=0;
        int new_greeting_point=0;

        if(message.IsSuccess)
        {
            ret = RESULT.SUCCESS;

            UserData local_user = GameStateManager.UserData.Value;
            UserData res_user = message.MyData;

            if(local_user != null && res_user != null)
            {
                // The local tutorial2 instance is refreshed from the reply and put back after
                // UpdateData, keeping the same object in the user data.
                Tutorial2State t2_state = local_user.tutorial2;
                t2_state.CopyFrom( res_user.tutorial2 );

                // Read before UpdateData so the old value is kept whichever way UpdateData changes
                // the local record.
                greeting_point = local_user.greeting_point;
                new_greeting_point = res_user.greeting_point;

                GameStateManager.UserData.UpdateData(res_user);
                GameStateManager.UserData.Value.tutorial2 = t2_state;

                // アイテム管理も更新
                int item_id = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("FRIEND_POINT_ITEM_ID").intValue;

                // The item stack follows the change in points. Example: from 30 to 45 adds 15;
                // from 45 to 40 removes 5; no change leaves the stack alone.
                if(new_greeting_point > greeting_point)
                {
                    // 増えてる
                    GameStateManager.IncItemStack(item_id,new_greeting_point-greeting_point);
                }
                else if(new_greeting_point < greeting_point)
                {
                    // 減ってる
                    GameStateManager.DecItemStack(item_id,greeting_point-new_greeting_point);
                }

                DebugTool.Log("greeting users:"+GameStateManager.UserData.Value.greeted_list);
                DebugTool.Log("end");


                // A FriendScene takes precedence; the RepresentationGameScene button is refreshed
                // only when no FriendScene exists.
                FriendScene fscene = FindObjectOfType(typeof(FriendScene)) as FriendScene;
                if( fscene != null )
                {
                    fscene.SetupGreeingButton();
                }
                else
                {
                    RepresentationGameScene rScene = (RepresentationGameScene)FindObjectOfType(typeof(RepresentationGameScene));
                    if( rScene != null )
                    {
                        rScene.SetupGreeingButton();
                    }
                }
            }
            else{
                DebugTool.Log("no userdata");
            }

        }
        else if(message.IsAlreadySend)
        {
            ret = RESULT.ALREADY_SEND;
        }

        // Called here, before CallbackMessage calls its own delegate, and not cleared afterwards.
        if(callbackGreeting != null)
        {
            callbackGreeting(ret,greeting_point,new_greeting_point);
        }

        return ret;
    }

    /// <summary>
    /// Copies each returned state onto the entry with the same user id in the list chosen by
    /// listType. UserIDs and States are read as parallel lists, so States needs at least as many
    /// entries as UserIDs. Ids not found in the list are skipped.
    /// </summary>
    private RESULT CheckCallBackGetLeagueMatchState( Network.Message _message )
    {
        DebugTool.Log("CheckCallBackGetLeagueMatchState");
        Network.MessageGetLeagueMatchStatsOfUsers message = (Network.MessageGetLeagueMatchStatsOfUsers)_message;

        RESULT ret = RESULT.ERROR;

        if(message.IsSuccess)
        {
            List<int> ids = message.UserIDs;
            List<Dictionary<int,LeagueMatchState>> member_state = message.States;

            // listType is whatever the most recent match-stats request set; if the list was
            // replaced before the reply arrived, ids that are no longer present are ignored.
            if(listType == LIST_TYPE.FRIEND)
            {
                for(int i=0; i<ids.Count; i++)
                {
                    int id = ids[i];
                    for(int j=0; j<friendDataList.Count; j++)
                    {
                        if(id == friendDataList[j].UserData.id){
                            friendDataList[j].MacthState = member_state[i];
                            // Only the first entry with a matching id is updated.
                            break;
                        }
                    }
                }
            }
            else if(listType == LIST_TYPE.SEARCH)
            {
                for(int i=0; i<ids.Count; i++)
                {
                    int id = ids[i];
                    for(int j=0; j<searchDataList.Count; j++)
                    {
                        if(id == searchDataList[j].UserData.id){
                            searchDataList[j].MacthState = member_state[i];
                            break;
                        }
                    }
                }
            }
            else if(listType == LIST_TYPE.HISTORY)
            {
            }

            ret = RESULT.SUCCESS;
        }

        return ret;
    }

    /// <summary>
    /// Only a successful reply changes the history list; a failure leaves the old list in place.
    /// </summary>
    private RESULT CheckCallBackGetActivity( Network.Message _message )
    {
        Network.MessageGetActivity message = (Network.MessageGetActivity)_message;

        RESULT ret = RESULT.ERROR;

        if(message.IsSuccess)
        {
            // 対戦履歴セット
            historyDataList = message.Activities;

            ret = RESULT.SUCCESS;
        }

        return ret;
    }


    public FriendData GetFriendData(int _index)
    {
        // List indexing throws ArgumentOutOfRangeException for an index outside 0 to Count minus
        // 1.
        return friendDataList[_index];
    }

    public FriendData[] GetFriendDataArray()
    {
        // ToArray copies the list, so later changes to the list do not change the returned array.
        return friendDataList.ToArray();
    }

    public void AddFriendData(FriendData _data)
    {
        friendDataList.Add(_data);
    }

    public void RemoveFriendData(int _index)
    {
        DebugTool.Log("RemoveFriendData:"+_index);
        friendDataList.RemoveAt(_index);
    }
    
    /// <summary>
    /// Removes only the first entry with the id; does nothing when none matches.
    /// </summary>
    public void RemoveFriendDataFromID(int _id)
    {
        for(int i=0; i<friendDataList.Count; i++)
        {
            if(friendDataList[i].UserData.id == _id)
            {
                friendDataList.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// A null array leaves the list empty.
    /// </summary>
    public void SetFriendList(FriendData[] _list)
    {
        friendDataList.Clear();

        if(_list != null)
        {
            for(int i=0; i<_list.Length; i++)
            {
                friendDataList.Add(_list[i]);
            }
        }
    }

	/// <summary>
	/// Groups are appended in the order invited, inviting, friends, and null groups are skipped.
	/// Example: 2 invited, 1 inviting and 3 friends occupy indexes 0 to 1, 2 and 3 to 5.
	/// </summary>
	public void SetFriendList(FriendData[] _friend, FriendData[] _inviting, FriendData[] _invited)
	{
        DebugTool.Log("SetFriendList");
		friendDataList.Clear();

        if(_invited != null)
        {
            for(int i=0; i<_invited.Length; i++)
            {
                DebugTool.Log("_invited:"+i);
                friendDataList.Add(_invited[i]);
            }
        }
        if(_inviting != null)
        {
            for(int i=0; i<_inviting.Length; i++)
            {
                DebugTool.Log("_inviting:"+i);
                friendDataList.Add(_inviting[i]);
            }
        }
        if(_friend != null)
        {
            for(int i=0; i<_friend.Length; i++)
            {
                DebugTool.Log("_friend:"+i);
                friendDataList.Add(_friend[i]);
            }
        }
	}

    public FriendData GetSearchData(int _index)
    {
        return searchDataList[_index];
    }
    
    public FriendData[] GetSearchDataArray()
    {
        return searchDataList.ToArray();
    }
    
    public void AddSearchData(FriendData _data)
    {
        searchDataList.Add(_data);
    }
    
    public void RemoveSearchData(int _index)
    {
        searchDataList.RemoveAt(_index);
    }

    public void SetSearchList(FriendData[] _list)
    {
        searchDataList.Clear();

        if(_list != null)
        {
            for(int i=0; i<_list.Length; i++)
            {
                searchDataList.Add(_list[i]);
            }
        }
    }

	/// <summary>
	/// Each user is wrapped in a new FriendData with STATUS_INITIAL; a null array leaves the list
	/// empty.
	/// </summary>
	public void SetSearchList(UserData[] _list)
	{
		searchDataList.Clear();

        if(_list != null)
        {
            for(int i=0; i<_list.Length; i++)
            {
				FriendData data = new FriendData( _list[i], FriendData.STATE.STATUS_INITIAL, null, false );
                searchDataList.Add( data );
            }
        }
	}

    public ActivityData GetHistoryData(int _index)
    {
        return historyDataList[_index];
    }
    
    public ActivityData[] GetHistoryDataArray()
    {
        return historyDataList.ToArray();
    }
    
    public void AddHistoryData(ActivityData _data)
    {
        historyDataList.Add(_data);
    }
    
    public void RemoveHistoryData(int _index)
    {
        historyDataList.RemoveAt(_index);
    }

    /// <summary>
    /// Copies the elements into the current list object instead of replacing the reference.
    /// </summary>
    public void SetHistoryList(ActivityData[] _list)
    {
        historyDataList.Clear();
        
        if(_list != null)
        {
            for(int i=0; i<_list.Length; i++)
            {
                historyDataList.Add(_list[i]);
            }
        }
    }
    
    // 協力プレイミッションのクリア判定
    private bool StartT2MissionClear()
    {
		bool ret = false;

		UserData userData = GameStateManager.UserData.Value;

		if (userData != null && userData.tutorial2.progress == 1) {
			// 仮対応。進捗が1の時だけ判定
			if (userData.tutorial2.IsClear ()) {
				Object prefabFile = Resources.Load (Tutorial2Scene.PREFAB_PATH);
				
				GameObject.Instantiate (prefabFile);
				
				// The instance returned by Instantiate is not kept; the scene is located by type
				// instead.
				objectT2scene = FindObjectOfType (typeof(Tutorial2Scene)) as Tutorial2Scene;
				if (objectT2scene != null) {
					// clear_status is passed before InitializeClearStatus resets it, so this order
					// is needed for the action to receive the bits.
					objectT2scene.StartClearActionWithClearBits (userData.tutorial2.clear_status, new Tutorial2Scene.Callback (CallbackTutorial2), false);
					// クリア完了後に初期化する
					userData.tutorial2.InitializeClearStatus ();
					
					ret = true;
				}
			}
		}

        return ret;
    }

    // T2エフェクトコールバック
    private void CallbackTutorial2( int _result )
    {
        if(objectT2scene != null)
        {
            DestroyObject( objectT2scene.gameObject );
            objectT2scene = null;

            // メモリ解放
            Resources.UnloadUnusedAssets();
        }
    }

};
