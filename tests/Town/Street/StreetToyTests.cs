// Tests: J25 Street household toys and park items (the robot waves and beeps when picked up, the megaphone calls
// in turn on taps, the watering can tips while carried, the xmas tree chimes for a star, duck food tips while
// carried, the pizza box lid opens and closes on taps, the toy ball changes its look on a tap and saves it).
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using SVGImporter;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    /// <summary>
    /// Runs in the shared "Engine" collection, one test at a time, because every test replaces the
    /// same static scene manager.
    /// </summary>
    [Collection("Engine")]
    public class StreetToyTests
    {
        /// <summary>
        /// The check asks the item sound manager singleton, which only knows the names given to
        /// StreetTestWorld or loaded through InitializeSoundList.
        /// </summary>
        private static bool Sounding(string name)
        {
            return DRATEREX.Town.ItemSoundManager.Instance.IsSoundPlaying(name);
        }

        /// <summary>Touches a world point and holds it for a while (a drag that does not move).</summary>
        private static void Hold(StreetTestWorld world, Vector2 at, float seconds)
        {
            // Only the touch is sent, never a release, so each caller must call
            // Input.SimulateRelease itself once its checks are done.
            Input.SimulateTouch(world.Screen(at));
            Engine.RunFor(seconds);
        }

        [Fact]
        public void RobotWavesAndBeepsWhenPickedUp()
        {
            using (StreetTestWorld world = new StreetTestWorld("PickUpItem", "DropItem", "Robot"))
            {
                StreetHouse1Robot robot = world.MakeItem<StreetHouse1Robot>("Robot", new Vector2(0f, 0f), StreetPurposes.SetUpRobot);
                // A twentieth of a second held is enough for the robot to count as picked up, so
                // both hands wave and the beep sounds.
                Hold(world, new Vector2(0f, 0f), 0.05f);
                Assert.True(((StreetSVGAnimator)robot.Get("leftHand")).isPlaying);
                Assert.True(((StreetSVGAnimator)robot.Get("rightHand")).isPlaying);
                Assert.True(Sounding("Robot"));
                Input.SimulateRelease();
                // Half a second after release the drop has finished before the world is disposed.
                Engine.RunFor(0.5f);
            }
        }

        [Fact]
        public void MegaphoneCallsItsTwoCallsInTurn()
        {
            using (StreetTestWorld world = new StreetTestWorld("PickUpItem", "DropItem"))
            {
                // No megaphone names are passed to the world; its two calls come only from the
                // list loaded on the next line.
                ItemMegaphone megaphone = world.MakeItem<ItemMegaphone>("Megaphone", new Vector2(0f, 0f), StreetPurposes.SetUpMegaphone);
                // Its own calls, as the scene's items load theirs.
                DRATEREX.Town.ItemSoundManager.Instance.InitializeSoundList(new List<ItemDraggable> { megaphone });
                world.Tap(new Vector2(0f, 0f));
                Assert.True(Sounding("MegaphoneCall1"));
                // A tap while a call sounds is ignored; after it the other call comes.
                Engine.RunFor(1.5f);
                // The second tap comes after the first call has ended, so the megaphone plays its
                // other call.
                world.Tap(new Vector2(0f, 0f));
                Assert.True(Sounding("MegaphoneCall2"));
                // The first call has finished by now, so only the second one sounds.
                Assert.False(Sounding("MegaphoneCall1"));
            }
        }

        [Fact]
        public void WateringCanTipsWhileCarried()
        {
            using (StreetTestWorld world = new StreetTestWorld("PickUpItem", "DropItem"))
            {
                WateringCan can = world.MakeItem<WateringCan>("WateringCan", new Vector2(0f, 0f), StreetPurposes.SetUpWateringCan);
                Transform model = (Transform)can.Get("model");
                // Half a second held brings the can to its full tilt while the water particles
                // play.
                Hold(world, new Vector2(0f, 0f), 0.5f);
                // The angle is compared to one decimal place, so 45 degrees must be reached within
                // 0.05.
                Assert.Equal(45f, model.localEulerAngles.z, 1);
                Assert.True(((EffectController)can.Get("particle")).isPlaying());
                Input.SimulateRelease();
                Engine.RunFor(0.5f);
                // Once it is put down, the can turns back to level within half a second.
                Assert.Equal(0f, model.localEulerAngles.z, 1);
            }
        }

        [Fact]
        public void XmasTreeChimesForAStarPutOnIt()
        {
            using (StreetTestWorld world = new StreetTestWorld("PickUpItem", "DropItem", "ChristmasStar", "ChristmasBall"))
            {
                // The tree stands at (2, 0) and the star at (-2, 0), so the star has a clear path
                // across to the tree.
                StreetHouse1XmasTree tree = world.MakeItem<StreetHouse1XmasTree>("XmasTree", new Vector2(2f, 0f), StreetPurposes.SetUpXmasTree);
                ItemDraggable star = world.MakeItem<ItemDraggable>("Star", new Vector2(-2f, 0f));
                // The tree knows the star only by this ItemId, House1's Star, and not by its name
                // or type.
                star.ItemId = StreetPurposes.Id(StreetScenes.House1, (int)House1Items.Star);
                // The scene's initialized signal is sent only once both items exist.
                world.Scene.OnSceneInitialized();

                // The drop point is the tree's position plus the star slot's offset, so moving the
                // tree means moving this target with it.
                world.Drag(new Vector2(-2f, 0f), new Vector2(2f, 0f) + (Vector2)StreetPurposes.XmasStarSlot, 10);
                Engine.RunFor(0.5f);
                // The star slot is the first of the tree's owned areas.
                ActionAreaAttachSlot starSlot = (ActionAreaAttachSlot)((List<ActionArea>)tree.Get("ownedAreas"))[0];
                Assert.Contains(star, starSlot.PossessedObjects);
                Assert.True(Sounding("ChristmasStar"));
            }
        }

        [Fact]
        public void DuckFoodTipsWhileCarried()
        {
            using (StreetTestWorld world = new StreetTestWorld("PickUpItem", "DropItem"))
            {
                StreetParkDuckFood food = world.MakeItem<StreetParkDuckFood>("DuckFood", new Vector2(0f, 0f), StreetPurposes.SetUpDuckFood);
                Hold(world, new Vector2(0f, 0f), 0.3f);
                // DeltaAngle turns a stored 300 degrees into -60, so the check holds however the
                // engine wraps the angle between 0 and 360.
                Assert.Equal(-60f, Mathf.DeltaAngle(0f, food.transform.localEulerAngles.z), 1);
                Input.SimulateRelease();
                Engine.RunFor(0.5f);
                Assert.Equal(0f, Mathf.DeltaAngle(0f, food.transform.localEulerAngles.z), 1);
            }
        }

        [Fact]
        public void PizzaBoxLidOpensAndClosesOnTaps()
        {
            using (StreetTestWorld world = new StreetTestWorld("PickUpItem", "DropItem", "PizzaBoxOpen", "PizzaBoxClose"))
            {
                StreetParkPizzaBox box = world.MakeItem<StreetParkPizzaBox>("PizzaBox", new Vector2(0f, 0f), StreetPurposes.SetUpPizzaBox);
                DoorMechanism lid = (DoorMechanism)box.Get("doorMechanism");
                // The box's first owned area is the slot inside, which is active only while the
                // lid is open.
                ActionAreaAttachSlot inside = (ActionAreaAttachSlot)((List<ActionArea>)box.Get("ownedAreas"))[0];
                // The scene's initialized signal is sent before the closed state is checked.
                world.Scene.OnSceneInitialized();
                Assert.False(lid.IsOpen);
                Assert.Equal(ObjectState.InActive, inside.CurrentState);

                // The tap lands at (0.7, -0.3), off the box's centre, where the lid can be hit.
                world.Tap(new Vector2(0.7f, -0.3f));
                Assert.True(lid.IsOpen);
                Assert.Equal(ObjectState.Active, inside.CurrentState);
                Assert.True(world.SceneSounds.IsSoundPlaying("PizzaBoxOpen"));

                // A second tap on the same point closes the lid and makes the inside inactive
                // again.
                world.Tap(new Vector2(0.7f, -0.3f));
                Assert.False(lid.IsOpen);
                Assert.Equal(ObjectState.InActive, inside.CurrentState);
            }
        }

        [Fact]
        public void ToyBallChangesItsLookOnATapAndSavesIt()
        {
            using (StreetTestWorld world = new StreetTestWorld("PickUpItem", "DropItem"))
            {
                // The ToyBallManager resource must be registered before the ball is made.
                Resources.Register("Managers/ToyBallManager", StreetPurposes.ToyBalls());
                ItemToyBall ball = world.MakeItem<ItemToyBall>("ToyBall", new Vector2(0f, 0f), StreetPurposes.SetUpToyBall);
                SVGRenderer visual = (SVGRenderer)ball.Get("visual");
                // A fresh ball shows PandaBall[1]; after a tap it shows PandaBall[0].
                Assert.Equal(StreetPurposes.PandaBall[1], visual.vectorGraphics);

                world.Tap(new Vector2(0f, 0f));
                Assert.Equal(StreetPurposes.PandaBall[0], visual.vectorGraphics);
                ToyBallSaveData saved = Assert.IsType<ToyBallSaveData>(ball.GetSaveData());
                Assert.True(saved.isClicked);

                // A second ball loaded from the save shows the clicked look without being tapped.
                ItemToyBall loaded = world.MakeItem<ItemToyBall>("Loaded", new Vector2(3f, 0f), StreetPurposes.SetUpToyBall);
                loaded.ApplySaveData(saved);
                Assert.Equal(StreetPurposes.PandaBall[0], ((SVGRenderer)loaded.Get("visual")).vectorGraphics);
            }
        }
    }
}
