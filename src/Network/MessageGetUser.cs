/*
 * Fetches one user's profile, either with no user_id or for the user given by TargetUserId. The
 * callback reads user, emblem_ids, friend_status and total_login_count in that order and stops at
 * the first missing one. Earlier properties may therefore already be set when it returns false.
 * GetUserData and GetEmblemData are public and static, so they can be called without an instance.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network {

    // userの取得
    public class MessageGetUser : Message {

        public int TargetUserId { get; private set; }

        public UserData UserData { get; private set; }

        public List<int> Emblems { get; private set; }

        public int FriendStatus { get; private set; }

        public List<int> TotalLoginCount { get; private set; }

        /// <summary>
        /// Passes 0 as the target, which leaves user_id off the URL.
        /// </summary>
        public MessageGetUser(
            Message.Callback callback
            , CallbackErrorDialog callbackErrorDialog = null
            )
            : this( callback, 0, callbackErrorDialog) { }

        public MessageGetUser(
            Message.Callback callback
            , int targetUserId
            , CallbackErrorDialog callbackErrorDialog = null
            )
            : base(Command.GetUser, callback, callbackErrorDialog) {
            this.TargetUserId = targetUserId;
        }

        #region Override Methods

        // URL作成
        protected override bool SendContent(ref string url, ref IDictionary data) {
            url = GetUrlWithStandardParam(this.Command);
            if (this.TargetUserId != 0) {
                // For example, targetUserId 42 appends "&user_id=42" after the standard
                // parameters.
                url = url + string.Format("&user_id={0}", this.TargetUserId);
            }
            return true;
        }

        // 通信のコールバック
        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode) {
            if (!success) {
                return false;
            }

            // user の値を取得
            UserData userData;
            if (!MessageGetUser.GetUserData(data, out userData)) {
                return false;
            }
            this.UserData = userData;

            // エンブレムの取得
            List<int> emblems;
            if (!MessageGetUser.GetEmblemData(data, out emblems)) {
                return false;
            }
            this.Emblems = emblems;

            // フレンド状態の取得
            int friendStatus = 0;
            if(!Message.GetData(data, "friend_status", out friendStatus)) {
                return false;
            }
            this.FriendStatus = friendStatus;

            // プレイヤーのおすすめクラブとして取得したときにリストアするので取得しておく
            int totalLoginCount = 0;
            if(!Message.GetData(data, "total_login_count", out totalLoginCount)) {
                return false;
            }
            // The single count is wrapped in a new one-element list, so a count of 120 gives
            // [120]. The list is rebuilt on each callback that reaches this point.
            TotalLoginCount = new List<int>();
            TotalLoginCount.Add(totalLoginCount);

            return true;
        }

        // ユーザーデータ取得
        public static bool GetUserData(IDictionary data, out UserData user) {
            // Reads the user object; test mode skips the dictionary and returns a SetTest
            // placeholder instead.
            if (!NetworkTest.IsTest) {
                if (!JsonHelper.FromJson<UserData>( data, out user, "user")) {
                    return false;
                }
            } else {
                user = new UserData().SetTest();
            }
            return true;
        }

        // エンブレム取得
        public static bool GetEmblemData( IDictionary data, out List<int> emblems) {
            // emblem_ids elements go through Convert.ToInt32, so numbers and numeric strings both
            // work. Any element that fails is logged, and the method returns false with emblems
            // null. Test mode returns an empty list.
            emblems = null;
            if (!NetworkTest.IsTest) {
                List<object> idnts;
                // emblem_ids の値を取得
                if( ! Message.GetData( data, "emblem_ids", out idnts)) {
                    return false;
                }

                List<int> list = new List<int>();
                try {
                    foreach( object id in idnts) {
                        list.Add( System.Convert.ToInt32( id));
                    }
                } catch( System.Exception e) {
                    DebugTool.LogWarning( "wrong emblem_ids idnt=[" + idnts + "] e=" + e);
                    return false;
                }
                emblems = list;
            } else {
                emblems = new List<int>();
            }
            return true;
        }

        #endregion
    }

}
