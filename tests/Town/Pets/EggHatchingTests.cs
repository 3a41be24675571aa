// Tests: J28 egg hatching, the crack shown by the hatch progress and saved, and a fully hatched egg giving up the
// pet it holds.
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using DRATEREX.Town.Pets;
using SVGImporter;
using TownHost;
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
            SaveableObjectStatic nest = PetsKit.StaticId(kit.Make<SaveableObjectStatic>("Nest"), "nest");
            nest.transform.position = new Vector3(2f, 0f, 0f);
            ActionAreaAttach nestArea = kit.Make<ActionAreaAttach>("NestArea", nest.gameObject);
            nestArea.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(3f, 2f);
            nestArea.gameObject.layer = PetsKit.AreaLayer;
            // Items in the nest keep the order they are given (the art's floor levels are not here).
            nestArea.Set("itemsSortingMode", System.Enum.Parse(nestArea.Get("itemsSortingMode").GetType(), "Manual"));
            nest.Set("ownedAreas", new List<ActionArea> { nestArea });
            nest.Initialize();

            HatchableEgg egg = kit.Item<HatchableEgg>("Egg", new Vector3(2f, 0f, 0f));
            StreetSVGAnimator crack = kit.Make<StreetSVGAnimator>("Crack", egg.gameObject);
            SVGAsset[] frames = { SVGAsset.CreatePlaceholder("Crack0"), SVGAsset.CreatePlaceholder("Crack1"), SVGAsset.CreatePlaceholder("Crack2"), SVGAsset.CreatePlaceholder("Crack3") };
            crack.Set("frames", frames).Set("svgRenderer", crack.gameObject.AddComponent<SVGRenderer>()).playOnAwake = false;
            HatchableEggAssetHolder eggArt = ScriptableObject.CreateInstance<HatchableEggAssetHolder>();
            eggArt.Set("assets", new List<HatchablePetColorAsset>());
            egg.Set("baseRender", egg.gameObject.AddComponent<SVGRenderer>()).Set("assetHolder", eggArt).Set("crackAnimator", crack);
            ActionAreaAttach hideArea = kit.Make<ActionAreaAttach>("PetHideArea", egg.gameObject);
            hideArea.gameObject.layer = PetsKit.AreaLayer;
            ItemPet pet = kit.Pet("Chick", egg.transform.position, hideArea.gameObject);
            egg.Set("ownedAreas", new List<ActionArea> { hideArea });
            egg.Initialize();
            egg.TryToAttach();
            Assert.Contains(egg, nestArea.PossessedObjects);
            Assert.Contains(pet, hideArea.PossessedObjects);

            egg.SetHatchProgress(0.5f);
            Assert.Equal(crack.Duration * 0.5f, crack.progress, 3);
            Assert.NotSame(frames[0], crack.SvgRender.vectorGraphics);

            // The egg is saved and loaded back as a scene load does, then the scene finishes loading.
            HatchableEggSaveData saved = (HatchableEggSaveData)PetsKit.RoundTrip(egg.GetSaveData());
            Assert.Equal(0.5f, saved.HatchProgress);
            egg.SetHatchProgress(0f);
            egg.ApplySaveData(saved);
            Assert.Equal(0.5f, egg.HatchProgress);
            Assert.Equal(crack.Duration * 0.5f, crack.progress, 3);
            egg.SetInitializeState(ObjectState.Active);
            kit.SceneInitialized();
            Assert.Equal(ObjectState.InActiveAndHiding, pet.CurrentState);

            egg.SetHatchProgress(1f);
            egg.ChangeToPet();
            Engine.Frame();
            Assert.Equal(ObjectState.Active, pet.CurrentState);
            Assert.DoesNotContain(pet, hideArea.PossessedObjects);
            Assert.DoesNotContain(egg, nestArea.PossessedObjects);
            Assert.Equal(ObjectState.InActiveAndHiding, egg.CurrentState);
            Assert.Contains(egg, (List<ItemDraggable>)kit.SceneManager.Get("orphanItems"));
        }
    }
}
