// Stand-in for the native update alert of the Updater module. The alert answers by name: the tapped
// button's value ("0" Okay, "1" Cancel) goes to OnAlertClosed on the GameObject "DPUpdater".
using UnityEngine;

namespace AndroidStandIns
{
    public static class UpdaterNativeAlert
    {
        private const string CallBackGameObject = "DPUpdater";
        private const string CallBackMethod = "OnAlertClosed";

        /// <summary>The user closes the alert with a button (0 Okay, 1 Cancel).</summary>
        public static void Close(int button)
        {
            GameObject target = GameObject.Find(CallBackGameObject);
            if (target != null)
            {
                target.SendMessage(CallBackMethod, button.ToString());
            }
        }
    }
}
