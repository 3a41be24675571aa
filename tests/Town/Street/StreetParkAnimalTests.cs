// Tests: the host's Park holds an animal for the Street purposes that need one (issue 12): the README's input
// lines run as the host runs them, in the scene the host builds: an umbrella opens in the animal's hand, a
// water gun sprays from its other hand, a toothbrush in the cup cannot be readied while it sits there, a
// readied toothbrush and toothpaste held at the animal's mouth brush its teeth.
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;
using ZenvoRix;

namespace TownTests
{
    [Collection("Engine")]
    public class StreetParkAnimalTests
    {
        private static T Find<T>(string name) where T : Component
        {
            foreach (T found in Object.FindObjectsOfType<T>())
            {
                if (found.name.StartsWith(name)) return found;
            }
            return null;
        }

        [Fact]
        public void UmbrellaWaterGunAndToothCareRunFromTheHostsInputLines()
        {
            using (TownStartWorld town = new TownStartWorld())
            {
                TownTestKit.Enter(Games.Street, StreetScenes.Park);
                Animal animal = TownTestKit.Animal(AnimalType.Cat);
                ActionAreaAnimalMouth mouth = animal.GetComponentInChildren<ActionAreaAnimalMouth>();
                EffectController brushing = (EffectController)mouth.Get("toothBrushEffect");

                // The umbrella put in the animal's left hand opens.
                Umbrella umbrella = Find<Umbrella>("Umbrella");
                StreetSVGAnimator canopy = (StreetSVGAnimator)umbrella.Get("animation");
                TownTestKit.Lines(StreetPurposes.ParkUmbrellaLines);
                Assert.Contains(umbrella, animal.LeftHandArea.PossessedObjects);
                Assert.True(canopy.direction);

                // The water gun put in its right hand sprays.
                ItemWaterGun gun = Find<ItemWaterGun>("WaterGun");
                TownTestKit.Lines(StreetPurposes.ParkWaterGunLines);
                Assert.Contains(gun, animal.RightHandArea.PossessedObjects);
                Assert.True(((EffectController)gun.Get("effect")).isPlaying());

                // The toothbrush in the cup: the cup's watcher makes it untappable while it sits there.
                ItemToothbrush brush = Find<ItemToothbrush>("ToothbrushBlue");
                ActionAreaAttachSlot cup = GameObject.Find("CupSlot").GetComponent<ActionAreaAttachSlot>();
                TownTestKit.Lines(StreetPurposes.ParkCupLines);
                Assert.Contains(brush, cup.PossessedObjects);
                Assert.False((bool)brush.Get("isClickable"));
                brush.SetToClicked();
                Assert.False((bool)brush.Get("isClicked"));

                // A tap lifts it out of the cup first (clickable again): it is readied.
                TownTestKit.Lines(StreetPurposes.ParkReadyLines);
                Assert.True((bool)brush.Get("isClicked"));

                // Held with its bristles at the mouth, it brushes; the brushing stops a second later.
                Assert.False(brushing.isPlaying());
                TownTestKit.Lines(StreetPurposes.ParkBrushLines);
                Assert.True(brushing.isPlaying());
                TownTestKit.Lines(StreetPurposes.ParkReleaseLines);
                Engine.RunFor(1f);
                Assert.False(brushing.isPlaying());

                // The toothpaste held at the mouth brushes too.
                TownTestKit.Lines(StreetPurposes.ParkPasteLines);
                Assert.True(brushing.isPlaying());
                TownTestKit.Lines(StreetPurposes.ParkReleaseLines);
            }
        }
    }
}
