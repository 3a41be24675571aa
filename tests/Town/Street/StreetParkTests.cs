// Tests: J25 Street school globe and park vending machine (a touch spins the globe; the machine keeps what
// is dropped into it and slides it out to its tray).
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using SVGImporter;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;
using ZenvoRix;

namespace TownTests
{
    /// <summary>
    /// Sharing the "Engine" collection stops xUnit from running these tests in parallel with the
    /// other Engine tests, which use the same engine and the static scene manager that
    /// StreetTestWorld sets and clears.
    /// </summary>
    [Collection("Engine")]
    public class StreetParkTests
    {
        [Fact]
        public void TouchingTheGlobeSpinsItWithItsSound()
        {
            // The sound names go both to the item sound manager prefab and to the scene's sound
            // player, so "Globe" must be listed here for the sound check below to find it.
            using (StreetTestWorld world = new StreetTestWorld("PickUpItem", "DropItem", "Globe"))
            {
                SchoolWorldGlobe globe = world.MakeItem<SchoolWorldGlobe>("Globe", new Vector2(0f, 0f), StreetPurposes.SetUpGlobe);
                // The animator is read from the globe's field by name, so the test can watch the
                // spin itself and not only the sound.
                StreetSVGAnimator spin = (StreetSVGAnimator)globe.Get("mAnimator");
                // One frame lets the new item run its first update before the idle state is
                // checked.
                Engine.Frame();
                Assert.False(spin.isPlaying);

                // The touch lands on the globe's own world point, (0, 0), turned into a screen
                // point through the world's camera.
                Input.SimulateTouch(world.Screen(new Vector2(0f, 0f)));
                Engine.Frame();
                Assert.True(spin.isPlaying);
                Assert.True(DRATEREX.Town.ItemSoundManager.Instance.IsSoundPlaying("Globe"));
                Input.SimulateRelease();
                // A second after release the spin has run out.
                Engine.RunFor(1f);
                Assert.False(spin.isPlaying);
            }
        }

        [Fact]
        public void VendingMachineKeepsADroppedItemAndSlidesItOutToTheTray()
        {
            using (StreetTestWorld world = new StreetTestWorld("PickUpItem", "DropItem", "VendingMachine"))
            {
                StreetParkVendingMachineArea machine = null;
                ActionAreaAttachSlot tray = null;
                ObjectTappable button = null;
                // The machine, its tray and its button are built together inside Engine.Build; the
                // closure hands them out through the locals above.
                Engine.Build(() =>
                {
                    // The drag below ends at the first position, (-3, 0), and the tap aims at the
                    // third, (-1, 1).
                    machine = StreetPurposes.VendingMachine(new GameObject("Park"), new Vector3(-3f, 0f, 0f), new Vector3(-3f, -2.5f, 0f), new Vector3(-1f, 1f, 0f), out tray, out button);
                });
                // As the scene's initializer does.
                machine.Initialize();
                tray.Initialize();
                button.Initialize();
                ItemDraggable can = world.MakeItem<ItemDraggable>("Can", new Vector2(2f, 0f));

                // The can is carried from its spot at (2, 0) onto the machine at (-3, 0) in ten
                // steps.
                world.Drag(new Vector2(2f, 0f), new Vector2(-3f, 0f), 10);
                Engine.RunFor(1f);
                Assert.Contains(can, machine.PossessedObjects);
                // A kept item is inactive and sits at height 1, so it cannot be picked up from
                // inside the machine.
                Assert.Equal(ObjectState.InActive, can.CurrentState);
                Assert.Equal(1f, can.transform.position.y, 2);

                // The machine's button (wired in the scene) drops the item out.
                world.Tap(new Vector2(-1f, 1f));
                // This sound is on the scene's sound player, not the item sound manager.
                Assert.True(world.SceneSounds.IsSoundPlaying("VendingMachine"));
                // Two seconds are enough for the slide to finish, so the can has moved from the
                // machine to the tray and is active again.
                Engine.RunFor(2f);
                Assert.DoesNotContain(can, machine.PossessedObjects);
                Assert.Contains(can, tray.PossessedObjects);
                Assert.Equal(ObjectState.Active, can.CurrentState);
            }
        }
    }
}
