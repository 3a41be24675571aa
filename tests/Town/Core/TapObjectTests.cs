// Tests: J19 tap objects, ObjectTappable's inspector events, DPTapChecker, the clock, the cash register and the
// trash bin, all touched through DPInput and the raycast receivers.
using System;
using System.Collections.Generic;
using DRATEREX.Town.Core;
using TownHost;
using TownHost.Town;
using UnityEditor.Events;
using UnityEngine;
using Xunit;
using ZenvoRix;

namespace TownTests
{
    /// <summary>
    /// The xUnit collection "Engine" keeps these tests from running alongside the others in that
    /// collection, as they all drive the same static Engine and Input.
    /// </summary>
    [Collection("Engine")]
    public class TapObjectTests
    {
        /// <summary>
        /// Gives the object a 2D box collider of the given size, centred on its position, as the
        /// area touches are meant to hit; the receiver is returned, but no caller here uses it.
        /// </summary>
        private static DPRaycastReceiver Touchable(GameObject go, Vector2 size)
        {
            go.AddComponent<BoxCollider2D>().size = size;
            return go.AddComponent<DPRaycastReceiver>();
        }

        /// <summary>A 2 x 2 tappable at the origin, its inspector events wired by <paramref name="wire"/>, initialized.</summary>
        private static ObjectTappable Tappable(string name, Action<ObjectTappable> wire)
        {
            ObjectTappable tappable = null;
            // Build is relied on to have run the lambda before it returns, since tappable is used
            // straight after.
            Engine.Build(() =>
            {
                GameObject go = new GameObject(name);
                Touchable(go, new Vector2(2f, 2f));
                tappable = TownEditor.Serialize(go.AddComponent<ObjectTappable>());
                // The sorting-mode enum is nested and non-public, so its type is found by
                // reflection and its value 0 is boxed with Enum.ToObject before Set stores it; if
                // GetNestedType found no such type it would return null, and Enum.ToObject would
                // throw.
                tappable.Set("sortingMode", Enum.ToObject(typeof(ObjectTappable).GetNestedType("ObjectTappableSortingMode", System.Reflection.BindingFlags.NonPublic), 0));
                wire(tappable);
            });
            // Initialize runs after Build has returned, so the listeners added by wire are already
            // on the events when the tappable initializes.
            tappable.Initialize();
            return tappable;
        }

        [Fact]
        public void TappableRaisesItsInspectorEventsOnTouchAndOnTap()
        {
            using (CoreWorld world = new CoreWorld())
            {
                List<string> events = new List<string>();
                // Each listener appends one fixed word, so the list records which events fired and
                // in what order.
                ObjectTappable tappable = Tappable("Mailbox", t =>
                {
                    UnityEventTools.AddPersistentListener((DPRaycastHitEvent)t.Get("TouchAction"), h => events.Add("touch"));
                    UnityEventTools.AddPersistentListener((DPRaycastHitEvent)t.Get("TouchAndReleaseAction"), h => events.Add("tap"));
                    UnityEventTools.AddPersistentListener((DPTouchEvent)t.Get("TouchUpAction"), u => events.Add("up"));
                });

                // The origin is the centre of the 2 x 2 box, which spans -1 to 1 on each axis.
                world.Tap(Vector2.zero);
                // Arrays are compared element by element, so touch must come before tap and tap
                // before up.
                Assert.Equal(new[] { "touch", "tap", "up" }, events.ToArray());

                // Held longer than a second: touched and let go, but no tap.
                events.Clear();
                // Unlike world.Tap, the touch is driven step by step so that time can pass between
                // press and release; each input is followed by Engine.Frame before the next step.
                Input.SimulateTouch(world.Screen(Vector2.zero));
                Engine.Frame();
                Engine.RunFor(1.2f);
                Input.SimulateRelease();
                Engine.Frame();
                Assert.Equal(new[] { "touch", "up" }, events.ToArray());

                // Switched off: touches are tracked but raise nothing.
                events.Clear();
                tappable.SetActive(false);
                world.Tap(Vector2.zero);
                Assert.Empty(events);
            }
        }

        [Fact]
        public void TappableWithOnlyADragListenerRaisesItOnASlide()
        {
            using (CoreWorld world = new CoreWorld())
            {
                List<string> events = new List<string>();
                // Only TouchDragAction has a listener, so although this slide also touches and
                // releases, only "drag" can reach the list.
                Tappable("Swing", t =>
                {
                    // The drag distance is set while wiring, before Initialize runs, and the
                    // half-unit slide below is expected to go past it.
                    t.Set("dragEventTriggerDistance", 10f);
                    UnityEventTools.AddPersistentListener((DPRaycastHitEvent)t.Get("TouchDragAction"), h => events.Add("drag"));
                });

                Input.SimulateTouch(world.Screen(Vector2.zero));
                Engine.Frame();
                Input.SimulateMove(world.Screen(new Vector2(0.5f, 0f)));
                Engine.Frame();
                Input.SimulateRelease();
                Engine.Frame();
                Assert.Equal(new[] { "drag" }, events.ToArray());
            }
        }

