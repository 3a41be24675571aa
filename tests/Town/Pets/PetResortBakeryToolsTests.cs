// Tests: the pet resort's bakery tools in the host's PetResort, driven by the README's input lines: the pastry bag
// held over the big cake pipes its decoration; the flour bowl (the camera stays still while it is held) pours flour
// into the cupcake mold or the big cake mold under it (three measures) and flies back; a mold put in the oven
// cooks there; a cupcake mold's cup takes no cookie mold (it goes on no item) and nothing while it holds flour.
using DRATEREX.Town;
using DRATEREX.Town.Core;
using DRATEREX.Town.Pets;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace TownTests
{
    [Collection("Engine")]
    public class PetResortBakeryToolsTests
    {
        private const string BagOverCake = "touch 928 119\nwait 0.1\nmove 1160 183\nwait 0.05\nmove 1392 248\nwait 0.5\nrelease\nwait 1";
        private const string BowlOverMold = "touch 496 113\nwait 0.1\nmove 830 119\nwait 0.05\nmove 1160 119\nwait 0.5\nrelease\nwait 1";
        private const string BowlOverCakeMold = "touch 496 113\nwait 0.1\nmove 625 119\nwait 0.05\nmove 754 119\nwait 0.5\nrelease\nwait 1";
        private const string CookieMoldOnMold = "touch 960 335\nwait 0.1\nmove 1098 227\nwait 0.05\nmove 1235 119\nwait 0.5\nrelease\nwait 1";
        private const string BagOnMold = "touch 928 119\nwait 0.1\nmove 1044 119\nwait 0.05\nmove 1160 119\nwait 0.5\nrelease\nwait 1";
        private const string MoldToOven = "touch 1160 119\nwait 0.1\nmove 1144 313\nwait 0.05\nmove 1122 508\nwait 0.05\nrelease\nwait 1";

        [Fact]
        public void TheBagDecoratesTheCakeTheBowlFillsAMoldAndTheOvenCooksIt()
        {
            TownTestKit.InArea(Games.Pets, PetsScenes.PetResort, town =>
            {
                PetResortBigCakeItem cake = Object.FindObjectOfType<PetResortBigCakeItem>();
                Assert.True(cake.HaveNotDecoration);
                TownTestKit.Lines(BagOverCake);
                Assert.Equal(1, ((CakeDecorationSaveData)TownTestKit.RoundTrip(cake.GetSaveData())).DecorateIndex);

                PetsResortCakeBowlTool bowl = Object.FindObjectOfType<PetsResortCakeBowlTool>();
                PetsResortCupcakeMoldTool left = null, right = null;
                foreach (PetsResortCupcakeMoldTool m in Object.FindObjectsOfType<PetsResortCupcakeMoldTool>())
                {
                    if (m.transform.position.x < 2.2f) left = m; else right = m;
                }
                Vector3 bowlHome = bowl.transform.position;
                Assert.True(bowl.HasFlour());
                TownTestKit.Lines(BowlOverMold);
                Assert.True(left.CanBake);
                Assert.False(right.CanBake);
                Assert.Equal(0f, Camera.main.transform.position.x, 2);
                Assert.Equal(bowlHome.x, bowl.transform.position.x, 2);
                // The big cake mold takes three measures: the bowl is empty after it.
                PetsResortCakeMoldTool cakeMold = Object.FindObjectOfType<PetsResortCakeMoldTool>();
                Assert.True(bowl.HasFlour());
                TownTestKit.Lines(BowlOverCakeMold);
                Assert.True(cakeMold.CanBake);
                Assert.False(bowl.HasFlour());

                PetResortOvenBakeCakeArea oven = Object.FindObjectOfType<PetResortOvenBakeCakeArea>();
                TownTestKit.Lines(MoldToOven);
                Assert.Contains(left, oven.PossessedObjects);
                Assert.True(left.EffectManager.IsCooking);
                Assert.True(town.World.Logged("no sound named BBQ"));
            });
        }

        [Fact]
        public void AMoldsCupTakesNoCookieMoldAndNothingWhileItHoldsFlour()
        {
            TownTestKit.InArea(Games.Pets, PetsScenes.PetResort, town =>
            {
                PetsResortCupcakeMoldTool left = null, right = null;
                foreach (PetsResortCupcakeMoldTool m in Object.FindObjectsOfType<PetsResortCupcakeMoldTool>())
                {
                    if (m.transform.position.x < 2.2f) left = m; else right = m;
                }
                PetsResortCakeTools cookieMold = System.Array.Find(Object.FindObjectsOfType<PetsResortCakeTools>(), t => t.CurrentCakeToolType == CakeToolTypeEnum.CookieMole);
                TownTestKit.Lines(CookieMoldOnMold);
                Assert.DoesNotContain(cookieMold, right.CakeArea.PossessedObjects);
                Assert.Equal("S-CUPCAKETRAY", cookieMold.Parent.UniqueDataID);

                TownTestKit.Lines(BowlOverMold);
                Assert.True(left.CanBake);
                PetsResortCakePastryBag bag = Object.FindObjectOfType<PetsResortCakePastryBag>();
                TownTestKit.Lines(BagOnMold);
                Assert.DoesNotContain(bag, left.CakeArea.PossessedObjects);
                Assert.Equal("S-CUPCAKETRAY", bag.Parent.UniqueDataID);
            });
        }
    }
}
