// J11: the expansion-file handler asks for storage permission; a refusal brings the native two-button
// dialog in the device language, and "No" quits as coded.
using System;
using AndroidStandIns;
using DRATEREX.Starter2.AndroidNative;
using DRATEREX.Starter2.Core;
using UnityEngine;
using Xunit;

namespace TownTests.Modules
{
    [Collection("Engine")]
    public class ExpansionFileTests
    {
        [Fact]
        public void RefusedStoragePermissionShowsNativePopupAndNoQuits()
        {
            Engine.Reset();
            using (new World())
            {
                Application.platform = RuntimePlatform.Android;
                PermissionTests.ForgetHandler();
                PermissionHelper.TestReset();
                UnityToAndroidBridge.Shown.Clear();
                GooglePlayDownloader.Reset();

                GoogleOBBHandler handler = new GameObject("OBB").AddComponent<GoogleOBBHandler>();
                handler.Initialize("lvl-key", "com.test.town", 3);
                Assert.Contains("android.permission.WRITE_EXTERNAL_STORAGE", PermissionHelper.Requests);

                // The stand-in device refuses; the handler shows the dialog (English by default).
                for (int i = 0; i < 4; i++) Engine.Frame();
                Assert.False(handler.IsExternalStorageAllowed);
                // Assert.Single fails unless exactly one dialog was shown, so a repeated request
                // would also fail here; it returns that dialog for the text checks.
                UnityToAndroidBridge.Dialog dialog = Assert.Single(UnityToAndroidBridge.Shown);
                Assert.Equal("Why we need this permission", dialog.Title);
                Assert.Equal("Cancel", dialog.No);
                // While storage is refused, no download fetch is made.
                Assert.Equal(0, GooglePlayDownloader.FetchRequests);

                // "No" quits.
                UnityToAndroidBridge.TestPressButton(1);
                // One frame lets the handler act on the pressed button before the quit flag is
                // checked.
                Engine.Frame();
                Assert.True(Engine.QuitRequested);
                // The permission singleton is dropped again so later tests in the collection build
                // their own.
                PermissionTests.ForgetHandler();

                // The texts follow the device language.
                Environment.SetEnvironmentVariable("TOWN_LANGUAGE", "ChineseSimplified");
                try
                {
                    string heading = null, text = null, ok = null, cancel = null;
                    // The four ref strings start null, so the asserts show that
                    // GetPopUpLocalisation filled them from the language variable.
                    new DPAndroidNativePopUpLocalisation().GetPopUpLocalisation(ref heading, ref text, ref ok, ref cancel);
                    Assert.Equal("我们为什么需要该权限？", heading);
                    Assert.Equal("取消", cancel);
                }
                finally
                {
                    // Clearing the variable in finally keeps a failed assert from leaving Chinese
                    // set for later tests in the collection.
                    Environment.SetEnvironmentVariable("TOWN_LANGUAGE", null);
                }
            }
        }
    }
}
