// J13: the generic message pop-up with one and two buttons, and the ResourceManager cache.
using System.Collections.Generic;
using TownHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace TownTests.Modules
{
    /// <summary>
    /// Runs serially with the other tests of the Engine collection, which share the engine's static
    /// state.
    /// </summary>
    [Collection("Engine")]
    public class PopupTests
    {
        [Fact]
        public void GenericPopupReportsButtonAndResourceManagerCaches()
        {
            Engine.Reset();
            using (new World())
            {
                ModulePrefabs.RegisterGenericPopups();

                // Two buttons: the second reports false and the pop-up goes.
                List<bool> answers = new List<bool>();
                // Each answer the pop-up reports is appended to the list, so a single false shows
                // that exactly one callback came from the second button.
                DPGenericMessagePopUp.ShowTwoButton("Sure?", "Yes", "No", answers.Add);
                Assert.True(DPGenericMessagePopUp.IsActiveAndVisible);
                DPGenericMessagePopUpUI ui = Object.FindObjectOfType<DPGenericMessagePopUpUI>();
                Assert.Equal("Sure?", ui.messageText.text);
                Assert.Equal("No", ui.button2Text.text);
                ((Button)ui.Get("button2")).Press();
                Assert.Equal(new List<bool> { false }, answers);
                Assert.False(DPGenericMessagePopUp.IsActiveAndVisible);
                Engine.Frame();

                // One button: its callback runs once.
                int closed = 0;
                // The lambda counts its calls, so the check after one press shows it ran exactly
                // once.
                DPGenericMessagePopUp.Show("Hello", "OK", () => closed++);
                ui = Object.FindObjectOfType<DPGenericMessagePopUpUI>();
                ((Button)ui.Get("button1")).Press();
                Assert.Equal(1, closed);
                Assert.False(DPGenericMessagePopUp.IsActiveAndVisible);

                // ResourceManager keeps a load and tries a failed one again.
                Assert.Null(ResourceManager.GetGameObject("Modules/Late"));
                GameObject late = Engine.BuildAsset(() => new GameObject("Late"));
                // The asset is registered only after the first lookup returned null; finding it
                // now shows that a failed load is not remembered and is tried again.
                Resources.Register("Modules/Late", late);
                GameObject loaded = ResourceManager.GetGameObject("Modules/Late");
                Assert.Same(late, loaded);
                // The generic lookup must hand back the same instance as the first lookup.
                Assert.Same(loaded, ResourceManager.GetObject<GameObject>("Modules/Late"));
                // The cache is emptied before the World is disposed, so this entry is not left
                // behind for other tests.
                ResourceManager.ClearLoadedAssets();
            }
        }
    }
}
