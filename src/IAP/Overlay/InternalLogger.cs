/*
 * Writes messages to the console with a "DPIAP --> " prefix, but only while Enabled is true; it
 * starts disabled until Toggle(true) is called.
 */
using System;

namespace DRATEREX.IAP.Overlay
{
    public class InternalLogger : ILogger
    {
        public bool Enabled { get; private set; }

        public void Toggle(bool enabled)
        {
            Enabled = enabled;
        }
        
        public void Log(string logMessage)
        {
            if (Enabled)
            {
                Console.WriteLine("DPIAP --> " + logMessage);
            }
        }
    }
}
