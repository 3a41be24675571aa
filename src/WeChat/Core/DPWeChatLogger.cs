/*
 * Forwards WeChat module log lines to DPLogger, wrapping the sender name in lime rich-text color
 * and, for errors, the message in red.
 */
using UnityEngine;

namespace DRATEREX.WeChat.Core
{
    public static class DPWeChatLogger
    {
        public static void Log(string messengerName, string message)
        {
            DPLogger.Log("<color=lime>" + messengerName + "</color>", message);
        }
        
        public static void LogError(string messengerName, string message)
        {
            DPLogger.LogError("<color=lime>" + messengerName + "</color>", "<color=red>" +  message + "</color>");
        }
    }
}
