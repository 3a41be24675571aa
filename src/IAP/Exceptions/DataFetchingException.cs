/*
 * Exception with a fixed message about failing to fetch a UIItem element.
 */
using System;

namespace DRATEREX.IAP.Exceptions
{
	public class DataFetchingException : Exception
	{
		public override string Message
		{
			get { return "An error happened when fetching a UIItem element."; }
		}
	}
}
