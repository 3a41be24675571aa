/*
 * Prefixes each message with a colored IAPBaseLogger tag before passing it to DPLogger.
 */
using UnityEngine;

namespace DRATEREX.IAP.Base
{
	public static class IAPBaseLogger
	{
		private static readonly string LogTag = "<color=lightblue>" + typeof(IAPBaseLogger).Name + "</color>";

		public static void Log(string logMessage)
		{
			DPLogger.Log(LogTag + " : " + logMessage);
		}
	}
}
