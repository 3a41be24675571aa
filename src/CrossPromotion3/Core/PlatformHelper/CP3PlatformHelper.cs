using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.CrossPromotion3.Core.PlatformHelper
{
    /// <summary>
    /// Tells which promoted apps are missing from the device. No platform query is available to
    /// this build, so only the running game counts as installed.
    /// </summary>
    public class CP3PlatformHelper : IPlatformHelper
    {
        private readonly List<string> _installedApps = new List<string>();

        public void Initialize()
        {
            _installedApps.Clear();
            _installedApps.Add(Application.identifier);
        }

        public void QueryBundleIDsNotOnDevice(string[] idsToCheck, out List<string> notInstalledApps)
        {
            notInstalledApps = new List<string>();
            if (idsToCheck == null)
            {
                return;
            }

            foreach (var id in idsToCheck)
            {
                if (!string.IsNullOrEmpty(id) && !_installedApps.Contains(id))
                {
                    notInstalledApps.Add(id);
                }
            }
        }
    }
}
