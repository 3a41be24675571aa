// Tests: the boot scene (build index 0) runs LinkerGameGlobalManager's flow: on the Google build the target
// platform is Google and the splash's licence check refuses; J24 the season of the remote settings data
// (stubs/Backend/data/remoteSettings.json: Halloween) reaches Street1: the Halloween scooter is kept, the
// Halloween decoration and shop sign show; in the normal season (a start behind the check) they are not.
using DRATEREX.Town;
using DRATEREX.Town.Core;
using SVGImporter;
using TownHost;
using TownHost.Town;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class TownSeasonTests
    {
        private static GameObject Decoration(string name)
        {
            return Object.FindObjectOfType<RemoteSettingsChangeSceneDecoration>().transform.Find(name).gameObject;
        }

        [Fact]
        public void BootSceneSetsTheGooglePlatformAndGoesOnToTheRefusingSplash()
        {
            using (TownStartWorld town = new TownStartWorld())
            {
                SceneManager.LoadScene(BootScene.Name);

                Assert.True(TownStartWorld.RunUntil(() => Engine.QuitRequested));
                Assert.Equal(PlatformType.GOOGLE, LinkerGameGlobalManager.TargetPlatform);
                Assert.True(town.World.Logged("LinkerGameGlobalManager: ShowAtlantisAndDesert: True"));
                Assert.True(town.World.Logged("This copy is not licensed. Quitting."));
            }
        }

        [Fact]
        public void SeasonOfTheRemoteSettingsReachesStreet1()
        {
            using (TownStartWorld town = new TownStartWorld())
            {
                // An iOS build (no licence service): from the boot scene through the splash to the start scene.
                Application.platform = RuntimePlatform.IPhonePlayer;
                TownTests.Starter.StarterTests.UseBuildPlatform("IOS");
                SceneManager.LoadScene(BootScene.Name);
                Assert.True(TownStartWorld.RunUntil(() => town.World.Logged("StartSceneManager: intro started.")));
                Assert.True(TownStartWorld.SkipIntroAndPlay());

                int scooterId = TownPrefabs.StreetItems[1];
                Assert.Equal(TownSeason.Halloween, LinkerGameGlobalManager.CurrentSeason);
                Assert.NotNull(TownTestKit.Item<ItemDraggable>(scooterId));
                Assert.True(Decoration("Pumpkins").activeSelf);
                Assert.False(Decoration("Lanterns").activeSelf);
                Assert.Equal("ShopSignHalloween", Object.FindObjectOfType<RemoteSettingsChangeItemVisual>().GetComponent<SVGRenderer>().vectorGraphics.name);

                // A start behind the check keeps the normal season: the scooter is left out, the pumpkins hidden.
                TownStartWorld.NewRun();
                TownStartWorld.PlayFromStart();
                Assert.Null(TownTestKit.Item<ItemDraggable>(scooterId));
                Assert.NotNull(TownTestKit.Item<ItemDraggable>(TownPrefabs.StreetItems[0]));
                Assert.False(Decoration("Pumpkins").activeSelf);
            }
        }
    }
}
