// Tests: the Core's area kinds that House1 holds (built by CorePurposes.BuildHouse1): the toilet, the toy box
// (attach redirect), the clothes hanger and the rug its old item skips; driven through the README's drags.
using System.Collections.Generic;
using DRATEREX.Town;
using DRATEREX.Town.Core;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class CoreAreaKindsTests
    {
        /// <summary>The bandage patch (the first-aid centre's prefab) lying at a point.</summary>
        private static ItemDraggable Patch(Vector3 at)
        {
            return TownTestKit.Item<ItemDraggable>(PetsAreas.BandagePatchId, p => Vector2.Distance(p.transform.position, at) < 0.1f);
        }

        [Fact]
        public void House1ToiletToyBoxAndHangerTakeTheirItems()
        {
            using (TownStartWorld town = new TownStartWorld())
            {
                ToHouse1();

                ItemDraggable sock = TownTestKit.Item<ItemDraggable>(CorePurposes.SockId);
                ItemDraggable teddy = TownTestKit.Item<ItemDraggable>(CorePurposes.TeddyId);
                ItemWearable shirt = TownTestKit.Item<ItemWearable>(CorePurposes.ClothId);
                ItemDraggable scarf = TownTestKit.Item<ItemDraggable>(CorePurposes.ScarfId);

                // Toilet: the sock is flushed away (hidden, given up as an orphan).
                TownStartWorld.DragWorld(CorePurposes.SockPosition, CorePurposes.ToiletPosition, 2f);
                Assert.False(sock.gameObject.activeSelf);
                Assert.DoesNotContain(sock, TownTestKit.Find<ActionAreaAttach>("Toilet").PossessedObjects);

                // Toy box: the teddy is kept inside the box's bounds, above where it was dropped.
                TownStartWorld.DragWorld(CorePurposes.TeddyPosition, CorePurposes.ToyBoxPosition, 2f);
                Assert.Contains(teddy, TownTestKit.Find<ActionAreaAttach>("ToyBox").PossessedObjects);
                Assert.InRange(teddy.transform.position.y, CorePurposes.ToyBoxInsidePosition.y - 0.25f, CorePurposes.ToyBoxInsidePosition.y + 0.25f);

                // Hanger: the shirt hangs by its own hanger point on the hook
                TownStartWorld.DragWorld(CorePurposes.ShirtPosition, CorePurposes.HangerPosition, 2f);
                ActionAreaAttach hanger = TownTestKit.Find<ActionAreaAttach>("Hanger");
                Assert.Contains(shirt, hanger.PossessedObjects);
                // (the costume sets the hanger point's height)
                Vector3 hangerPoint = shirt.transform.TransformPoint(shirt.HangerAttachOffset);
                Assert.Equal(CorePurposes.HangerHookPosition.y, hangerPoint.y, 1);
                Assert.True(shirt.transform.position.y < CorePurposes.HangerHookPosition.y - 0.5f);

                // A second item swaps it off: the shirt falls at the fall point, past the rug, onto the floor.
                TownStartWorld.DragWorld(CorePurposes.ScarfPosition, CorePurposes.HangerPosition, 2f);
                Engine.RunFor(2f);
                Assert.Contains(scarf, hanger.PossessedObjects);
                Assert.DoesNotContain(shirt, hanger.PossessedObjects);
                Assert.DoesNotContain(shirt, TownTestKit.Find<ActionAreaAttach>("Rug").PossessedObjects);
                Assert.Contains(shirt, TownTestKit.Find<ActionAreaAttach>("FloorArea").PossessedObjects);
            }
        }
    
        [Fact]
        public void AFlushedItemHandedOutAgainStaysAfterTheNextSave()
        {
            using (TownStartWorld town = new TownStartWorld())
            {
                ToHouse1();
                ItemDraggable sock = TownTestKit.Item<ItemDraggable>(CorePurposes.SockId);
                TownStartWorld.DragWorld(CorePurposes.SockPosition, CorePurposes.ToiletPosition, 2f);

                // The game losing focus saves the area: the flushed sock goes back to the pool.
                Engine.SendApplicationMessage("OnApplicationFocus", false);
                Assert.Same(sock, ItemDraggablePoolManager.Instance.GetItem(sock.ItemId));
                sock.gameObject.SetActive(true);

                // Handed out again, it stays in the area through the next save.
                Engine.SendApplicationMessage("OnApplicationFocus", false);
                Assert.True(sock.gameObject.activeSelf);
            }
        }

        private static void ToHouse1()
        {
            TownStartWorld.PlayFromStart();
            TownTestKit.Tap(Camera.main, TownScenes.DoorEntrancePosition);
            Assert.True(TownStartWorld.RunUntil(() => TownStartWorld.InScene(TownScenes.SecondArea)));
            Engine.RunFor(1f);
        }

        [Fact]
        public void House1DoorPortalCarriesTheDroppedItemToStreet1()
        {
            using (TownStartWorld town = new TownStartWorld())
            {
                ToHouse1();
                string ball = TownTestKit.Item<ItemDraggable>(CorePurposes.PortalBallId).UniqueDataID;

                // Dropped in the door's portal area, the ball goes through the door with the player.
                TownStartWorld.DragWorld(CorePurposes.PortalBallPosition, CorePurposes.DoorPortalPosition, 2f);
                Assert.True(TownStartWorld.RunUntil(() => TownStartWorld.InScene(TownScenes.MainArea)));

                // The save data moved it from House1 to Street1's top level (the door's area there).
                SaveDatabase data = SaveDataManager.LoadData();
                List<string> street1 = new List<string>();
                foreach (HierarchyData child in data.GetSceneHierarchyData((int)Games.Street + (int)StreetScenes.Street1).children.Keys) street1.Add(child.dataId);
                List<string> house1 = new List<string>();
                foreach (HierarchyData child in data.GetSceneHierarchyData((int)Games.Street + (int)StreetScenes.House1).children.Keys) house1.Add(child.dataId);
                Assert.Contains(ball, street1);
                Assert.DoesNotContain(ball, house1);
            }
        }

        [Fact]
        public void House1RandomFillerHandsItsItemsToTheShelf()
        {
            using (TownStartWorld town = new TownStartWorld())
            {
                ToHouse1();

                // Both blocks started in the filler; once the scene was up, each went to one of the shelf's places.
                ActionAreaAttach shelf = TownTestKit.Find<ActionAreaAttach>("FillerShelf");
                Assert.Equal(2, shelf.PossessedObjects.Count);
                List<float> xs = new List<float>();
                foreach (ItemBase item in shelf.PossessedObjects) xs.Add(item.transform.position.x);
                xs.Sort();
                Assert.Equal(CorePurposes.FillerShelfPlaces[0].x, xs[0], 1);
                Assert.Equal(CorePurposes.FillerShelfPlaces[1].x, xs[1], 1);
                // The filler turned itself off (an inactive object is not found).
                Assert.Null(GameObject.Find("RandomFiller"));
            }
        }

        [Fact]
        public void House1DeepSeaLinkMovesTheItemIntoTheSeaBed()
        {
            using (TownStartWorld town = new TownStartWorld())
            {
                ToHouse1();
                ItemDraggable shell = TownTestKit.Item<ItemDraggable>(CorePurposes.ShellId);

                // Dropped on the link, the shell moves up into the sea bed, which takes it once it is there.
                TownStartWorld.DragWorld(CorePurposes.ShellPosition, CorePurposes.DeepSeaLinkPosition, 2f);
                Engine.RunFor(2f);
                Assert.Contains(shell, TownTestKit.Find<ActionAreaAttach>("SeaBed").PossessedObjects);
                Assert.InRange(shell.transform.position.y, CorePurposes.SeaBedPosition.y - CorePurposes.SeaBedSize.y / 2f - 0.05f, CorePurposes.SeaBedPosition.y + CorePurposes.SeaBedSize.y / 2f + 0.05f);
            }
        }

        [Fact]
        public void House1PortalDropsWhatTheCalfHolds()
        {
            using (TownStartWorld town = new TownStartWorld())
            {
                ToHouse1();
                Animal calf = TownTestKit.Animal(AnimalType.ChildPig);
                ItemDraggable rattle = TownTestKit.Item<ItemDraggable>(CorePurposes.RattleId);

                // Handed to the portal when the scene was up, the calf lost the rattle from its hand: it dropped to the floor.
                Assert.Contains(calf, TownTestKit.Find<ActionAreaAttach>("CalfPortal").PossessedObjects);
                Assert.DoesNotContain(rattle, calf.RightHandArea.PossessedObjects);
                Assert.Contains(rattle, TownTestKit.Find<ActionAreaAttach>("FloorArea").PossessedObjects);
            }
        }

        [Fact]
        public void House1PortalTurnsTheCalfsHandsOffUntilItLeaves()
        {
            using (TownStartWorld town = new TownStartWorld())
            {
                ToHouse1();
                Animal calf = TownTestKit.Animal(AnimalType.ChildPig);

                // In the portal the calf's hands take nothing; taken out, they work again.
                Assert.Equal(ObjectState.InActive, calf.RightHandArea.CurrentState);
                TownStartWorld.DragWorld(CorePurposes.CalfTouchPosition, CorePurposes.CalfSlotDropPosition, 2f);
                Assert.DoesNotContain(calf, TownTestKit.Find<ActionAreaAttach>("CalfPortal").PossessedObjects);
                Assert.Equal(ObjectState.Active, calf.RightHandArea.CurrentState);
            }
        }

        [Fact]
        public void House1ChildAnimalSlotTakesTheCalfOnly()
        {
            using (TownStartWorld town = new TownStartWorld())
            {
                ToHouse1();
                Animal calf = TownTestKit.Animal(AnimalType.ChildPig);
                ActionAreaAttach slot = TownTestKit.Find<ActionAreaAttach>("CalfSlot");
                Assert.False(slot.CanItemTriggerArea(TownTestKit.Item<ItemDraggable>(CorePurposes.PotId)));

                TownStartWorld.DragWorld(CorePurposes.CalfTouchPosition, CorePurposes.CalfSlotDropPosition, 2f);
                Assert.Contains(calf, slot.PossessedObjects);
            }
        }

        [Fact]
        public void House1StoveCooksWhatCanCook()
        {
            using (TownStartWorld town = new TownStartWorld())
            {
                ToHouse1();
                ItemDraggable pot = TownTestKit.Item<ItemDraggable>(CorePurposes.PotId);
                ItemDraggable plate = TownTestKit.Item<ItemDraggable>(CorePurposes.PlateId);
                ActionAreaAttach stove = TownTestKit.Find<ActionAreaAttach>("Stove");

                // The plate cannot cook: the stove refuses it.
                TownStartWorld.DragWorld(CorePurposes.PlatePosition, CorePurposes.StovePosition, 2f);
                Assert.DoesNotContain(plate, stove.PossessedObjects);
                // The pot is taken and cooks.
                Assert.False(pot.EffectManager.IsCooking);
                TownStartWorld.DragWorld(CorePurposes.PotPosition, CorePurposes.StovePosition, 2f);
                Assert.Contains(pot, stove.PossessedObjects);
                Assert.True(pot.EffectManager.IsCooking);
            }
        }

        [Fact]
        public void House1TreatmentTakesOnePatchByItsCentre()
        {
            using (TownStartWorld town = new TownStartWorld())
            {
                ToHouse1();
                ItemDraggable first = Patch(CorePurposes.Patch1Position);
                ItemDraggable second = Patch(CorePurposes.Patch2Position);
                ActionAreaAttach treatment = TownTestKit.Find<ActionAreaAttach>("Treatment");

                // The patch's centre lands on the treat point.
                TownStartWorld.DragWorld(CorePurposes.Patch1Position, CorePurposes.TreatmentPosition, 2f);
                Assert.Contains(first, treatment.PossessedObjects);
                Vector3 centre = ((Transform)first.Get("centerPoint")).position;
                Assert.Equal(CorePurposes.TreatmentPosition.x, centre.x, 1);
                Assert.Equal(CorePurposes.TreatmentPosition.y, centre.y, 1);
                // A second patch is refused.
                TownStartWorld.DragWorld(CorePurposes.Patch2Position, CorePurposes.TreatmentPosition + new Vector3(0.4f, 0f, 0f), 2f);
                Assert.DoesNotContain(second, treatment.PossessedObjects);
            }
        }
}
}
