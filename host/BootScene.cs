// Host: the first scene of the build (build index 0), laid out as the game's scene holds it: one object whose
// LinkerGameGlobalManagerStarter starts LinkerGameGlobalManager's flow, which goes on to the splash by name.
using DRATEREX.Town.Core;
using UnityEngine;

namespace TownHost
{
    public static class BootScene
    {
        public const string Name = "Boot";

        public static void Build()
        {
            new GameObject("GlobalManagerStarter").AddComponent<LinkerGameGlobalManagerStarter>();
        }
    }
}
