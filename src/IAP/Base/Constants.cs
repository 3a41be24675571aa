/*
 * Holds one string constant, LOG_PREFIX, visible only inside this assembly.
 */
namespace DRATEREX.IAP.Base
{
    internal class Constants
    {
        internal const string LOG_PREFIX = "[ACTk] ";
    }
}
