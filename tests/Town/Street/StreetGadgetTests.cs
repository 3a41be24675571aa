// Tests: J25 Street household gadgets (the phone rings on a tap, and wrapping it as a present turns it off).
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using TownHost;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class StreetGadgetTests
    {
        [Fact]
        public void PhoneRingsOnTapAndGoesQuietWhenWrapped()
        {
            using (StreetTestWorld world = new StreetTestWorld("Phone", "PickUpItem", "DropItem", "Wrapping"))
            {
                GameObject screen = null;
                StreetHouse1Phone phone = world.MakeItem<StreetHouse1Phone>("Phone", new Vector2(1f, 0f), (go, p) =>
                {
                    screen = go.Child("Screen");
                    screen.SetActive(false);
                    p.Set("onScreenEffect", screen).Set("particleEffect", StreetTestWorld.MakeEffect(go, "Ring", go.GetComponent<SortedRendererController>()));
                });

                Application.logMessageReceived += (c, st, ty) => System.Console.WriteLine("DBG " + c + "\n" + st); Input.SimulateTouch(world.Screen(new Vector2(1f, 0f))); Engine.Frame(); System.Console.WriteLine("STATE " + phone.Drag.State + " log: " + string.Join(" / ", world.World.Log)); Input.SimulateRelease(); Engine.Frame(); Engine.Frame(); System.Console.WriteLine("LOG " + string.Join(" / ", world.World.Log));
                Assert.True(screen.activeSelf);
                Assert.True(DRATEREX.Town.ItemSoundManager.Instance.IsSoundPlaying("Phone"));

                // Wrapped as a present (the gift wrap of the shop): the phone turns off.
                ItemDraggableVisualEffects effects = phone.EffectManager;
                effects.Set("wrapEffectTypes", new[] { new ItemDraggableVisualEffects.WrapEffectData { type = WrapEffectType.ShoppingMallGiftBlue, svg = new System.Collections.Generic.List<SVGImporter.SVGAsset> { SVGImporter.SVGAsset.CreatePlaceholder("Gift") } } });
                effects.WrapItem(WrapEffectType.ShoppingMallGiftBlue, true);
                Engine.RunFor(1f);
                Assert.True(phone.IsWrapped());
                Assert.False(screen.activeSelf);
                Assert.False(DRATEREX.Town.ItemSoundManager.Instance.IsSoundPlaying("Phone"));
            }
        }
    }
}
