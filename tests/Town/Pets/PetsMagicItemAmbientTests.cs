// Tests: a magic item dropped in the cauldron gives the liquid its own set colour (not a random one); the park's
// ambient player loops the closed-door ambience and swaps to the other loop as the scene door opens or closes.
using DRATEREX.Town.Core;
using DRATEREX.Town.Pets;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class PetsMagicItemAmbientTests
    {
        [Fact]
        public void AMagicItemInTheCauldronGivesTheLiquidItsColour()
        {
            PetsKit kit = new PetsKit("FairyTailRide_Cauldron");
            PetsAreas.SpellBookSet set = null;
            FairytaleRideMagicItem stone = null;
            Color color = new Color(0.6f, 0.2f, 0.9f, 1f);
            Engine.Build(() =>
            {
                set = PetsAreas.SpellBook(null, new Vector3(-6f, 3f, 0f), new Vector3(-2f, 0f, 0f), new Vector3(0f, 3.5f, 0f));
                stone = PetsAreas.MagicItem("MagicStone01", null, new Vector3(2f, -3f, 0f), color);
            });
            set.Cauldron.Initialize();
            stone.Initialize();

            kit.Drag(new Vector3(2f, -3f, 0f), new Vector3(-2f, 0f, 0f));
            TownTestKit.Wait(0.5f);
            Assert.Contains(stone, set.Area.PossessedObjects);
            Assert.Equal(color.r, set.Liquid.color.r, 3);
            Assert.Equal(color.g, set.Liquid.color.g, 3);
            Assert.Equal(color.b, set.Liquid.color.b, 3);
        }

        [Fact]
        public void TheParkAmbienceSwapsAsTheDoorOpensAndCloses()
        {
            PetsKit kit = new PetsKit("Door_Open", "Door_Close", PetsAreas.ParkAmbientClosed, PetsAreas.ParkAmbientOpen);
            SceneDoorBase door = null;
            PetsParkAmbientPlayer player = null;
            Engine.Build(() =>
            {
                GameObject holder = new GameObject("Holder");
                door = TownScenes.Door(holder, "Door", new Vector3(0f, 2f, 0f), new Vector3(0f, -2f, 0f), 0);
                TownEditor.Serialize(door);
                PetsAreas.StaticId((SceneDoorByTweener)door, "S-DOOR");
                player = PetsAreas.ParkAmbient(holder, door);
            });
            door.Initialize();
            player.Initialize();
            Assert.False(kit.Playing(PetsAreas.ParkAmbientClosed));
            TownTestKit.Wait(0.7f);
            Assert.True(kit.Playing(PetsAreas.ParkAmbientClosed));

            // The door is open at first: a tap on its open leaf closes it (the closed loop again), a tap on the
            // closed leaf opens it (the open loop instead).
            kit.Tap(1.5f, 2f);
            TownTestKit.Wait(1f);
            Assert.True(kit.Playing(PetsAreas.ParkAmbientClosed));
            kit.Tap(0f, 2f);
            TownTestKit.Wait(1f);
            Assert.True(kit.Playing(PetsAreas.ParkAmbientOpen));
            Assert.False(kit.Playing(PetsAreas.ParkAmbientClosed));
        }
    }
}
