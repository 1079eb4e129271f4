/*
 * Converts a raw integer into a StatusCode. Values the enum does not define fall back to
 * UNKNOWN_ERROR, and an exception during the check falls back to Non.
 */
using System;

namespace Network
{
    public static class StatusCodeUtil
    {
        public static StatusCode Change( int data )
        {
			StatusCode status;
            try
            {
                int num = data;
                // Enum.IsDefined accepts only values that have a name in StatusCode.
                if (Enum.IsDefined(typeof(StatusCode), num))
                {
                    status = (StatusCode)num;
                }
                else
                {
                    DebugTool.LogWarning("StatusCode#Change not found data=[" + data + "] num=" + num);
                    status = StatusCode.UNKNOWN_ERROR;
                }
            }
            catch(Exception e)
            {
                DebugTool.LogWarning("StatusCode#Change wrong data=[" + data + "] e=" + e);
                status = StatusCode.Non;
            }
			return status;
        }
    }
}
