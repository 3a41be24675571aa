/*
 * Exception that carries the store-initialization error it was created with and puts that error
 * into its message.
 */
using System;
using DRATEREX.IAP.Base;

namespace DRATEREX.IAP.Overlay
{
    public class SetupFailedException : Exception
    {
        private readonly InitializeIAPBaseError _error;

        public SetupFailedException(InitializeIAPBaseError error)
        {
            _error = error;
        }

        public InitializeIAPBaseError Error
        {
            get { return _error; }
        }

        public override string Message
        {
            get { return "IAP Base initialization failed with error " + _error; }
        }
    }
}
