/*
 * Exception that IAPSerializer throws when JsonUtility fails; the message appends the caught
 * error's text.
 */
using System;

namespace DRATEREX.IAP.Overlay.Data
{
	public class FailedJSONConversionException : Exception
	{
		private readonly string _subMessage;

		public FailedJSONConversionException(string subMessage)
		{
			_subMessage = subMessage;
		}

		public override string Message
		{
			get { return "Converting to or from JSON failed : \n" + _subMessage; }
		}
	}
}