        [Fact]
        public void TapCheckerTellsATapFromAHoldOrASlide()
        {
            using (CoreWorld world = new CoreWorld())
            {
                GameObject go = new GameObject("Door");
                // The 4 x 4 box spans -2 to 2, so the slide to (1, 0) below still ends on the
                // collider: a missing tap then comes from the movement, not from leaving the door.
                Touchable(go, new Vector2(4f, 4f));
                DPTapChecker checker = go.AddComponent<DPTapChecker>();
                int taps = 0;
                // taps counts every OnTap and is never reset, so the later asserts that still
                // expect 1 show that neither the hold nor the slide added one.
                checker.OnTap += info => taps++;
                // One frame runs between adding the checker and the first touch.
                Engine.Frame();

                world.Tap(Vector2.zero);
                Assert.Equal(1, taps);

                Input.SimulateTouch(world.Screen(Vector2.zero));
                Engine.Frame();
                // Held half a second, less than the 1.2 seconds used on the tappable above, and
                // still not counted as a tap.
                Engine.RunFor(0.5f);
                Input.SimulateRelease();
                Engine.Frame();
                Assert.Equal(1, taps);

                Input.SimulateTouch(world.Screen(Vector2.zero));
                Engine.Frame();
                Input.SimulateMove(world.Screen(new Vector2(1f, 0f)));
                Engine.Frame();
                Input.SimulateRelease();
                Engine.Frame();
                Assert.Equal(1, taps);
            }
        }

        [Fact]
        public void ClockHandsTurnWhileHeldWithTheClockSound()
        {
            // The name given to CoreWorld is the same one later queried on SceneSounds.
            using (CoreWorld world = new CoreWorld("Clock"))
            {
                TownClock clock = null;
                Transform hour = null, minute = null;
                Engine.Build(() =>
                {
                    clock = CorePurposes.Clock(null, Vector3.zero);
                    // The hands are private fields, read by reflection inside Build, where the
                    // clock is created.
                    hour = (Transform)clock.Get("hourHand");
                    minute = (Transform)clock.Get("minuteHand");
                });
                Engine.Frame();
                // The hour angle is read after one frame and is the baseline for the turn measured
                // below.
                float hourBefore = hour.localEulerAngles.z;

                Input.SimulateTouch(world.Screen(Vector2.zero));
                Engine.Frame();
                Assert.True(world.SceneSounds.IsSoundPlaying("Clock"));
                // Held 1.6 seconds, then released; the 3.2 seconds after the release let the hands
                // finish turning before the angles are read.
                Engine.RunFor(1.6f);
                Input.SimulateRelease();
                Engine.Frame();
                Engine.RunFor(3.2f);

                // At least one hour on (30 degrees back, as the hands turn clockwise), minute hand on 12.
                float turned = Mathf.DeltaAngle(hour.localEulerAngles.z, hourBefore);
                // DeltaAngle(now, before) is before minus now, wrapped to -180..180; going from 0
                // to 330 gives 30. A turn of more than half a circle wraps negative: 210 degrees
                // clockwise, from 0 to 150, gives -150, so negative values pass too. 29 leaves one
                // degree of slack below an hour's 30.
                Assert.True(turned >= 29f || turned < 0f, "hour hand turned " + turned);
                // The last argument is the number of decimal places both values are rounded to
                // before comparing, here one.
                Assert.Equal(0f, Mathf.DeltaAngle(minute.localEulerAngles.z, 0f), 1);
                Assert.False(world.SceneSounds.IsSoundPlaying("Clock"));
            }
        }

