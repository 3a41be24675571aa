/*
 * Exception whose message states that every item needs the Start access point.
 */
using System;

namespace DRATEREX.IAP.Overlay.Data
{
	public class DefaultAccessPointConfigMissingException : Exception
	{
		public override string Message
		{
			get { return "Each Backend Item Data needs at least the default access point : " + IAP.SplashscreenAccessPoint; }
		}
	}
}
