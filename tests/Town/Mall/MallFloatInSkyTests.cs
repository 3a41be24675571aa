// Tests: the shopping mall's sky (a float-in-sky area): a big balloon let go there floats up onto the sky line and
// bobs, and it is still in the sky after the area is left (saved) and entered again.
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class MallFloatInSkyTests
    {
        /// <summary>Shopping mall: the big blue balloon carried straight up into the sky and let go.</summary>
        private const string SkyLines = "touch 636 702\nwait 0.1\nmove 636 850\nwait 0.1\nmove 636 1010\nwait 0.1\nrelease\nwait 3";

        private static MallFloor4BalloonItem Blue()
        {
            MallFloor4BalloonItem blue = null;
            foreach (MallFloor4BalloonItem item in Object.FindObjectsOfType<MallFloor4BalloonItem>())
            {
                if ((BalloonTypeEnum)item.Get("balloonType") == BalloonTypeEnum.Blue) Assert.Null(blue);
                if ((BalloonTypeEnum)item.Get("balloonType") == BalloonTypeEnum.Blue) blue = item;
            }
            return blue;
        }

        [Fact]
        public void ABigBalloonLetGoInTheSkyFloatsUpToTheSkyLineAndStaysThere()
        {
            TownTestKit.InArea(Games.Mall, MallScenes.ShoppingMall, town =>
            {
                MallFloor4BalloonItem blue = Blue();
                float skyLine = MallAreas.SkyPosition.y + MallAreas.SkyLineLocal.y;
                TownTestKit.Lines(SkyLines);
                Assert.Contains(blue, Object.FindObjectOfType<ActionAreaFloatInSky>().PossessedObjects);
                Assert.InRange(blue.transform.position.y, skyLine - 0.6f, skyLine + 0.6f);

                // Out to the arcade and back: the balloon comes back from the save data, still in the sky.
                TownTestKit.Enter(Games.Mall, MallScenes.Arcade);
                TownTestKit.Enter(Games.Mall, MallScenes.ShoppingMall);
                blue = Blue();
                Assert.Contains(blue, Object.FindObjectOfType<ActionAreaFloatInSky>().PossessedObjects);
                Assert.InRange(blue.transform.position.y, skyLine - 0.6f, skyLine + 0.6f);
            });
        }
    }
}
