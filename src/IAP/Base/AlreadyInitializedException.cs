/*
 * Exception type that carries no message or data; its constructor sets nothing.
 */
using System;

namespace DRATEREX.IAP.Base
{
    public class AlreadyInitializedException : Exception
    {
        public AlreadyInitializedException()
        {
            
        }
    }
}
