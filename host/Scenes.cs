// Host: registers the scenes and assets the game loads, as the build settings and Resources folder hold them.
using UnityEngine.SceneManagement;

namespace TownHost
{
    public static class Scenes
    {
        /// <summary>Registers every scene by name and build index, and the prefabs loaded from Resources.</summary>
        public static void RegisterAll()
        {
            SceneManager.Register(BootScene.Name, 0, BootScene.Build);
            SceneManager.Register(StarterScene.Name, StarterScene.BuildIndex, StarterScene.Build);
            Town.TownScenes.RegisterAll();
            ModulePrefabs.RegisterAll();
            FrameworkScenes.RegisterAll();
        }
    }
}
