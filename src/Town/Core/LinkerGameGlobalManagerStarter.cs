using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The one object of the first scene (build index 0). It starts the global manager's flow,
    /// which sets the platform and season and then loads the splash.
    /// </summary>
    public class LinkerGameGlobalManagerStarter : MonoBehaviour
    {
        void Start()
        {
            LinkerGameGlobalManager.Instance.Initialize();
        }
    }
}
