// Host: the splash scene "DPStarter" (build index 2, after the expansion-file scene), laid out as the project's scene holds it.
using DRATEREX.Starter2;
using DRATEREX.Starter2.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TownHost
{
    /// <summary>
    /// Builds the splash scene's objects and wires the DPStarter fields by name.
    /// </summary>
    public static class StarterScene
    {
        public const string Name = "DPStarter";

        /// <summary>Its build index: the scene after it (DPStarter loads its own index + 1) is the start scene.</summary>
        public const int BuildIndex = 2;

        public static void Build()
        {
            GameObject root = new GameObject(Name);
            GameObject events = root.Child("EventSystem");
            EventSystem eventSystem = events.AddComponent<EventSystem>();
            // Created under the root so it takes the root's naming, then moved to the scene root.
            // worldPositionStays false keeps its local transform values.
            events.transform.SetParent(null, false);
            AudioListener listener = root.AddComponent<AudioListener>();

            GameObject canvas = root.Child("Canvas");
            canvas.AddComponent<Canvas>();
            GameObject background = canvas.Child("Background");
            Image image = background.AddComponent<Image>();
            // The fader works on the Background's Image, which covers the canvas.
            DPStarterFader fader = background.AddComponent<DPStarterFader>().Set("image", image);

            GameObject intro = root.Child("Player");
            DPStarterPlayer player = intro.AddComponent<DPStarterPlayer>()
                .Set("introEffect", intro.AddComponent<ParticleSystem>())
                .Set("jingle", intro.AddComponent<AudioSource>());

            GameObject checks = root.Child("BuildPlatformSpecification");
            GoogleLVLCheck licenceCheck = checks.AddComponent<GoogleLVLCheck>();
            DPStarterBuildPlatformSpecification specification = checks.AddComponent<DPStarterBuildPlatformSpecification>()
                .Set("_googleLicenseCheck", licenceCheck);

            // DPStarter is added last, so every object passed to it already exists.
            root.AddComponent<DPStarter>()
                .Set("eventSystem", eventSystem)
                .Set("audioListener", listener)
                .Set("player", player)
                .Set("backgroundFader", fader)
                .Set("buildPlatformSpecification", specification);
        }
    }
}
