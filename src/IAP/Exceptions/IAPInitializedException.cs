/*
 * Exception with a fixed message, thrown when IAP.Initialize runs twice.
 */
using System;

namespace DRATEREX.IAP.Exceptions
{
	public class IAPInitializedException : Exception
	{
		public override string Message
		{
			get { return "IAP was already initialized."; }
		}
	}
}
