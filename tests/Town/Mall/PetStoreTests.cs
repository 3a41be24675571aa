// Tests: the Mall pet store entered as the host enters it (--game Mall --scene PetStore), driven by the
// README's input lines: the pet fed pet food at its mouth eats it and poops from its pool (item 20502) 2 s later;
// the brush carried over the pet grooms it (happy face, the brush's effect) until it is let go.
using System;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class PetStoreTests
    {
        /// <summary>Pet store: the brush carried over the pet: the pet is groomed (happy face, the brush's effect plays), and it stops on release.</summary>
        private const string PetBrushLines = "touch 1284 216\nwait 0.1\nmove 1100 270\nwait 0.1\nmove 960 324\nwait 0.5\nrelease\nwait 1";

        private static int ActivePoops()
        {
            int count = 0;
            foreach (ItemPetPoop poop in UnityEngine.Object.FindObjectsOfType<ItemPetPoop>())
            {
                if (poop.gameObject.activeInHierarchy && poop.ItemId == 20502) count++;
            }
            return count;
        }

        [Fact]
        public void ThePetEatsTheFoodAtItsMouthAndPoopsTwoSecondsLater()
        {
            TownTestKit.InArea(Games.Mall, MallScenes.PetStore, town =>
            {
                ItemPetFood food = UnityEngine.Object.FindObjectOfType<ItemPetFood>();
                ActionAreaPetMouth mouth = UnityEngine.Object.FindObjectOfType<ActionAreaPetMouth>();
                Assert.Equal(0, ActivePoops());

                // Up to the mouth: the food is taken and starts shrinking away; no poop yet.
                string[] lines = TownTestKit.PetFoodLines.Split('\n');
                TownTestKit.Lines(string.Join("\n", lines, 0, lines.Length - 1) + "\nwait 1.5");
                Assert.True(food.transform.localScale.x < 1f);
                Assert.Equal(0, ActivePoops());

                // Eaten: the food is gone from the mouth (an orphan, hidden); two seconds after eating the pet poops.
                Engine.RunFor(2.5f);
                Assert.DoesNotContain(food, mouth.PossessedObjects);
                Assert.Null(food.transform.parent);
                Assert.Equal(1, ActivePoops());
            });
        }

        [Fact]
        public void TheBrushOverThePetGroomsItUntilLetGo()
        {
            TownTestKit.InArea(Games.Mall, MallScenes.PetStore, town =>
            {
                ItemPetStoreTools brush = UnityEngine.Object.FindObjectOfType<ItemPetStoreTools>();
                string[] lines = PetBrushLines.Split('\n');
                TownTestKit.Lines(string.Join("\n", lines, 0, lines.Length - 2));
                Assert.True((bool)brush.Get("IsDraggingOverPet"));
                Assert.Equal(ItemPetFaceType.Happy, UnityEngine.Object.FindObjectOfType<ItemPet>().PetVisual.GetPetFaceType());
                Assert.True(((EffectController)brush.Get("effect")).isPlaying());
                TownTestKit.Lines(string.Join("\n", lines, lines.Length - 2, 2));
                Assert.False((bool)brush.Get("IsDraggingOverPet"));
            });
        }
    }
}
