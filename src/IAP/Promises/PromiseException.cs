/*
 * Wraps an error string, and Message adds a fixed prefix, so "timeout" becomes "An error happened
 * while running the Unity Promise : timeout".
 */
using System;

namespace DRATEREX.IAP.Promises
{
    public class PromiseException : Exception
    {
        readonly string _error;

        public PromiseException(string error)
        {
            _error = error;
        }

        override public string Message
        {
            get
            {
                return "An error happened while running the Unity Promise : " + _error;
            }
        }
    }
}
