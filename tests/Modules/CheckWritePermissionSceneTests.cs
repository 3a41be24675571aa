// J9/J11 in the host: the scene "CheckWritePermissionAndroidScene" asks for storage permission and the
// expansion file; refused, the native popup asks again or quits; granted with the file present, it goes on
// to the next build index, the splash; granted without it, the download is refused with the licence.
using System.IO;
using AndroidStandIns;
using TownHost;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace TownTests.Modules
{
    [Collection("Engine")]
    public class CheckWritePermissionSceneTests
    {
        private const string Storage = "android.permission.WRITE_EXTERNAL_STORAGE";

        private static void FreshDevice()
        {
            Application.platform = RuntimePlatform.Android;
            PermissionTests.ForgetHandler();
            PermissionHelper.TestReset();
            UnityToAndroidBridge.Shown.Clear();
            GooglePlayDownloader.Reset();
        }

        private static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Engine.Frame();
        }

        [Fact]
        public void RefusedPermissionAsksAgainOnOkAndQuitsOnCancel()
        {
            using (World world = new World())
            {
                FreshDevice();
                SceneManager.LoadScene(FrameworkScenes.CheckWritePermission);
                Frames(4);
                Assert.Equal(FrameworkScenes.CheckWritePermission, SceneManager.GetActiveScene().name);
                Assert.Equal(string.Empty, GooglePlayDownloader._LVLKey);
                Assert.Equal(Application.identifier, GooglePlayDownloader._obbPackageName);
                Assert.Equal(new[] { Storage }, PermissionHelper.Requests);
                Assert.Equal("Cancel", Assert.Single(UnityToAndroidBridge.Shown).No);

                // OK asks again; the device refuses again and the popup comes back.
                UnityToAndroidBridge.TestPressButton(0);
                Frames(4);
                Assert.Equal(2, PermissionHelper.Requests.Count);
                Assert.Equal(2, UnityToAndroidBridge.Shown.Count);
                Assert.False(Engine.QuitRequested);

                // Cancel quits; nothing was downloaded.
                UnityToAndroidBridge.TestPressButton(1);
                Frames(2);
                Assert.True(Engine.QuitRequested);
                Assert.Equal(0, GooglePlayDownloader.FetchRequests);
                PermissionTests.ForgetHandler();
            }
        }

        [Fact]
        public void GrantedGoesOnWithTheFileAndIsRefusedWithoutIt()
        {
            using (World world = new World())
            {
                // No expansion file: the download is asked for and refused with the licence; the scene stays.
                FreshDevice();
                PermissionHelper.TestGrantOnRequest(Storage);
                SceneManager.LoadScene(FrameworkScenes.CheckWritePermission);
                Frames(4);
                Assert.Equal(1, GooglePlayDownloader.FetchRequests);
                Assert.True(world.Logged("licence check refused"));
                Assert.Empty(UnityToAndroidBridge.Shown);
                Assert.Equal(FrameworkScenes.CheckWritePermission, SceneManager.GetActiveScene().name);
                PermissionTests.ForgetHandler();

                // The main expansion file present: the scene goes on to the build index after it, the splash.
                FreshDevice();
                PermissionHelper.TestGrantOnRequest(Storage);
                GooglePlayDownloader._obbPackageName = Application.identifier;
                string folder = GooglePlayDownloader.GetExpansionFilePath();
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, GooglePlayDownloader.MainOBBFileName()), "obb");
                SceneManager.LoadScene(FrameworkScenes.CheckWritePermission);
                Frames(6);
                Assert.Equal(0, GooglePlayDownloader.FetchRequests);
                Assert.Equal(StarterScene.Name, SceneManager.GetActiveScene().name);
                Assert.True(world.Logged("DPStarter: Initializing."));
                PermissionTests.ForgetHandler();
            }
        }
    }
}
