// Tests: the fairytale ride's castle props: the sword's stand seats the sword upside down, the string slot holds
// an item, the wood box's cap hides what is inside; the wood pile unpacks on a tap and loops its sound; the
// gold coin stands while held; the small black ball rolls out on a touch and back five seconds later; the giant
// axe swings its cut only while held over the beanstalk; the gold egg keeps its tint through the save; the big
// cake's ribbon unlocks it and a piece fits only its own slot; the rotating door sends the cat on it to the park.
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
    [Collection("Engine")]
    public class FairytaleRidePropsTests
    {
        [Fact]
        public void SlotsSeatTheSwordUpsideDownHoldOneItemAndTheCapHidesTheBox()
        {
            PetsKit kit = new PetsKit();
            ItemDraggable sword = null, cap = null, coin = null, egg = null;
            FairytaleRideSwordArea stand = null;
            FairytaleRideStringArea stringSlot = null;
            PetsAreas.WoodBoxParts box = null;
            Engine.Build(() =>
            {
                sword = PetsAreas.Prop("TreasuredSword", null, new Vector3(0f, -3.9f, 0f));
                sword.ItemId = PetsAreas.SwordId;
                cap = PetsAreas.Prop("BoxCap", null, new Vector3(1.5f, -3.9f, 0f));
                cap.ItemId = PetsAreas.BoxCapId;
                coin = PetsAreas.GoldCoin(null, new Vector3(-3f, -3.9f, 0f)).Coin;
                egg = PetsAreas.GoldEgg(null, new Vector3(-1.5f, -3.9f, 0f), PetsAreas.GoldEggColor);
                stand = PetsAreas.SlotStand<FairytaleRideSwordArea>(null, "SwordStand", "S-SWORDSTAND", new Vector3(-1f, -1.2f, 0f), new Vector2(1f, 1f), sword);
                stringSlot = PetsAreas.SlotStand<FairytaleRideStringArea>(null, "String", "S-STRING", new Vector3(-1f, 1f, 0f), new Vector2(1f, 1f));
                box = PetsAreas.WoodBox(null, new Vector3(-3f, 0.8f, 0f), cap);
            });
            foreach (ActionArea a in new ActionArea[] { stand, stringSlot, box.Inside, box.Lid }) a.Initialize();
            foreach (ItemDraggable i in new[] { sword, cap, coin, egg }) i.Initialize();

            // The sword's stand takes the sword only; it sits upside down, raised 4 units.
            Assert.False(stand.CanItemTriggerArea(cap));
            kit.Drag(new Vector3(0f, -3.9f, 0f), stand.transform.position);
            TownTestKit.Wait(1f);
            Assert.Contains(sword, stand.PossessedObjects);
            Assert.Equal(180f, sword.transform.localEulerAngles.z, 1);
            Assert.Equal(4f, sword.transform.localPosition.y, 2);

            // The string holds an item: the coin goes on it.
            kit.Drag(new Vector3(-3f, -3.9f, 0f), stringSlot.transform.position);
            TownTestKit.Wait(1f);
            Assert.Contains(coin, stringSlot.PossessedObjects);

            // The egg put in the wood box, then the cap on it: the inside and the egg hide.
            kit.Drag(egg.transform.position, box.Inside.transform.position);
            TownTestKit.Wait(1f);
            Assert.Contains(egg, box.Inside.PossessedObjects);
            kit.Drag(cap.transform.position, box.Lid.transform.position);
            TownTestKit.Wait(1f);
            Assert.Contains(cap, box.Lid.PossessedObjects);
            Assert.Equal(ObjectState.InActiveAndHiding, box.Inside.CurrentState);
        }
        [Fact]
        public void ThePileUnpacksOnATapTheCoinStandsWhileHeldAndTheEggKeepsItsTint()
        {
            PetsKit kit = new PetsKit("Clock");
            PetsAreas.WoodPileParts pile = null;
            PetsAreas.CoinParts coin = null;
            FairytaleRideGoldEggItem egg = null;
            Engine.Build(() =>
            {
                pile = PetsAreas.WoodPile(null, new Vector3(3f, -3f, 0f));
                coin = PetsAreas.GoldCoin(null, new Vector3(-3f, -3f, 0f));
                egg = PetsAreas.GoldEgg(null, new Vector3(0f, -3f, 0f), PetsAreas.GoldEggColor);
            });
            pile.Pile.Initialize();
            coin.Coin.Initialize();
            egg.Initialize();

            kit.Tap(3f, -3f);
            TownTestKit.Wait(0.5f);
            Assert.False(pile.Packed.enabled);
            Assert.True(pile.Unpacked.enabled);
            Assert.True(kit.Playing("Clock"));
            Assert.False(((ItemPackableSaveData)TownTestKit.RoundTrip(pile.Pile.GetSaveData())).Packed);

            TownTestKit.Press(kit.Camera, new Vector3(-3f, -3f, 0f), new Vector3(-2f, -3f, 0f), 4);
            Assert.Same(coin.Stand, coin.Art.vectorGraphics);
            Input.SimulateRelease();
            TownTestKit.Wait(0.5f);
            Assert.Same(coin.Lie, coin.Art.vectorGraphics);

            GoldEggSaveData saved = (GoldEggSaveData)TownTestKit.RoundTrip(egg.GetSaveData());
            Assert.Equal(PetsAreas.GoldEggColor, saved.EggColor);
        }

        [Fact]
        public void TheBlackBallRollsOutAndBackAndTheAxeCutsOnlyOverTheBeanstalk()
        {
            PetsKit kit = new PetsKit("FairyTailRide_AxeSword_Swing");
            PetsAreas.BlackBallParts ball = null;
            PetsAreas.AxeParts axe = null;
            ActionAreaAttachHover stalk = null;
            Engine.Build(() =>
            {
                ball = PetsAreas.SmallBlackBall(null, new Vector3(-4f, 2f, 0f));
                axe = PetsAreas.GiantAxe(null, new Vector3(4f, -3f, 0f));
                stalk = PetsAreas.BeanStalk(null, new Vector3(0f, 1f, 0f), new Vector2(0.8f, 1.6f));
            });
            ball.Ball.Initialize();
            axe.Axe.Initialize();
            stalk.Initialize();

            kit.Tap(-4f, 2f);
            Assert.True(ball.Move.IsPlaying("SmallBlackBallMoveOut"));
            Assert.Equal(1f, ball.Move["SmallBlackBallMoveOut"].speed);
            TownTestKit.Wait(5.2f);
            Assert.True(ball.Move.IsPlaying("SmallBlackBallMoveOut"));
            Assert.Equal(-1f, ball.Move["SmallBlackBallMoveOut"].speed);

            TownTestKit.Press(kit.Camera, new Vector3(4f, -3f, 0f), new Vector3(0f, 1f, 0f), 6);
            TownTestKit.Wait(0.3f);
            Assert.True(axe.Cut.isPlaying);
            Assert.True(kit.Playing("FairyTailRide_AxeSword_Swing"));
            Input.SimulateMove(TownTestKit.ScreenPoint(kit.Camera, 3f, -3f));
            TownTestKit.Wait(0.3f);
            Assert.False(axe.Cut.isPlaying);
            Input.SimulateRelease();
            TownTestKit.Wait(0.5f);
        }
        [Fact]
        public void TheRibbonUnlocksTheCakeAndAPieceFitsOnlyItsOwnSlot()
        {
            PetsKit kit = new PetsKit();
            PetsAreas.FairytaleCakeParts cake = null;
            FairytaleRideBigCakePiece first = null, second = null;
            Engine.Build(() =>
            {
                cake = PetsAreas.FairytaleCake(null, new Vector3(0f, -1f, 0f));
                first = PetsAreas.FairytaleCakePiece(null, new Vector3(-3f, -3f, 0f), 0);
                second = PetsAreas.FairytaleCakePiece(null, new Vector3(3f, -3f, 0f), 1);
            });
            cake.Cake.Initialize();
            foreach (ActionArea slot in cake.Slots) slot.Initialize();
            first.Initialize();
            second.Initialize();
            cake.Ribbon.Initialize();
            kit.SceneInitialized();
            // Locked: the slots are off.
            Assert.False(cake.Cake.IsUnlocked);
            Assert.False(cake.Slots[0].CanItemTriggerArea(first));

            kit.Tap(0f, -0.3f);
            TownTestKit.Wait(0.3f);
            Assert.True(cake.Cake.IsUnlocked);
            Assert.True(((FairytaleRideBigCakeSaveData)TownTestKit.RoundTrip(cake.Cake.GetSaveData())).isUnlock);

            // The scene entered again: the slots wake; a piece fits only the slot of its index.
            kit.SceneInitialized();
            kit.Drag(new Vector3(3f, -3f, 0f), cake.Slots[0].transform.position);
            TownTestKit.Wait(1f);
            Assert.DoesNotContain(second, cake.Slots[0].PossessedObjects);
            kit.Drag(new Vector3(-3f, -3f, 0f), cake.Slots[0].transform.position);
            TownTestKit.Wait(1f);
            // The piece stays on the cake: its slot is off, and the piece in it with it.
            Assert.Contains(first, cake.Slots[0].PossessedObjects);
            Assert.Equal(ObjectState.InActive, cake.Slots[0].CurrentState);
            Assert.True(cake.Slots[1].CanItemTriggerArea(second));
            Assert.False(cake.Slots[1].CanItemTriggerArea(first));
        }
        private const string TapRotateDoor = "touch 1338 734\nwait 0.1\nrelease\nwait 1";
        private const string CatToPlatform = "touch 744 324\nwait 0.1\nmove 1041 540\nwait 0.05\nmove 1338 594\nwait 0.05\nrelease\nwait 1";

        [Fact]
        public void TheRotatingDoorSendsTheCatOnItsPlatformToTheAmusementPark()
        {
            TownTestKit.InArea(Games.Pets, PetsScenes.FairytaleRide, town =>
            {
                FairytaleRideRotateDoor door = Object.FindObjectOfType<FairytaleRideRotateDoor>(true);
                ActionAreaAttach platform = (ActionAreaAttach)door.Get("areaAttach");
                ItemPet cat = Object.FindObjectOfType<ItemPet>();
                // Open at first: the platform is put away. A touch turns the door closed and the platform takes the cat.
                Assert.False(platform.gameObject.activeSelf);
                TownTestKit.Lines(TapRotateDoor);
                Assert.True(town.World.Logged("General_Gate_Stone_Close"));
                TownTestKit.Lines(CatToPlatform);
                Assert.Contains(cat, platform.PossessedObjects);

                // Turned open, the door sends the cat to the park, where it stands on the floor.
                TownTestKit.Lines(TapRotateDoor);
                Assert.True(TownStartWorld.RunUntil(() => TownStartWorld.InScene(AmusementParkName)));
                Engine.RunFor(1f);
                ItemPet parkCat = Object.FindObjectOfType<ItemPet>();
                Assert.NotNull(parkCat);
                Assert.Equal(ItemPetType.Cat01, parkCat.PetVisual.GetPetType());
            });
        }

        private static readonly string AmusementParkName = PetsScenes.AmusementPark.ToString();
    }
}
