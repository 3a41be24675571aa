// Tests: the swimming pool's water is a float area: a floating item put in it bobs (with the splash sound), and the
// bobbing is reset to where it landed before the scene is saved.
using System.Collections;
using DRATEREX.Town.Pets;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class PetResortFloatAreaTests
    {
        [Fact]
        public void AFloatingItemBobsInThePoolAndIsResetBeforeTheSave()
        {
            PetsKit kit = new PetsKit("DeepSea_WaterSurface_Splash");
            PetsAreas.Pool swimming = null;
            Engine.Build(() => swimming = PetsAreas.SwimmingPool(null, new Vector3(3f, 2f, 0f)));
            PetResortFloatArea water = Assert.IsType<PetResortFloatArea>(swimming.Area);
            swimming.Owner.Initialize();
            FairytaleRideCrystalBallItem ball = null;
            Engine.Build(() => ball = PetsAreas.CrystalBall(null, new Vector3(-3f, -2f, 0f)));
            ball.Initialize();

            kit.Drag(new Vector3(-3f, -2f, 0f), new Vector3(3f, 2f, 0f));
            TownTestKit.Wait(0.5f);
            Assert.Contains(ball, water.PossessedObjects);
            Assert.True(kit.Playing("DeepSea_WaterSurface_Splash"));

            // It bobs: its height changes from frame to frame around where it landed.
            IDictionary floaters = (IDictionary)water.Get("diveBehaviourDIctionary");
            Assert.Single(floaters);
            object behaviour = null;
            foreach (object b in floaters.Values) behaviour = b;
            Vector3 landed = (Vector3)behaviour.Get("originalPosition");
            float low = float.MaxValue, high = float.MinValue;
            for (int i = 0; i < 60; i++)
            {
                Engine.Frame();
                low = Mathf.Min(low, ball.transform.localPosition.y);
                high = Mathf.Max(high, ball.transform.localPosition.y);
            }
            Assert.True(high - low > 0.05f, "bob range " + (high - low));

            // Before the save: back where it landed.
            kit.SceneManager.OnScenePreparingSave();
            Assert.Equal(landed, ball.transform.localPosition);
        }
    }
}
