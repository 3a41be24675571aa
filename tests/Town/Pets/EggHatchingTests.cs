// Tests: J28 egg hatching, the crack shown by the hatch progress and saved, and a fully hatched egg giving up the
// pet it holds.
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using DRATEREX.Town.Pets;
using SVGImporter;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class EggHatchingTests
    {
        [Fact]
        public void AnEggCracksWithItsProgressAndHatchesThePetInside()
        {
            PetsKit kit = new PetsKit();
            PetsAreas.EggNestParts parts = PetsAreas.EggNest(null, new Vector3(2f, 0f, 0f));
            SaveableObjectStatic nest = parts.Nest;
            ActionAreaAttach nestArea = parts.NestArea;
            // The nest is initialized before the egg, and the egg's TryToAttach seats the egg in
            // the nest area while the pet waits in the hide area.
            nest.Initialize();
            HatchableEgg egg = parts.Egg;
            StreetSVGAnimator crack = parts.Crack;
            SVGAsset[] frames = parts.Frames;
            ActionAreaAttach hideArea = parts.HideArea;
            ItemPet pet = parts.Pet;
            egg.Initialize();
            egg.TryToAttach();
            Assert.Contains(egg, nestArea.PossessedObjects);
            Assert.Contains(pet, hideArea.PossessedObjects);

            egg.SetHatchProgress(0.5f);
            // The crack follows the hatch progress: with a Duration of 2 s, progress 0.5 puts the
            // animator at 1 s, on a frame other than the first.
            Assert.Equal(crack.Duration * 0.5f, crack.progress, 3);
            Assert.NotSame(frames[0], crack.SvgRender.vectorGraphics);

            // The egg is saved and loaded back as a scene load does, then the scene finishes loading.
            HatchableEggSaveData saved = (HatchableEggSaveData)TownTestKit.RoundTrip(egg.GetSaveData());
            Assert.Equal(0.5f, saved.HatchProgress);
            // The progress is reset to 0 first, so the 0.5 read back can only come from the
            // record.
            egg.SetHatchProgress(0f);
            egg.ApplySaveData(saved);
            Assert.Equal(0.5f, egg.HatchProgress);
            Assert.Equal(crack.Duration * 0.5f, crack.progress, 3);
            egg.SetInitializeState(ObjectState.Active);
            kit.SceneInitialized();
            // Even after the scene finishes loading, an unhatched egg keeps its pet hidden.
            Assert.Equal(ObjectState.InActiveAndHiding, pet.CurrentState);

            egg.SetHatchProgress(1f);
            egg.ChangeToPet();
            // One frame passes after ChangeToPet before the pet's state is read.
            Engine.Frame();
            Assert.Equal(ObjectState.Active, pet.CurrentState);
            Assert.DoesNotContain(pet, hideArea.PossessedObjects);
            Assert.DoesNotContain(egg, nestArea.PossessedObjects);
            Assert.Equal(ObjectState.InActiveAndHiding, egg.CurrentState);
            // The hatched egg leaves the nest and sits in the scene manager's orphanItems list,
            // read through Get.
            Assert.Contains(egg, (List<ItemDraggable>)kit.SceneManager.Get("orphanItems"));
        }
    }
}
