// Tests: J28 first-aid centre furniture and diagnostics in the host's FirstAidCenter, driven by the README's input lines:
// the CT machine prints a film of the patient's kind, the lift bed rises and tilts and its monitor runs while a patient
// lies on it, the lift chair goes down and up, the medicine chest's lid closes its item area, the filled fish bones
// throw out the hidden toy, an organ taken out of the organ model and put back opens its cover, and a pet rides the
// wheel chair; the breathing machine's head held over a pet's mouth puts it to sleep, the sound machine's makes it call out.
using System.Collections.Generic;
using DRATEREX.Town;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using DRATEREX.Town.Pets;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace TownTests
{
    /// <summary>
    /// The "Engine" collection keeps these scene tests from running in parallel with the other
    /// classes in it.
    /// </summary>
    [Collection("Engine")]
    public class FirstAidCenterFurnitureTests
    {
        /// <summary>
        /// Each script is run line by line by TownTestKit.Lines as touch, move and release steps at
        /// a point, with waits between them.
        /// </summary>
        private const string PetToStand = "touch 1068 324\nwait 0.1\nmove 1068 605\nwait 0.05\nmove 1068 886\nwait 0.05\nrelease\nwait 1";
        private const string TapPrinter = "touch 1284 886\nwait 0.1\nrelease\nwait 2";
        private const string TapBedBody = "touch 798 810\nwait 0.1\nrelease\nwait 1";
        private const string TapBedHead = "touch 722 864\nwait 0.1\nrelease\nwait 1.5";
        /// <summary>
        /// PetToStand, PetToBed and PetToWheelChair all start at the same touch point, so the same
        /// thing is carried to a different end each time.
        /// </summary>
        private const string PetToBed = "touch 1068 324\nwait 0.1\nmove 933 594\nwait 0.05\nmove 798 864\nwait 0.05\nrelease\nwait 1";
        private const string TapChair = "touch 528 810\nwait 0.1\nrelease\nwait 1";
        private const string LidOnChest = "touch 658 130\nwait 0.1\nmove 593 140\nwait 0.05\nmove 528 151\nwait 0.05\nrelease\nwait 1";
        private const string BottleToChest = "touch 1392 432\nwait 0.1\nmove 960 292\nwait 0.05\nmove 528 151\nwait 0.05\nrelease\nwait 1";
        /// <summary>
        /// Three drags, each ending on the same row, fill the frame one piece after another, and
        /// the longer closing wait gives the toy time to land.
        /// </summary>
        private const string Bones = "touch 766 367\nwait 0.1\nmove 658 480\nwait 0.05\nmove 550 594\nwait 0.05\nrelease\nwait 1\n"
                                   + "touch 928 367\nwait 0.1\nmove 782 480\nwait 0.05\nmove 636 594\nwait 0.05\nrelease\nwait 1\n"
                                   + "touch 1208 346\nwait 0.1\nmove 965 470\nwait 0.05\nmove 722 594\nwait 0.05\nrelease\nwait 2";
        private const string OrganOut = "touch 1165 270\nwait 0.1\nmove 1240 302\nwait 0.05\nmove 1316 335\nwait 0.05\nrelease\nwait 1";
        /// <summary>
        /// OrganIn runs OrganOut's path backwards, and its short final wait lets the test see the
        /// cover still open before it settles.
        /// </summary>
        private const string OrganIn = "touch 1316 335\nwait 0.1\nmove 1240 302\nwait 0.05\nmove 1165 270\nwait 0.05\nrelease\nwait 0.2";
        private const string PetToWheelChair = "touch 1068 324\nwait 0.1\nmove 863 292\nwait 0.05\nmove 658 259\nwait 0.05\nrelease\nwait 1";

        [Fact]
        public void TheCTMachinePrintsAFilmOfThePatientsKind()
        {
            // InArea loads the Pets FirstAidCenter scene and runs the checks inside it, and town
            // gives access to what the world logged.
            TownTestKit.InArea(Games.Pets, PetsScenes.FirstAidCenter, town =>
            {
                // Passing true to FindObjectOfType also finds objects that are inactive, like a
                // film that is still inside the printer.
                FirstAidCenterCTMachinePrinter printer = Object.FindObjectOfType<FirstAidCenterCTMachinePrinter>(true);
                FirstAidCenterCTFilm film = Object.FindObjectOfType<FirstAidCenterCTFilm>(true);
                GameObject screen = GameObject.Find("CTMachine").transform.Find("ScreenOn").gameObject;
                Assert.Contains(film, printer.PossessedObjects);

                // No patient on the stand: the touch prints nothing.
                TownTestKit.Lines(TapPrinter);
                Assert.Contains(film, printer.PossessedObjects);

                // With the pet on the stand, the machine's ScreenOn child turns on, and only then
                // does the printer tap release the film.
                TownTestKit.Lines(PetToStand);
                Assert.True(screen.activeSelf);
                TownTestKit.Lines(TapPrinter);
                Assert.DoesNotContain(film, printer.PossessedObjects);
                Assert.Equal(FilmType.Chicken, (FilmType)film.Get("filmType"));
                Assert.True(film.gameObject.activeInHierarchy);
                // The film's kind must also survive a save round trip, where it is stored as a
                // number.
                Assert.Equal(3, ((CTFilmSaveData)TownTestKit.RoundTrip(film.GetSaveData())).filmType);
            });
        }

        [Fact]
        public void TheLiftBedRisesAndTiltsItsMonitorRunsForAPatientAndTheChairGoesDown()
        {
            TownTestKit.InArea(Games.Pets, PetsScenes.FirstAidCenter, town =>
            {
                FirstAidCenterLiftBed bed = Object.FindObjectOfType<FirstAidCenterLiftBed>(true);
                FirstAidCenterLiftChairSlot chair = Object.FindObjectOfType<FirstAidCenterLiftChairSlot>(true);
                GameObject monitor = GameObject.Find("LiftBed").transform.Find("Monitor").gameObject;
                StreetSVGAnimator heartbeat = monitor.transform.Find("Heartbeat").GetComponent<StreetSVGAnimator>();

                // Tapping the body raises the bed to y 3 and logs its lift event, and tapping the
                // head tilts the Patient child to 8 degrees.
                TownTestKit.Lines(TapBedBody);
                Assert.Equal(3f, bed.transform.position.y, 2);
                Assert.True(town.World.Logged("FirstAidCenter_Bed_Transform_Up"));
                TownTestKit.Lines(TapBedHead);
                Assert.Equal(8f, bed.transform.Find("Patient").localEulerAngles.z, 1);

                // Once the pet is on the bed, the slot is taken and the monitor swaps AnimalPic
                // for PetPic and starts its heartbeat animation.
                TownTestKit.Lines(PetToBed);
                Assert.True(bed.IsSlotTaken());
                Assert.True(monitor.transform.Find("PetPic").gameObject.activeSelf);
                Assert.False(monitor.transform.Find("AnimalPic").gameObject.activeSelf);
                Assert.True(heartbeat.isPlaying);

                // The chair tap lowers the chair to y 2 and logs "OfficeChair".
                TownTestKit.Lines(TapChair);
                Assert.Equal(2f, chair.transform.position.y, 2);
                Assert.True(town.World.Logged("OfficeChair"));
            });
        }

        [Fact]
        public void TheChestsLidClosesItsItemArea()
        {
            // The scene is loaded fresh for each case, first without the lid and then with it put
            // on before the bottle is dropped.
            foreach (bool lid in new[] { false, true })
            {
                TownTestKit.InArea(Games.Pets, PetsScenes.FirstAidCenter, town =>
                {
                    FirstAidCenterMedicineChest chest = Object.FindObjectOfType<FirstAidCenterMedicineChest>(true);
                    FirstAidCenterMedicineBottle bottle = Object.FindObjectOfType<FirstAidCenterMedicineBottle>(true);
                    if (lid) TownTestKit.Lines(LidOnChest);
                    TownTestKit.Lines(BottleToChest);
                    // The search starts at the bottle's parent, so it finds a chest only if the
                    // bottle was taken into one; with the lid on, the bottle must not end up under
                    // the chest.
                    Assert.Equal(!lid, chest == bottle.transform.parent.GetComponentInParent<FirstAidCenterMedicineChest>());
                });
            }
        }

        [Fact]
        public void FillingTheFishBonesThrowsOutTheHiddenToyAndAnOrganGoesOutAndBack()
        {
            TownTestKit.InArea(Games.Pets, PetsScenes.FirstAidCenter, town =>
            {
                FirstAidCenterFishBonesFrame frame = Object.FindObjectOfType<FirstAidCenterFishBonesFrame>(true);
                // The hidden area is read through its hiddenArea value, and its first possessed
                // object is the toy that the filled frame throws out.
                ActionAreaAttach hidden = (ActionAreaAttach)frame.Get("hiddenArea");
                ItemDraggable toy = (ItemDraggable)hidden.PossessedObjects[0];

                TownTestKit.Lines(Bones);
                Assert.Empty(hidden.PossessedObjects);
                // Casting to Vector2 drops z, so only the toy's x and y landing point is checked.
                Assert.Equal(new Vector2(-3f, -1.5f), (Vector2)toy.transform.position);
                Assert.True(town.World.Logged("Playground_Puzzle_Done"));

                // The organ model is found by the name of its instance, and its first owned area
                // is taken as the slot the organ goes back into.
                FirstAidCenterOrganModelSlot slot = ((List<ActionArea>)GameObject.Find("OrganModel(Clone)").GetComponent<ItemDraggable>().Get("ownedAreas"))[0] as FirstAidCenterOrganModelSlot;
                GameObject idle = ((EffectController)slot.Get("idleEffect")).gameObject;
                Transform cover = (Transform)slot.Get("cover");
                Assert.True(idle.activeSelf);
                // Taking the organ out frees the slot and stops the idle effect.
                TownTestKit.Lines(OrganOut);
                Assert.False(slot.IsSlotTaken());
                Assert.False(idle.activeSelf);
                TownTestKit.Lines(OrganIn);
                Assert.True(slot.IsSlotTaken());
                // Straight after the organ goes back, the cover has slid out past 0.05; after a
                // 1.5 wait it is back at 0 and the idle effect is on again.
                Assert.True(cover.localPosition.x > 0.05f);
                TownTestKit.Lines("wait 1.5");
                Assert.True(idle.activeSelf);
                Assert.Equal(0f, cover.localPosition.x, 2);
            });
        }

        [Fact]
        public void APetRidesTheWheelChair()
        {
            TownTestKit.InArea(Games.Pets, PetsScenes.FirstAidCenter, town =>
            {
                FirstAidCenterWheelChair chair = Object.FindObjectOfType<FirstAidCenterWheelChair>(true);
                ItemPet pet = Object.FindObjectOfType<ItemPet>(true);
                TownTestKit.Lines(PetToWheelChair);
                // The pet's parent chain must lead to the wheel chair, which shows the chair holds
                // the pet.
                Assert.Same(chair, pet.transform.parent.GetComponentInParent<FirstAidCenterWheelChair>());
            });
        }

        [Fact]
        public void TheBreathingMachinesHeadPutsAPetToSleepAndTheSoundMachinesMakesAnAwakePetCallOut()
        {
            PetsKit kit = new PetsKit("Pet_Cat_Meow", "BreathingMachine_On", "BreathingMachine_Running");
            // A pet as the Mall's prefab holds it (its mouth a box 0.8 right of it and 1 up).
            ItemPet pet = MallAreas.MakeStorePet(null, new Vector3(2f, -1f, 0f));
            pet.Initialize();
            // Setting the cat type is what the "Pet_Cat_Meow" check below relies on.
            pet.PetVisual.SetAnimalType(ItemPetType.Cat01);
            PetsAreas.MachineParts breathing = PetsAreas.Machine<FirstAidCenterBreathingMachine, FirstAidCenterBreathMachineHead>("BreathingMachine", null, new Vector3(-1f, -1f, 0f), 0.8f);
            breathing.Machine.Initialize();
            PetsAreas.MachineParts sound = PetsAreas.Machine<FirstAidCenterSoundMachine, FirstAidCenterSoundMachineHead>("SoundMachine", null, new Vector3(0f, -3f, 0f), 0.8f);
            sound.Machine.Initialize();
            kit.SceneInitialized();

            // The sound machine's head held over the awake pet's mouth: it calls out and stays awake.
            HoldHead(kit, new Vector3(0.8f, -2.7f, 0f), new Vector3(2.8f, 0f, 0f));
            Assert.True(kit.Playing("Pet_Cat_Meow"));
            Assert.False(pet.PetVisual.IsSleeping);
            Input.SimulateRelease();
            // After the release, the 2 wait lets the sound head settle before the breathing head
            // is tried on the same pet.
            TownTestKit.Wait(2f);

            // The breathing machine's head: its screen is on while it is held, the pet falls asleep.
            HoldHead(kit, new Vector3(-0.2f, -0.7f, 0f), new Vector3(2.8f, 0f, 0f));
            Assert.True(breathing.Screen.activeSelf);
            Assert.True(kit.Playing("BreathingMachine_Running"));
            Assert.True(pet.PetVisual.IsSleeping);
            Input.SimulateRelease();
            TownTestKit.Wait(2f);
            Assert.False(breathing.Screen.activeSelf);
            // Once released, the breathing head's screen goes off and the head goes back to its
            // starting x of -0.2.
            Assert.Equal(-0.2f, breathing.Head.transform.position.x, 1);
        }

        /// <summary>Touches a machine's head, carries the finger to a point and holds it there a second.</summary>
        private static void HoldHead(PetsKit kit, Vector3 head, Vector3 to)
        {
            Input.SimulateTouch(TownTestKit.ScreenPoint(kit.Camera, head.x, head.y));
            Engine.Frame();
            // The finger moves in eight even steps with one frame each, and the helper leaves the
            // finger held so the caller checks effects before releasing.
            for (int i = 1; i <= 8; i++)
            {
                // i / 8f goes from 0.125 to 1, so the last move lands exactly on the target point.
                Vector3 p = Vector3.Lerp(head, to, i / 8f);
                Input.SimulateMove(TownTestKit.ScreenPoint(kit.Camera, p.x, p.y));
                Engine.Frame();
            }
            TownTestKit.Wait(1f);
        }
    }
}
