// Tests: first-aid centre bandage roll, a touch on its patch end pulls a cached patch out into the hand, scissors held
// over the roll cut the next patch off beside it, and the empty roll shows its empty art and smaller collider; a medicine
// bottle held over a patch tilts (its cover off) and tints the patch, whose colour is saved.
using DRATEREX.Town.Core;
using DRATEREX.Town.Pets;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class FirstAidCenterBandageTests
    {
        [Fact]
        public void TouchPullsAPatchOutAndScissorsCutTheLastOneLeavingTheRollEmpty()
        {
            PetsKit kit = new PetsKit("Item_Scissors");
            ActionAreaAttach floor = PetsAreas.Area<ActionAreaAttach>("Floor", null, Vector3.zero, new Vector2(20f, 10f));
            floor.Set("isFloorArea", true);
            floor.Initialize();

            PetsAreas.BandageParts roll = PetsAreas.Bandage(null, Vector3.zero);
            FirstAidCenterBandage bandage = roll.Bandage;
            bandage.Initialize();
            FirstAidCenterBandagePatch first = PetsAreas.BandagePatch(null, new Vector3(5f, 3f, 0f)).Patch;
            FirstAidCenterBandagePatch second = PetsAreas.BandagePatch(null, new Vector3(5f, 3f, 0f)).Patch;
            first.Initialize();
            second.Initialize();
            Assert.True(roll.PatchCache.ForceTriggerAction(first, Vector3.zero));
            Assert.True(roll.PatchCache.ForceTriggerAction(second, Vector3.zero));
            kit.SceneInitialized();
            Assert.Equal(2, roll.PatchCache.PossessedObjects.Count);
            Assert.True(roll.NormalSvg.activeSelf);
            Assert.False(roll.EmptySvg.activeSelf);

            // The touch on the patch end takes the first patch and the same finger carries it away.
            kit.Drag(new Vector3(0.9f, 0f, 0f), new Vector3(3f, 2f, 0f), 8);
            TownTestKit.Wait(1f);
            Assert.Single(roll.PatchCache.PossessedObjects);
            Assert.Contains(first, floor.PossessedObjects);
            Assert.Equal(3f, first.transform.position.x, 1);
            Assert.True(roll.NormalSvg.activeSelf);

            // Scissors whose tip (0.5 left of their centre) is held over the roll cut the other patch off, one unit right.
            FirstAidCenterForfex forfex = PetsAreas.Forfex(null, new Vector3(4f, -2f, 0f)).Forfex;
            forfex.Initialize();
            Input.SimulateTouch(TownTestKit.ScreenPoint(kit.Camera, 4f, -2f));
            Engine.Frame();
            for (int i = 1; i <= 8; i++)
            {
                Input.SimulateMove(TownTestKit.ScreenPoint(kit.Camera, 4f - 3.5f * i / 8f, -2f + 2f * i / 8f));
                Engine.Frame();
            }
            TownTestKit.Wait(1.2f);
            Input.SimulateRelease();
            Engine.Frame();
            TownTestKit.Wait(1f);

            Assert.Empty(roll.PatchCache.PossessedObjects);
            Assert.Contains(second, floor.PossessedObjects);
            Assert.Equal(1f, second.transform.position.x, 1);
            Assert.False(roll.NormalSvg.activeSelf);
            Assert.True(roll.EmptySvg.activeSelf);
            Assert.Equal(0.6f, roll.Collider.size.x, 2);
        }

        [Fact]
        public void AMedicineBottleHeldOverAPatchTiltsAndTintsItAndTheColourIsSaved()
        {
            PetsKit kit = new PetsKit();
            PetsAreas.PatchParts parts = PetsAreas.BandagePatch(null, Vector3.zero);
            FirstAidCenterBandagePatch patch = parts.Patch;
            patch.Initialize();
            PetsAreas.BottleParts bottleParts = PetsAreas.PatchBottle(null, new Vector3(3f, 0f, 0f), BandagePatchColor.Blue, Color.blue);
            FirstAidCenterMedicineBottle bottle = bottleParts.Bottle;
            bottle.Initialize();

            Input.SimulateTouch(TownTestKit.ScreenPoint(kit.Camera, 3f, 0f));
            Engine.Frame();
            for (int i = 1; i <= 8; i++)
            {
                Input.SimulateMove(TownTestKit.ScreenPoint(kit.Camera, 3f - 3f * i / 8f, 0f));
                Engine.Frame();
            }
            TownTestKit.Wait(0.5f);
            Assert.False(bottleParts.Cover.activeSelf);
            Assert.True(bottleParts.Tilt.localEulerAngles.z > 1f);
            Assert.True(parts.Effect.isPlaying());
            TownTestKit.Wait(1f);
            Input.SimulateRelease();
            Engine.Frame();
            TownTestKit.Wait(1f);

            // The art follows a second after the tint; the cover is back once the bottle no longer pours.
            Assert.Same(parts.Svgs[(int)BandagePatchColor.Blue], parts.Render.vectorGraphics);
            Assert.True(bottleParts.Cover.activeSelf);
            BandagePatchSaveData saved = (BandagePatchSaveData)TownTestKit.RoundTrip(patch.GetSaveData());
            Assert.Equal((int)BandagePatchColor.Blue, saved.color);
            patch.ApplySaveData(saved);
            Assert.Same(parts.Svgs[(int)BandagePatchColor.Blue], parts.Render.vectorGraphics);
        }
    }
}
