// Tests: a Mall item moved in an area comes back where it was after the area is left (saved) and entered again
// (rebuilt from its prefab by the saved data), with no second copy from the scene.
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using DRATEREX.Town.Street;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class MallSaveReloadTests
    {
        [Fact]
        public void TheViolinPutInItsCaseIsInTheCaseAgainAfterLeavingAndReenteringTheShoppingMall()
        {
            TownTestKit.InArea(Games.Mall, MallScenes.ShoppingMall, town =>
            {
                TownTestKit.Lines(TownTestKit.ViolinCaseLines);
                TownTestKit.Lines(TownTestKit.ViolinLines);

                // Out to the arcade and back: the case and the violin come back from the save data.
                TownTestKit.Enter(Games.Mall, MallScenes.Arcade);
                TownTestKit.Enter(Games.Mall, MallScenes.ShoppingMall);
                MallFloor4VionlinBoxItem box = Assert.Single(Object.FindObjectsOfType<MallFloor4VionlinBoxItem>());
                StreetRestaurantViolin violin = Assert.Single(Object.FindObjectsOfType<StreetRestaurantViolin>());
                Assert.Same(box.transform, violin.transform.parent.parent);
                Assert.Equal(-1.9f, violin.transform.position.x, 2);
                Assert.Equal(-3.32f, violin.transform.position.y, 2);
            });
        }
    }
}
