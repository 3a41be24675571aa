// Tests: the host's Park holds an animal for the Street purposes that need one: the README's input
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
        // The input lines (screen points, camera at the origin) that drive the Park's animal purposes, as the
        // README gives them: the umbrella into the animal's left hand; the water gun into its right hand; the
        // toothbrush into the cup, a tap on it there (the touch lifts it out of the cup, so it is readied), the
        // toothbrush then the toothpaste held at the animal's mouth (each followed by ParkReleaseLines).
        private const string ParkUmbrellaLines = "touch 852 248.4\nwait 0.05\nmove 843.9 329.4\nwait 0.05\nmove 835.8 410.4\nwait 0.05\nmove 827.7 491.4\nwait 0.05\nmove 819.6 572.4\nwait 0.05\nrelease\nwait 1";
        private const string ParkWaterGunLines = "touch 1446 248.4\nwait 0.05\nmove 1359.6 248.4\nwait 0.05\nmove 1273.2 248.4\nwait 0.05\nmove 1186.8 248.4\nwait 0.05\nmove 1100.4 248.4\nwait 0.05\nmove 1100.4 329.4\nwait 0.05\nmove 1100.4 410.4\nwait 0.05\nmove 1100.4 491.4\nwait 0.05\nmove 1100.4 572.4\nwait 0.05\nrelease\nwait 1";
        private const string ParkCupLines = "touch 1122 248.4\nwait 0.05\nmove 1078.8 367.2\nwait 0.05\nmove 1035.6 486\nwait 0.05\nmove 992.4 604.8\nwait 0.05\nmove 949.2 723.6\nwait 0.05\nmove 906 842.4\nwait 0.05\nmove 862.8 961.2\nwait 0.05\nrelease\nwait 1";
        private const string ParkReadyLines = "touch 862.8 961.2\nwait 0.1\nrelease\nwait 0.5";
        private const string ParkBrushLines = "touch 862.8 961.2\nwait 0.05\nmove 897.9 891\nwait 0.05\nmove 933 820.8\nwait 0.05\nmove 968.1 750.6\nwait 0.05\nmove 1003.2 680.4\nwait 0.05\nwait 0.5";
        private const string ParkPasteLines = "touch 1284 248.4\nwait 0.05\nmove 1203 356.4\nwait 0.05\nmove 1122 464.4\nwait 0.05\nmove 1041 572.4\nwait 0.05\nmove 960 680.4\nwait 0.05\nwait 0.5";
        private const string ParkReleaseLines = "release\nwait 1";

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
                TownTestKit.Lines(ParkUmbrellaLines);
                Assert.Contains(umbrella, animal.LeftHandArea.PossessedObjects);
                Assert.True(canopy.direction);

                // The water gun put in its right hand sprays.
                ItemWaterGun gun = Find<ItemWaterGun>("WaterGun");
                TownTestKit.Lines(ParkWaterGunLines);
                Assert.Contains(gun, animal.RightHandArea.PossessedObjects);
                Assert.True(((EffectController)gun.Get("effect")).isPlaying());

                // The toothbrush in the cup: the cup's watcher makes it untappable while it sits there.
                ItemToothbrush brush = Find<ItemToothbrush>("ToothbrushBlue");
                ActionAreaAttachSlot cup = GameObject.Find("CupSlot").GetComponent<ActionAreaAttachSlot>();
                TownTestKit.Lines(ParkCupLines);
                Assert.Contains(brush, cup.PossessedObjects);
                Assert.False((bool)brush.Get("isClickable"));
                brush.SetToClicked();
                Assert.False((bool)brush.Get("isClicked"));

                // A tap lifts it out of the cup first (clickable again): it is readied.
                TownTestKit.Lines(ParkReadyLines);
                Assert.True((bool)brush.Get("isClicked"));

                // Held with its bristles at the mouth, it brushes; the brushing stops a second later.
                Assert.False(brushing.isPlaying());
                TownTestKit.Lines(ParkBrushLines);
                Assert.True(brushing.isPlaying());
                TownTestKit.Lines(ParkReleaseLines);
                Engine.RunFor(1f);
                Assert.False(brushing.isPlaying());

                // The toothpaste held at the mouth brushes too.
                TownTestKit.Lines(ParkPasteLines);
                Assert.True(brushing.isPlaying());
                TownTestKit.Lines(ParkReleaseLines);
            }
        }

        [Fact]
        public void WaterGunTakenFromTheHandGoesQuiet()
        {
            TownTestKit.InArea(Games.Street, StreetScenes.Park, town =>
            {
                Animal animal = TownTestKit.Animal(AnimalType.Cat);
                ItemWaterGun gun = Find<ItemWaterGun>("WaterGun");
                TownTestKit.Lines(ParkWaterGunLines);
                Assert.True(DRATEREX.Town.ItemSoundManager.Instance.IsSoundPlaying("WaterGun"));

                // Taken out of the hand and put down on the floor: its sounds stop.
                Vector3 held = gun.transform.position;
                TownTestKit.DragScreen(TownTestKit.ScreenPoint(Camera.main, held.x, held.y), new Vector2(600f, 300f));
                Assert.DoesNotContain(gun, animal.RightHandArea.PossessedObjects);
                Assert.False(DRATEREX.Town.ItemSoundManager.Instance.IsSoundPlaying("WaterGun"));
            });
        }
    }
}
