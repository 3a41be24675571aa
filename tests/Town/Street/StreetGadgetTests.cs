// Tests: J25 Street household gadgets (the phone rings on a tap, and wrapping it as a present turns it off;
// the alarm clock rings when picked up, for as long as its ring sound lasts).
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using TownHost;
using TownHost.Town;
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
                StreetHouse1Phone phone = world.MakeItem<StreetHouse1Phone>("Phone", new Vector2(1f, 0f), StreetPurposes.SetUpPhone);
                GameObject screen = (GameObject)phone.Get("onScreenEffect");

                world.Tap(new Vector2(1f, 0f));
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

        [Fact]
        public void AlarmClockRingsWhenPickedUpForTheLengthOfItsSound()
        {
            using (StreetTestWorld world = new StreetTestWorld("PickUpItem", "DropItem", "AlarmClock"))
            {
                StreetHouse1AlramClock clock = world.MakeItem<StreetHouse1AlramClock>("AlarmClock", new Vector2(0f, 0f), StreetPurposes.SetUpAlarmClock);
                Animation shake = (Animation)clock.Get("animation");

                // Picked up and held still.
                Input.SimulateTouch(world.Screen(new Vector2(0f, 0f)));
                Engine.RunFor(0.3f);
                Assert.True(shake.isPlaying);
                Assert.True(DRATEREX.Town.ItemSoundManager.Instance.IsSoundPlaying("AlarmClock"));
                Input.SimulateRelease();

                // The ring sound is one second long: then the clock stops shaking and ringing.
                Engine.RunFor(1.2f);
                Assert.False(shake.isPlaying);
                Engine.RunFor(0.5f);
                Assert.False(DRATEREX.Town.ItemSoundManager.Instance.IsSoundPlaying("AlarmClock"));
            }
        }
    }
}
