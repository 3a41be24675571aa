// Tests: J25 Street aquarium (fish food tipped over the tank feeds the goldfish, which swims up for 5 s;
// a tap, wired in the scene, makes it blow bubbles).
using System.Collections.Generic;
using DG.Tweening;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using SVGImporter;
using TownHost;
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
                SVGRenderer tapArt = null;
                StreetHouse1FishFeedArea feedArea = null;
                Engine.Build(() =>
                {
                    GameObject tank = new GameObject("FishTank");
                    tank.transform.position = new Vector3(-3f, 0f, 0f);
                    BoxCollider2D water = tank.Child("Water").AddComponent<BoxCollider2D>();
                    water.size = new Vector2(3f, 2f);
                    GameObject fishObject = tank.Child("Goldfish");
                    SVGRenderer swim = fishObject.Child("Swim").AddComponent<SVGRenderer>();
                    tapArt = fishObject.Child("Tap").AddComponent<SVGRenderer>();
                    GameObject blinkObject = fishObject.Child("Blink");
                    blinkObject.AddComponent<SVGRenderer>();
                    StreetSVGAnimator blink = StreetTestWorld.Serialized(blinkObject.AddComponent<StreetSVGAnimator>());
                    blink.playOnAwake = false;
                    blink.loops = 1;
                    blink.Set("frames", new[] { SVGAsset.CreatePlaceholder("EyeOpen"), SVGAsset.CreatePlaceholder("EyeShut") });
                    List<SVGRenderer> bubbles = new List<SVGRenderer>();
                    for (int i = 0; i < 3; i++) bubbles.Add(tapArt.gameObject.Child("Bubble" + i).AddComponent<SVGRenderer>());
                    DOTweenPath path = fishObject.Child("BubblePath").AddComponent<DOTweenPath>();
                    path.wps = new List<Vector3> { new Vector3(-3f, 0.5f, 0f), new Vector3(-3.1f, 1f, 0f), new Vector3(-2.9f, 1.5f, 0f) };
                    path.pathType = PathType.CatmullRom;
                    fish = StreetTestWorld.Serialized(fishObject.AddComponent<StreetHouse1Fish>());
                    fish.Set("boundaries", water).Set("blinkAnim", blink).Set("swimSVG", new[] { swim }).Set("tapSVG", tapArt)
                        .Set("bubbleSVG", bubbles.ToArray()).Set("path", path);

                    GameObject feedObject = tank.Child("FeedArea");
                    feedObject.transform.localPosition = new Vector3(0f, 1.5f, 0f);
                    feedObject.AddComponent<BoxCollider2D>().size = new Vector2(3f, 1f);
                    feedArea = StreetTestWorld.Serialized(feedObject.AddComponent<StreetHouse1FishFeedArea>());
                    feedArea.Set("fish", fish);
                });
                // As the scene's initializer does.
                fish.Initialize();
                feedArea.Initialize();

                Transform model = null;
                StreetHouse1FishFood food = world.MakeItem<StreetHouse1FishFood>("FishFood", new Vector2(2f, 1.5f), (go, item) =>
                {
                    model = go.Child("Model").transform;
                    item.Set("itemmodel", model).Set("pouringRotation", 120f)
                        .Set("particle", StreetTestWorld.MakeEffect(go, "Flakes", go.GetComponent<SortedRendererController>()));
                });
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

                // The tap on the fish (wired through the scene's tap helper) blows bubbles.
                fish.OnClick();
                Assert.True(tapArt.enabled);
                Assert.True(world.SceneSounds.IsSoundPlaying("Goldfish"));
                Engine.RunFor(1.5f);
                Assert.False(tapArt.enabled);
            }
        }
    }
}
