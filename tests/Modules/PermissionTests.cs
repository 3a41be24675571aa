// J9: the permission handler on the editor/other helper: has, request granted, request denied, and
// the flags it stores.
using System.Collections.Generic;
using System.Reflection;
using DRATEREX.Permissions;
using DRATEREX.Permissions.Platform.Editor;
using TownHost;
using UnityEngine;
using Xunit;

namespace TownTests.Modules
{
    [Collection("Engine")]
    public class PermissionTests
    {
        /// <summary>The handler is a lazy singleton; a fresh world needs a fresh one.</summary>
        internal static void ForgetHandler()
        {
            // The private static _instance is nulled by reflection so the next
            // DPPermissionHandler.Instance builds a new handler; this fails at run time if the
            // handler's field is renamed.
            typeof(DPPermissionHandler).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        [Fact]
        public void RequestGrantedAndDeniedAreReportedAndStored()
        {
            Engine.Reset();
            using (new World())
            {
                Application.platform = RuntimePlatform.LinuxPlayer;
                try
                {
                    // The pop-up prefabs are registered before any request, because a request
                    // instantiates one.
                    ModulePrefabs.RegisterPermissionPopups();
                    // The handler is dropped after the platform change so the one built next uses
                    // this platform.
                    ForgetHandler();
                    DPPermissionHandler handler = DPPermissionHandler.Instance;
                    List<string> granted = new List<string>();
                    List<string> denied = new List<string>();
                    // Both events pass the permission's string name, for example "CAMERA" for
                    // Camera, so the lists record which event fired for which permission.
                    handler.OnPermissionRequestAuthorized += granted.Add;
                    handler.OnPermissionRequestDenied += denied.Add;

                    Assert.False(handler.HasPermission(DPPermissionType.Camera));
                    Assert.True(handler.CanRequestPermission(DPPermissionType.Camera));

                    // The request pop-up asks; Allow grants.
                    handler.RequestPermission(DPPermissionType.Camera);
                    DPPermissionEditorRequestPopUp popUp = Object.FindObjectOfType<DPPermissionEditorRequestPopUp>();
                    Assert.NotNull(popUp);
                    popUp.OnBtnAllowClick();
                    Assert.Equal(new List<string> { "CAMERA" }, granted);
                    Assert.True(handler.HasPermission(DPPermissionType.Camera));
                    // Each answer is stored in PlayerPrefs under "RequestPermission" plus the
                    // permission name.
                    Assert.Equal("Authorized", PlayerPrefs.GetString("RequestPermissionCAMERA"));

                    // Not Allow denies, and the answer is kept.
                    handler.RequestPermission(DPPermissionType.Microphone);
                    Object.FindObjectOfType<DPPermissionEditorRequestPopUp>().OnBtnNotAllowClick();
                    Assert.Equal(new List<string> { "RECORD_AUDIO" }, denied);
                    Assert.False(handler.HasPermission(DPPermissionType.Microphone));
                    // Once the stored answer is "Denied", Microphone can no longer be requested.
                    Assert.False(handler.CanRequestPermission(DPPermissionType.Microphone));
                    Assert.Equal("Denied", PlayerPrefs.GetString("RequestPermissionRECORD_AUDIO"));
                }
                finally
                {
                    // Running in finally, this restores Android and drops the handler even when an
                    // assert fails.
                    Application.platform = RuntimePlatform.Android;
                    ForgetHandler();
                }
            }
        }
    }
}
