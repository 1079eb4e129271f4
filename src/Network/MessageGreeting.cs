/*
 * Sends a greeting with a comment id to another user by posting user_id and comment_id in the
 * body. On success it reads back the sender's updated user data.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
    public class MessageGreeting : Message
    {
        public MessageGreeting(Callback _callback, int _userid, int _commentid)
            : base(Command.Greeting, _callback)
        {
            UserId = _userid;
            CommentId = _commentid;
        }

        public int UserId { get; private set; }
        public int CommentId { get; private set; }
        public bool IsAlreadySend { get; private set; }
        public UserData MyData { get; private set; }

        protected override bool SendContent(ref string _url, ref IDictionary _data)
        {
            _url = GetUrlWithBaseParam(Command);

            _data = new Dictionary<string, object>();
            _data.Add(@"user_id", UserId);
            _data.Add(@"comment_id", CommentId);
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            DebugTool.Log("CallbackNetworkContent:" + success + " " + statusCode.ToString());

            // Outside test mode, a missing or unparsable "user" object turns a server success into
            // a failure. In test mode, success returns true with MyData unset.
            if (success == true)
            {
                if (!NetworkTest.IsTest)
                {
                    UserData userData;
                    if (!JsonHelper.FromJson<UserData>(data, out userData, @"user"))
                    {
                        return false;
                    }
                    MyData = userData;
                }
                return true;
            }

            // A failure because a greeting was already sent is marked in IsAlreadySend. The
            // callback still returns false, so callers check this flag to tell that case from
            // other failures.
            if (statusCode == StatusCode.ALREADY_SENT_GREETING_MESSAGE)
            {
                IsAlreadySend = true;
            }
            return false;
        }
    }
}
