// J1: the splash starts, runs the licence checks and hands over to the next scene.
using DRATEREX.Starter2;
using DRATEREX.Starter2.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace TownTests.Starter
{
    [Collection("Engine")]
    public class StarterTests
    {
        [Fact]
        public void SplashRefusedByLicenceServiceQuits()
        {
            // No platform or runtime settings are set here, so the licence check runs and refuses.
            using (World world = new World())
            {
                SceneManager.LoadScene(TownHost.StarterScene.Name);

                // RunUntil returns false if the quit is not requested within the 10-second limit.
                Assert.True(Engine.RunUntil(() => Engine.QuitRequested, 10f));
                Assert.True(world.Logged("DPStarter: Initializing."));
                Assert.True(world.Logged("Checking the Google licence."));
                // The licence check component is still in the scene after the quit, so its result
                // can be read.
                Assert.Equal(LVLResult.NOT_LICENSED, Object.FindObjectOfType<GoogleLVLCheck>().Result);
            }
        }

        [Fact]
        public void GoogleBuildOnAnotherPlatformIsRefusedToo()
        {
            using (World world = new World())
            {
                // Even with the platform set to iPhone, the default settings still ask for a
                // licence, and it is refused.
                Application.platform = RuntimePlatform.IPhonePlayer;
                SceneManager.LoadScene(TownHost.StarterScene.Name);

                Assert.True(Engine.RunUntil(() => Engine.QuitRequested, 10f));
                Assert.True(world.Logged("This copy is not licensed. Quitting."));
            }
        }

        /// <summary>The build's runtime settings for another store (Platform IOS, Amazon...).</summary>
        public static void UseBuildPlatform(string platform)
        {
            // The platform name is spliced into the JSON without escaping, so it must not contain
            // a quote; OBB is turned off.
            Resources.Register("DPRuntimeSettings", new TextAsset("{\"VCSVersion\":\"1\",\"Platform\":\"" + platform +
                "\",\"IAPEnabled\":\"true\",\"OverlayMode\":\"0\",\"IsOBBEnabled\":\"false\",\"GoogleLVLKey\":\"\"}"));
        }

        [Fact]
        public void SplashLoadsNextSceneAdditivelyAndUnloadsOnRelease()
        {
            using (World world = new World())
            {
                // A build for a store without a licence service of its own: only the intro runs.
                Application.platform = RuntimePlatform.IPhonePlayer;
                // The settings are registered before the scene loads so the starter reads them
                // when it starts.
                UseBuildPlatform("IOS");
                SceneManager.LoadScene(TownHost.StarterScene.Name);
                // One frame creates DPStarter.Instance; subscribing before Release means the
                // completion event cannot be missed.
                Engine.Frame();
                DPStarter starter = DPStarter.Instance;
                bool released = false;
                starter.OnReleaseComplete += () => released = true;
                starter.Release();

                // The scene after the splash in build order loads additively, so the splash scene
                // stays loaded alongside it until release.
                Assert.True(Engine.RunUntil(() => SceneManager.GetSceneByBuildIndex(TownHost.StarterScene.BuildIndex + 1).isLoaded, 10f));
                Assert.True(SceneManager.GetSceneByName(TownHost.StarterScene.Name).isLoaded);
                Assert.True(Engine.RunUntil(() => released, 5f));
                // After release, the splash scene is unloaded and its starter is gone, without any
                // quit.
                Assert.False(SceneManager.GetSceneByName(TownHost.StarterScene.Name).isLoaded);
                Assert.False(DPStarter.IsPresent);
                Assert.False(Engine.QuitRequested);
            }
        }
    }
}
