// Tests: J28 first-aid centre, the syringe filled by holding its tip over a medicine bottle, its fill and colour
// saved, and emptied by an injection.
using DRATEREX.Town.Core;
using DRATEREX.Town.Pets;
using SVGImporter;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class FirstAidCenterTests
    {
        [Fact]
        public void HoldingTheTipOverABottleFillsTheSyringeWhichAnInjectionEmpties()
        {
            PetsKit kit = new PetsKit();
            FirstAidCenterMedicineBottleSuckArea bottle = PetsAreas.MedicineBottle(null, new Vector3(3f, 0f, 0f), Color.red);
            bottle.Initialize();

            PetsAreas.Syringe syringe = PetsAreas.Injector(null, new Vector3(-3f, 0f, 0f));
            FirstAidCenterInjector injector = syringe.Injector;
            Transform piston = syringe.Piston;
            SVGRenderer water = syringe.Water;
            EffectController effect = syringe.Effect;
            injector.Initialize();

            // Picked up and carried until the tip is over the bottle, then held there.
            Input.SimulateTouch(TownTestKit.ScreenPoint(kit.Camera, -3f, 0f));
            Engine.Frame();
            for (int i = 1; i <= 10; i++)
            {
                Input.SimulateMove(TownTestKit.ScreenPoint(kit.Camera, -3f + 0.56f * i, 0f));
                Engine.Frame();
            }
            TownTestKit.Wait(2f);
            Input.SimulateRelease();
            Engine.Frame();

            Assert.Equal(-1f, piston.localPosition.x, 2);
            Assert.Equal(Color.red, water.color);
            Assert.Equal(1f, water.transform.localScale.x, 2);

            FirstAidCenterInjectorSaveData saved = (FirstAidCenterInjectorSaveData)TownTestKit.RoundTrip(injector.GetSaveData());
            Assert.Equal(-1f, saved.pistonLocalPosition.x, 2);
            Assert.Equal(Color.red, saved.color);

            injector.OnPistonTap();
            Assert.True(effect.isPlaying());
            TownTestKit.Wait(1.5f);
            Assert.False(effect.isPlaying());
            Assert.Equal(0f, piston.localPosition.x, 2);
            Assert.Equal(0f, water.transform.localScale.x, 2);
            Assert.Equal(Color.white, water.color);

            injector.ApplySaveData(saved);
            Assert.Equal(-1f, piston.localPosition.x, 2);
            Assert.Equal(Color.red, water.color);

            // Put straight on a treatment point (no move tween, as the scene's restore puts it), the filled syringe injects.
            ActionAreaForTreatment treatment = PetsAreas.Area<ActionAreaForTreatment>("Treatment", null, new Vector3(0f, 2f, 0f), new Vector2(1f, 1f));
            treatment.Set("attachPoint", treatment.transform);
            treatment.Initialize();
            Assert.True(treatment.ForceTriggerAction(injector));
            Assert.True(effect.isPlaying());
        }
    }
}
