// Tests: J21 camera and scene, the CameraController panning with a drag on the scene (kept within its floor) and
// the DayNightController switched by a tap on its button, with its renders, lighting and music.
using System;
using System.Collections.Generic;
using DRATEREX.Town.Core;
using SVGImporter;
using TownHost;
using TownHost.Town;
using UnityEditor.Events;
using UnityEngine;
using Xunit;
using ZenvoRix;

namespace TownTests
{
    /// <summary>
    /// Both the attribute and the class sit in xUnit's "Engine" collection, so these tests never
    /// run in parallel with the other tests in that collection.
    /// </summary>
    [Collection("Engine")]
    public class CameraAndDayNightTests
    {
        /// <summary>One floor, 40 wide and 10 high, centred on the camera start; the controller initialized.</summary>
        private static CameraFloorLevel MakeFloor(CoreWorld world)
        {
            CameraFloorLevel floor = null;
            Engine.Build(() =>
            {
                GameObject containerObject = new GameObject("Floors");
                CameraFloorLevelContainer container = containerObject.AddComponent<CameraFloorLevelContainer>();
                GameObject floorObject = containerObject.Child("Floor0");
                floorObject.transform.position = new Vector3(0f, 0f, 0f);
                BoxCollider2D floorCollider = floorObject.AddComponent<BoxCollider2D>();
                floorCollider.size = new Vector2(40f, 10f);
                floorCollider.enabled = false;
                floor = floorObject.AddComponent<CameraFloorLevel>();
                floor.Set("floorCollider", floorCollider);
                container.Set("floorLevels", new List<CameraFloorLevel> { floor });
                TownEditor.Serialize(world.CameraController);
                // A scene object's static save id, given by the editor when the scene is saved.
                world.CameraController.Set("staticDataID", "camera-1").Set("floorLevelContainer", container).Set("currentFloorLevel", floor);
            });
            world.CameraController.Initialize();
            return floor;
        }

        [Fact]
        public void DragOnTheScenePansTheCameraWithinTheFloor()
        {
            using (CoreWorld world = new CoreWorld())
            {
                MakeFloor(world);
                Transform cam = world.Camera.transform;

                // The finger moves the scene: dragging left moves the camera right.
                Input.SimulateTouch(world.Screen(new Vector2(2f, 0f)));
                Engine.Frame();
                for (int i = 1; i <= 10; i++)
                {
                    Input.SimulateMove(world.Screen(new Vector2(2f - 0.4f * i, 0f)));
                    Engine.Frame();
                }
                Input.SimulateRelease();
                Engine.RunFor(3f);
                // The range from 3.5 to 12 leaves room for the camera to move on past the finger's
                // 4 units during the 3 seconds after release.
                Assert.InRange(cam.position.x, 3.5f, 12f);
                // Only x changes: y stays 0 and the camera keeps its depth of -10.
                Assert.Equal(0f, cam.position.y, 2);
                Assert.Equal(-10f, cam.position.z, 2);

                // Far beyond the floor's right edge: the camera stops with the floor edge at the screen edge.
                for (int n = 0; n < 8; n++)
                {
                    world.Drag(new Vector2(4f, 0f), new Vector2(-4f, 0f), 5);
                }
                Engine.RunFor(3f);
                float rightEdge = world.Camera.ViewportToWorldPoint(new Vector3(1f, 0.5f, 0f)).x;
                // The screen's right edge ends at the floor edge, within half a unit inside it.
                Assert.InRange(rightEdge, 19.5f, 20.01f);
                // One more drag at the limit must leave the view exactly where it was.
                world.Drag(new Vector2(4f, 0f), new Vector2(-4f, 0f), 5);
                Engine.RunFor(3f);
                Assert.Equal(rightEdge, world.Camera.ViewportToWorldPoint(new Vector3(1f, 0.5f, 0f)).x, 2);

                // A drag that starts on an item moves the item, not the camera.
                float x = cam.position.x;
                // The cup is placed at the camera's current x, so the drag starts on the item, not
                // on bare scene.
                ItemDraggable cup = world.MakeItem<ItemDraggable>("Cup", new Vector2(x, 0f));
                world.Drag(new Vector2(x, 0f), new Vector2(x - 3f, 0f));
                Engine.RunFor(1f);
                // The camera stays where it was while the cup moves 3 to the left.
                Assert.Equal(x, cam.position.x, 2);
                Assert.Equal(x - 3f, cup.transform.position.x, 1);
            }
        }