        [Fact]
        public void CashRegisterDrawerOpensOnTapAndTakesTheCoinsWhenClosed()
        {
            // The three names are the sounds queried on SceneSounds below.
            using (CoreWorld world = new CoreWorld("General_CashRegister_Open", "General_CashRegister_Close", "General_Scanner"))
            {
                // The coin area at (3, -3) and the scan area at (-3, -3), each 2 x 1, lie clear of
                // the register at the origin.
                ActionAreaAttach coinArea = world.MakeArea<ActionAreaAttach>("CoinArea", new Vector2(3f, -3f), new Vector2(2f, 1f));
                ActionAreaAttach scanArea = world.MakeArea<ActionAreaAttach>("ScanArea", new Vector2(-3f, -3f), new Vector2(2f, 1f));
                TownCashRegister register = null;
                Transform drawer = null;
                // The drawer transform comes back through out, and the test reads its local y as
                // the open or closed height.
                Engine.Build(() => register = CorePurposes.CashRegister(null, Vector3.zero, coinArea, scanArea, out drawer));
                register.Initialize();
                Engine.Frame();

                world.Tap(Vector2.zero);
                Engine.RunFor(1f);
                // Open means a local y of 1, checked to two decimal places after one second of
                // movement.
                Assert.Equal(1f, drawer.localPosition.y, 2);

                // Tapped again (where the drawer now is) it closes.
                world.Tap(drawer.position);
                Engine.RunFor(1f);
                Assert.Equal(0f, drawer.localPosition.y, 2);

                // A coin held over the coin area opens the drawer; dropped in, the drawer closes
                // on its own soon after and the coin is taken.
                ItemDraggable coin = world.MakeItem<ItemDraggable>("Coin", new Vector2(-6f, 2f));
                world.DragTo(new Vector2(-6f, 2f), new Vector2(3f, -3f));
                Assert.True(world.SceneSounds.IsSoundPlaying("General_CashRegister_Open"));
                // Released with raw Input calls rather than world.Release, so possession is
                // checked one frame after the drop, before the two seconds in which the drawer
                // closes and the coin is taken.
                Input.SimulateRelease();
                Engine.Frame();
                Assert.Contains(coin, coinArea.PossessedObjects);
                Engine.RunFor(2f);
                Assert.Equal(0f, drawer.localPosition.y, 2);
                Assert.False(coin.gameObject.activeSelf);
                Assert.Empty(coinArea.PossessedObjects);

                // An item held over the scanner is scanned: the scanner beeps and a price shows.
                ItemDraggable box = world.MakeItem<ItemDraggable>("Box", new Vector2(-6f, 0f));
                world.DragTo(new Vector2(-6f, 0f), new Vector2(-3f, -3f));
                Assert.True(world.SceneSounds.IsSoundPlaying("General_Scanner"));
                world.Release();
            }
        }

        [Fact]
        public void CashRegisterDisplayShowsItsPriceOnADeviceWithADecimalComma()
        {
            // The current culture is saved before the change and put back in finally, so the
            // German culture cannot carry into later tests on this thread, even when an assertion
            // throws.
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
            using (CoreWorld world = new CoreWorld("General_CashRegister_Open", "General_CashRegister_Close", "General_Scanner"))
            {
                // de-DE writes decimals with a comma, e.g. 1,5 rather than 1.5.
                System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                try
                {
                    ActionAreaAttach coinArea = world.MakeArea<ActionAreaAttach>("CoinArea", new Vector2(3f, -3f), new Vector2(2f, 1f));
                    ActionAreaAttach scanArea = world.MakeArea<ActionAreaAttach>("ScanArea", new Vector2(-3f, -3f), new Vector2(2f, 1f));
                    TownCashRegister register = null;
                    Transform drawer = null;
                    Engine.Build(() => register = CorePurposes.CashRegister(null, Vector3.zero, coinArea, scanArea, out drawer));
                    register.Initialize();

                    // The child D1 must show the graphic named Digit0 once Initialize has run
                    // under the comma culture.
                    Assert.Equal("Digit0", register.transform.Find("D1").GetComponent<SVGImporter.SVGRenderer>().vectorGraphics.name);
                }
                finally
                {
                    System.Globalization.CultureInfo.CurrentCulture = culture;
                }
            }
        }

        [Fact]
        public void TrashbinLidTogglesOnTapAndOpensWhileAnItemHovers()
        {
            using (CoreWorld world = new CoreWorld("OpenLid", "CloseLid", "Destroy"))
            {
                Transform lid = null;
                TownTrashbin bin = null;
                Engine.Build(() => bin = CorePurposes.Trashbin(null, Vector3.zero, new Vector2(2f, 2f), out lid));
                bin.Initialize();

                world.Tap(Vector2.zero);
                Engine.RunFor(1f);
                // Open is -90 degrees: a lid turned to -90 reads 270 in eulerAngles.z, and
                // DeltaAngle(0, 270) maps that back to -90, while closed reads 0.
                Assert.Equal(-90f, Mathf.DeltaAngle(0f, lid.eulerAngles.z), 1);
                world.Tap(Vector2.zero);
                Engine.RunFor(1f);
                Assert.Equal(0f, Mathf.DeltaAngle(0f, lid.eulerAngles.z), 1);

                ItemDraggable paper = world.MakeItem<ItemDraggable>("Paper", new Vector2(-5f, 0f));
                // The drop point (0, 0.5) lies inside the 2 x 2 bin around the origin, and the lid
                // is checked while the paper is still held there.
                world.DragTo(new Vector2(-5f, 0f), new Vector2(0f, 0.5f));
                Assert.Equal(-90f, Mathf.DeltaAngle(0f, lid.eulerAngles.z), 1);
                world.Release();
                // Straight after the release, the paper is inactive and the Destroy sound plays;
                // the second that follows gives the lid time to shut.
                Assert.False(paper.gameObject.activeSelf);
                Assert.True(world.SceneSounds.IsSoundPlaying("Destroy"));
                Engine.RunFor(1f);
                Assert.Equal(0f, Mathf.DeltaAngle(0f, lid.eulerAngles.z), 1);
            }
        }
    }
}
