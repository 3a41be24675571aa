/*
 * Exception with a fixed message that refuses an operation because backend data has not been
 * received.
 */
using System;

namespace DRATEREX.IAP.Overlay.UI.Exception
{
    public class BackendDataNotReceivedException : System.Exception
    {
        public BackendDataNotReceivedException()
        {
        }

        public override string Message
        {
            get { return "The backend data was not received. Operation forbidden."; }
        }
    }
}
