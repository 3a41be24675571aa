// Tests: a magic potion held over the cauldron's hover area pours: the cauldron's liquid takes its colour half a
// second later and the potion is empty; a stoppered potion does not pour.
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Pets;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class MagicPotionTests
    {
        [Fact]
        public void APotionOverTheCauldronPoursItsColourUnlessStoppered()
        {
            PetsKit kit = new PetsKit("FairyTailRide_Cauldron");
            PetsAreas.SpellBookSet set = null;
            PetsAreas.PotionParts potion = null, stoppered = null;
            FairytaleRideMagicPotionStopperItem stopper = null;
            Engine.Build(() =>
            {
                set = PetsAreas.SpellBook(null, new Vector3(-6f, 3f, 0f), new Vector3(-6f, 0f, 0f), new Vector3(0f, 3.5f, 0f));
                potion = PetsAreas.Potion(null, new Vector3(-2f, -3f, 0f), Color.green);
                stoppered = PetsAreas.Potion(null, new Vector3(2f, -3f, 0f), Color.blue);
                stopper = PetsAreas.Item<FairytaleRideMagicPotionStopperItem>("Stopper", new Vector3(4f, -3f, 0f));
            });
            set.Area.Initialize();
            set.PourArea.Initialize();
            potion.Potion.Initialize();
            stoppered.Potion.Initialize();
            stopper.Initialize();
            Color before = set.Liquid.color;
            Assert.False(potion.Potion.IsEmpty);

            // The stopper put on the second potion: held over the cauldron it keeps its liquid.
            kit.Drag(new Vector3(4f, -3f, 0f), stoppered.StopperArea.transform.position);
            TownTestKit.Wait(0.5f);
            Assert.Contains(stopper, stoppered.StopperArea.PossessedObjects);
            Assert.True(stoppered.Potion.HasStopper);
            Vector3 over = set.PourArea.transform.position;
            kit.Drag(stoppered.Potion.transform.position, over);
            TownTestKit.Wait(1f);
            Assert.False(stoppered.Potion.IsEmpty);
            Assert.Equal(before, set.Liquid.color);

            // The open potion pours: empty, and the cauldron's liquid green.
            kit.Drag(new Vector3(-2f, -3f, 0f), over);
            TownTestKit.Wait(1f);
            Assert.True(potion.Potion.IsEmpty);
            Assert.Equal(Color.green.r, set.Liquid.color.r, 2);
            Assert.Equal(Color.green.g, set.Liquid.color.g, 2);
            Assert.Equal(Color.green.b, set.Liquid.color.b, 2);
        }
    }
}
