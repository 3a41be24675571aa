// Tests: J25 Street aquarium (fish food tipped over the tank feeds the goldfish, which swims up for 5 s;
// a tap on the tank, wired in the scene, makes it blow bubbles).
using System.Collections.Generic;
using DG.Tweening;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using SVGImporter;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class StreetFishTankTests
    {
        [Fact]
        public void FishFoodOverTheTankFeedsTheFishAndATapMakesBubbles()
        {
            using (StreetTestWorld world = new StreetTestWorld("PickUpItem", "DropItem", "FishFood", "Goldfish"))
            {
                StreetHouse1Fish fish = null;
                StreetHouse1FishFeedArea feedArea = null;
                ObjectTappable glass = null;
                Engine.Build(() =>
                {
                    fish = StreetPurposes.FishTank(new GameObject("Park"), new Vector3(-3f, 0f, 0f), new Vector3(-3f, 1.5f, 0f), out feedArea, out glass);
                });
                SVGRenderer tapArt = (SVGRenderer)fish.Get("tapSVG");
                // As the scene's initializer does.
                fish.Initialize();
                feedArea.Initialize();
                glass.Initialize();

                StreetHouse1FishFood food = world.MakeItem<StreetHouse1FishFood>("FishFood", new Vector2(2f, 1.5f), StreetPurposes.SetUpFishFood);
                Transform model = (Transform)food.Get("itemmodel");
                Assert.False((bool)fish.Get("hasFood"));

                // Held over the tank: the box tips and pours, and the fish has food.
                Input.SimulateTouch(world.Screen(new Vector2(2f, 1.5f)));
                Engine.Frame();
                for (int i = 1; i <= 10; i++)
                {
                    Input.SimulateMove(world.Screen(Vector2.Lerp(new Vector2(2f, 1.5f), new Vector2(-3f, 1.5f), i / 10f)));
                    Engine.Frame();
                }
                for (int i = 0; i < 12; i++)
                {
                    Input.SimulateMove(world.Screen(new Vector2(-3f + 0.01f * (i % 2), 1.5f)));
                    Engine.Frame();
                }
                Assert.True((bool)fish.Get("hasFood"));
                Assert.Equal(120f, model.localEulerAngles.z, 1);
                Assert.True(DRATEREX.Town.ItemSoundManager.Instance.IsSoundPlaying("FishFood"));
                Input.SimulateRelease();
                Engine.RunFor(1f);
                Assert.Equal(0f, model.localEulerAngles.z, 1);

                // Five seconds after the last feeding the food is gone.
                Engine.RunFor(5f);
                Assert.False((bool)fish.Get("hasFood"));

                // A tap on the tank's glass (wired to the fish as in the inspector) blows bubbles.
                world.Tap(new Vector2(-3f, 0f));
                Assert.True(tapArt.enabled);
                Assert.True(world.SceneSounds.IsSoundPlaying("Goldfish"));
                Engine.RunFor(1.5f);
                Assert.False(tapArt.enabled);
            }
        }
    }
}
