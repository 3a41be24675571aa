/*
 * Event data holding an exception; only this assembly can create it, and only this class can set
 * the property.
 */
using System;

namespace DRATEREX.IAP.Promises
{
    public class ExceptionEventArgs : EventArgs
    {
        internal ExceptionEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }
    }
}
