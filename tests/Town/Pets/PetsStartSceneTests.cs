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
    [Collection("Engine")]
    public class PetsStartSceneTests
    {
        private sealed class Intro
        {
            public PetsAreas.Intro Parts;
            public PetsStartSceneAnimator Animator;
            public Transform Camera, CameraFinal, Dragon, Seat, Logo, LogoFinal, PlayButton;
            public Animation Slide, Giant, Train;
            public SVGRenderer NormalFace, HappyFace;
            public SoundPlayer Sounds;
            public bool Completed;
        }

        private static Intro Build(PetsKit kit)
        {
            typeof(StartSceneSoundHelper).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            PetsAreas.Intro parts = PetsAreas.PetsIntro(new GameObject("PetsStartScene"), kit.Camera.transform);
            Intro intro = new Intro
            {
                Parts = parts, Animator = parts.Animator, Camera = parts.Camera, CameraFinal = parts.CameraFinal, Dragon = parts.Dragon,
                Seat = parts.Seat, Logo = parts.Logo, LogoFinal = parts.LogoFinal, PlayButton = parts.PlayButton, Slide = parts.Slide,
                Giant = parts.Giant, Train = parts.Train, NormalFace = parts.NormalFace, HappyFace = parts.HappyFace, Sounds = parts.Sounds,
            };
            intro.Animator.OnAnimationComplete += () => intro.Completed = true;
            intro.Animator.Initialize();
            return intro;
        }

        private static void AssertEnd(Intro intro)
        {
            Assert.True(intro.Completed);
            Assert.Equal(intro.CameraFinal.position, intro.Camera.position);
            Assert.Same(intro.Seat, intro.Dragon.parent);
            Assert.Equal(Vector3.zero, intro.Dragon.localPosition);
            Assert.True(intro.HappyFace.enabled);
            Assert.False(intro.NormalFace.enabled);
            Assert.True(intro.Logo.gameObject.activeSelf);
        }

        [Fact]
        public void TheIntroPansDownAndEndsWithTheDragonInTheTrainAndThePlayButton()
        {
            PetsKit kit = new PetsKit();
            Intro intro = Build(kit);
            Assert.Equal(new Vector3(0f, 8f, -10f), intro.Camera.position);
            Assert.Equal(Vector3.zero, intro.PlayButton.localScale);
            Assert.False(intro.Logo.gameObject.activeSelf);

            intro.Animator.StartAnimation();
            PetsKit.Run(1f);
            Assert.True(intro.Slide.isPlaying);
            Assert.True(intro.Giant.isPlaying);
            Assert.False(intro.Completed);
            PetsKit.Run(1.8f);
            Assert.True(intro.Sounds.IsPlaying("Playground_DinoSlide"));

            PetsKit.Run(3f);
            AssertEnd(intro);
            Assert.Equal(intro.LogoFinal.position.y, intro.Logo.position.y, 2);
            Assert.True(intro.PlayButton.localScale.x >= 0.89f);

            intro.Animator.AnimateOutPlayButton();
            Assert.True(intro.Train.isPlaying);
            Assert.True(intro.Sounds.IsPlaying("AmusementPark_Train_Out"));
            PetsKit.Run(1f);
            Assert.Equal(0f, intro.PlayButton.localScale.x, 3);
        }

        [Fact]
        public void SkippingTheIntroJumpsToItsEnd()
        {
            PetsKit kit = new PetsKit();
            Intro intro = Build(kit);
            intro.Animator.StartAnimation();
            PetsKit.Run(0.3f);

            Assert.True(intro.Animator.TrySkipAnimation(null, null));
            AssertEnd(intro);
            PetsKit.Run(5f);
            Assert.False(intro.Sounds.IsPlaying("Playground_DinoSlide"));
            Assert.Equal(intro.CameraFinal.position, intro.Camera.position);
        }
    }
}
