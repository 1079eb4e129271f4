/*
 * Sends the restart-tutorial command on the base-param URL with no body and reports only whether
 * the server accepted it. Nothing is read from the reply.
 */
#pragma warning disable 1591
using System.Collections;

namespace Network
{
    public class MessageRestartTutorial : Message
	{
        
        public MessageRestartTutorial(Callback callback)
            : base(Command.RestartTutorial, callback)
        {
         
        }

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
            
            return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
            return true;
		}
	}
}
#pragma warning restore 1591
