/*
 * Prefixes every overlay log message with a light-blue rich-text tag and forwards it to DPLogger.
 * It cannot be switched off: Enabled is always true, and Toggle only logs a notice.
 */
using JetBrains.Annotations;

namespace DRATEREX.IAP.Overlay.Unity
{
    [UsedImplicitly]
    public class IAPLogger : ILogger
    {
        private static readonly string LogTag = $"<color=lightblue>{nameof(IAPLogger)}</color>";
        public bool Enabled => true;

        public void Toggle(bool enabled)
        {
            Log($"{nameof(IAPLogger)} is always enabled and depends on if test mode is activated or not in DPBase.");
        }

        public void Log(string logMessage)
        {
            DPLogger.Log($"{LogTag} : {logMessage}");
        }
    }
}
