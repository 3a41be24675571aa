// Tests: J28 first-aid centre, the syringe filled by holding its tip over a medicine bottle, its fill and colour
// saved, and emptied by an injection.
using DRATEREX.Town.Core;
using DRATEREX.Town.Pets;
using SVGImporter;
using TownHost;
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
            FirstAidCenterMedicineBottleSuckArea bottle = kit.Make<FirstAidCenterMedicineBottleSuckArea>("BottleSuckArea");
            bottle.transform.position = new Vector3(3f, 0f, 0f);
            bottle.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
            bottle.Set("suckColor", Color.red);
            bottle.Initialize();

            FirstAidCenterInjector injector = kit.Item<FirstAidCenterInjector>("Injector", new Vector3(-3f, 0f, 0f));
            GameObject go = injector.gameObject;
            Transform tip = go.Child("Tip").transform;
            tip.localPosition = new Vector3(0.4f, 0f, 0f);
            Transform left = go.Child("Left").transform;
            left.localPosition = new Vector3(-1f, 0f, 0f);
            Transform right = go.Child("Right").transform;
            right.localPosition = new Vector3(0f, 0f, 0f);
            Transform piston = go.Child("Piston").transform;
            SVGRenderer water = go.Child("Water").AddComponent<SVGRenderer>();
            EffectController effect = PetsKit.Effect(go, "Effect");
            injector.Set("tipPoint", tip).Set("leftPoint", left).Set("rightPoint", right)
                    .Set("piston", piston).Set("waterRender", water).Set("effect", effect);
            injector.Initialize();

            // Picked up and carried until the tip is over the bottle, then held there.
            Input.SimulateTouch(TouchTestScene.ScreenPoint(kit.Camera, -3f, 0f));
            Engine.Frame();
            for (int i = 1; i <= 10; i++)
            {
                Input.SimulateMove(TouchTestScene.ScreenPoint(kit.Camera, -3f + 0.56f * i, 0f));
                Engine.Frame();
            }
            PetsKit.Run(2f);
            Input.SimulateRelease();
            Engine.Frame();

            Assert.Equal(-1f, piston.localPosition.x, 2);
            Assert.Equal(Color.red, water.color);
            Assert.Equal(1f, water.transform.localScale.x, 2);

            FirstAidCenterInjectorSaveData saved = (FirstAidCenterInjectorSaveData)PetsKit.RoundTrip(injector.GetSaveData());
            Assert.Equal(-1f, saved.pistonLocalPosition.x, 2);
            Assert.Equal(Color.red, saved.color);

            injector.OnPistonTap();
            Assert.True(effect.isPlaying());
            PetsKit.Run(1.5f);
            Assert.False(effect.isPlaying());
            Assert.Equal(0f, piston.localPosition.x, 2);
            Assert.Equal(0f, water.transform.localScale.x, 2);
            Assert.Equal(Color.white, water.color);

            injector.ApplySaveData(saved);
            Assert.Equal(-1f, piston.localPosition.x, 2);
            Assert.Equal(Color.red, water.color);
        }
    }
}