        /// <summary>The town's music player as the scene's DayNightController reaches it; records what it is told.</summary>
        private sealed class MusicPlayer : DRATEREX.Town.IMusicPlayer
        {
            /// <summary>
            /// The list records each day-or-night flag in call order, so the test can check both
            /// the count of calls and their values.
            /// </summary>
            public readonly List<bool> Days = new List<bool>();
            public void Instantiate() { }
            public void ToggleDayNight(bool day) { Days.Add(day); }
        }

        [Fact]
        public void TapOnTheSunTurnsDayToNightAndBack()
        {
            // The two sound names given to the world are the same ones the controller is given as
            // its day and night sounds below.
            using (CoreWorld world = new CoreWorld("DayBGM", "NightBGM"))
            {
                MusicPlayer music = new MusicPlayer();
                // The static property is read by every later test, so it is set to the recorder
                // here and reset to null in the finally block even when an assert fails.
                typeof(DRATEREX.Town.TownMusicPlayer).GetProperty("IMusicPlayerInsance").SetValue(null, music);
                try
                {
                    MakeFloor(world);
                    DayNightController dayNight = null;
                    SVGRenderer daySky = null, nightSky = null;
                    TownLightingController lighting = null;
                    SVGRenderer house = null;
                    Transform worldCenter = null;
                    Engine.Build(() =>
                    {
                        GameObject go = new GameObject("DayNight");
                        dayNight = TownEditor.Serialize(go.AddComponent<DayNightController>());
                        worldCenter = go.Child("WorldCenter").transform;
                        daySky = go.Child("DaySky").AddComponent<SVGRenderer>();
                        nightSky = go.Child("NightSky").AddComponent<SVGRenderer>();
                        house = go.Child("House").AddComponent<SVGRenderer>();
                        lighting = go.Child("Lighting").AddComponent<TownLightingController>();
                        lighting.Set("svgRenderers", new List<SVGRenderer> { house });
                        dayNight.Set("staticDataID", "daynight-1").Set("worldCenter", worldCenter).Set("dayList", new List<SVGRenderer> { daySky }).Set("nightList", new List<SVGRenderer> { nightSky })
                            .Set("lightingControllers", new[] { lighting }).Set("cameraController", world.CameraController).Set("daySound", "DayBGM").Set("nightSound", "NightBGM");

                        // The sun button: a tappable whose tap is wired to the controller in the inspector.
                        CorePurposes.SunButton(null, new Vector3(5f, 3f, 0f), dayNight);
                    });
                    // The day state is set before the scene's initialized callback, so that
                    // callback reports day once. The list is then cleared, so later asserts see
                    // only the taps' calls.
                    dayNight.SetTimeState(TimeState.Day);
                    // The sun button is found by its name and initialized by hand, as its own
                    // builder leaves it uninitialized for the scene.
                    GameObject.Find("Sun").GetComponent<ObjectTappable>().Initialize();
                    world.Scene.OnSceneInitialized();
                    Assert.Equal(new[] { true }, music.Days.ToArray());
                    music.Days.Clear();
                    Assert.True(world.SceneSounds.IsSoundPlaying("DayBGM"));
                    Assert.True(daySky.enabled);
                    Assert.False(nightSky.enabled);

                    world.Tap(new Vector2(5f, 3f));
                    Engine.RunFor(3f);
                    Assert.Equal(TimeState.Night, dayNight.GetTimeState());
                    // DeltaAngle and Abs accept either turning direction: 180 and -180 both pass.
                    Assert.Equal(180f, Mathf.Abs(Mathf.DeltaAngle(0f, worldCenter.localEulerAngles.z)), 1);
                    Assert.False(daySky.enabled);
                    Assert.True(nightSky.enabled);
                    Assert.Equal(1f, nightSky.color.a, 2);
                    Assert.NotEqual(Color.white, house.color);
                    Assert.Equal(new[] { false }, music.Days.ToArray());
                    Assert.True(world.SceneSounds.IsSoundPlaying("NightBGM"));
                    Assert.False(world.SceneSounds.IsSoundPlaying("DayBGM"));

                    world.Tap(new Vector2(5f, 3f));
                    Engine.RunFor(3f);
                    Assert.Equal(TimeState.Day, dayNight.GetTimeState());
                    Assert.True(daySky.enabled);
                    Assert.False(nightSky.enabled);
                    Assert.Equal(Color.white, house.color);
                    // The second tap adds one call, so the record reads night then day.
                    Assert.Equal(new[] { false, true }, music.Days.ToArray());
                }
                finally
                {
                    typeof(DRATEREX.Town.TownMusicPlayer).GetProperty("IMusicPlayerInsance").SetValue(null, null);
                }
            }
        }
    }
}
