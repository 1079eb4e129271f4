/*
 * Redeems an invitation id by posting it in the request body. On success, the reply's "user"
 * object becomes MyData.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
    /// <summary>
    /// Class that represents the message of invite
    /// </summary>
    public class MessageInvite : Message
    {
        public MessageInvite(Callback _callback, string _invitation_id)
            : base(Command.Invite, _callback)
        {
            InvitationId = _invitation_id;
            DebugTool.Log("MessageInvite() InvitationId:" + InvitationId );
        }

        public string InvitationId { get; private set; }
        public bool IsNotFound {get; private set;}
        public bool IsBonusAlreadyReceived{get; private set;}
        public bool IsAlreadyInviting{get; private set;}
        public UserData MyData {get; private set;}

        protected override bool SendContent(ref string _url, ref IDictionary _data)
        {
            _url = GetUrlWithBaseParam(Command);

            _data = new Dictionary<string, object>();
            _data.Add(@"invitation_id", InvitationId);
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            DebugTool.Log("MessageInvite.CallbackNetworkContent:" + success + " " + statusCode.ToString());

            // IsSuccess is set straight from the server result, before the user data is parsed.
            IsSuccess = success;
            // The three status flags are computed before the success check. This lets a failed
            // invite still tell the caller whether the id was not found, the bonus was already
            // received, or the status was ALREADY_INVITING.
            IsNotFound = statusCode == StatusCode.INVITATION_ID_NOT_FOUND;
            IsBonusAlreadyReceived = statusCode == StatusCode.INVITATION_BONUS_ALREADY_RECEIVED;
            IsAlreadyInviting = statusCode == StatusCode.ALREADY_INVITING;

            if (!success)
            {
                return false;
            }

            UserData userData;
            // A reply that succeeds but lacks a parsable "user" object still makes the callback
            // return false.
            if (!JsonHelper.FromJson<UserData>(data, out userData, @"user"))
            {
                return false;
            }
            MyData = userData;
            return true;            
        }
    }
}
