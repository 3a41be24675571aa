// Tests: J28 pets start scene, the intro (dragon slide, giant, camera pan) ending with the dragon in the train,
// happy animals, the logo and the play button; a skip jumps to the same end.
using System.Reflection;
using DRATEREX.Town;
using DRATEREX.Town.Pets;
using SVGImporter;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;
using ZenvoRix;

namespace TownTests
{
    /// <summary>
    /// Kept in the "Engine" collection with the other scene tests, so they do not run in parallel.
    /// </summary>
    [Collection("Engine")]
    public class PetsStartSceneTests
    {
        /// <summary>The host's intro parts, and whether the animator said it completed.</summary>
        private sealed class Intro
        {
            public PetsAreas.Intro Parts;
            /// <summary>
            /// Set by the animator's OnAnimationComplete handler that Build adds.
            /// </summary>
            public bool Completed;
        }

        private static Intro Build(PetsKit kit)
        {
            // Clears StartSceneSoundHelper's static instance, so the intro built next does not
            // find one left by an earlier test.
            typeof(StartSceneSoundHelper).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            PetsAreas.Intro parts = PetsAreas.PetsIntro(new GameObject("PetsStartScene"), kit.Camera.transform);
            Intro intro = new Intro { Parts = parts };
            // Subscribed before Initialize, so a completion raised at any point after that is
            // recorded.
            intro.Parts.Animator.OnAnimationComplete += () => intro.Completed = true;
            intro.Parts.Animator.Initialize();
            return intro;
        }

        /// <summary>
        /// The end state that both the full run and a skip must reach.
        /// </summary>
        private static void AssertEnd(Intro intro)
        {
            Assert.True(intro.Completed);
            Assert.Equal(intro.Parts.CameraFinal.position, intro.Parts.Camera.position);
            Assert.Same(intro.Parts.Seat, intro.Parts.Dragon.parent);
            Assert.Equal(Vector3.zero, intro.Parts.Dragon.localPosition);
            Assert.True(intro.Parts.HappyFace.enabled);
            Assert.False(intro.Parts.NormalFace.enabled);
            Assert.True(intro.Parts.Logo.gameObject.activeSelf);
        }

        [Fact]
        public void TheIntroPansDownAndEndsWithTheDragonInTheTrainAndThePlayButton()
        {
            PetsKit kit = new PetsKit();
            Intro intro = Build(kit);
            // The camera's starting point is fixed. The play button starts at zero scale and the
            // logo starts hidden.
            Assert.Equal(new Vector3(0f, 8f, -10f), intro.Parts.Camera.position);
            Assert.Equal(Vector3.zero, intro.Parts.PlayButton.localScale);
            Assert.False(intro.Parts.Logo.gameObject.activeSelf);

            intro.Parts.Animator.StartAnimation();
            TownTestKit.Wait(1f);
            Assert.True(intro.Parts.Slide.isPlaying);
            Assert.True(intro.Parts.Giant.isPlaying);
            Assert.False(intro.Completed);
            // 2.8 s in, the slide sound is playing.
            TownTestKit.Wait(1.8f);
            Assert.True(intro.Parts.Sounds.IsSoundPlaying("Playground_DinoSlide"));

            TownTestKit.Wait(3f);
            // At 5.8 s the intro has finished.
            AssertEnd(intro);
            Assert.Equal(intro.Parts.LogoFinal.position.y, intro.Parts.Logo.position.y, 2);
            // At least 0.89 rather than exactly 1, to allow for where the button's scale tween
            // ends.
            Assert.True(intro.Parts.PlayButton.localScale.x >= 0.89f);

            intro.Parts.Animator.AnimateOutPlayButton();
            // The train and its sound start right after the call, with no wait.
            Assert.True(intro.Parts.Train.isPlaying);
            Assert.True(intro.Parts.Sounds.IsSoundPlaying("AmusementPark_Train_Out"));
            TownTestKit.Wait(1f);
            Assert.Equal(0f, intro.Parts.PlayButton.localScale.x, 3);
        }

        [Fact]
        public void SkippingTheIntroJumpsToItsEnd()
        {
            PetsKit kit = new PetsKit();
            Intro intro = Build(kit);
            intro.Parts.Animator.StartAnimation();
            TownTestKit.Wait(0.3f);

            // The skip returns true and leaves the end state at once, with no frames run in
            // between.
            Assert.True(intro.Parts.Animator.TrySkipAnimation(null, null));
            AssertEnd(intro);
            // Five more seconds pass without the slide sound or the camera moving, so nothing from
            // the skipped intro resumes.
            TownTestKit.Wait(5f);
            Assert.False(intro.Parts.Sounds.IsSoundPlaying("Playground_DinoSlide"));
            Assert.Equal(intro.Parts.CameraFinal.position, intro.Parts.Camera.position);
        }
    }
}
