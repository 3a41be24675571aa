// Tests: J28 pets start scene, the intro (dragon slide, giant, camera pan) ending with the dragon in the train,
// happy animals, the logo and the play button; a skip jumps to the same end.
using System.Reflection;
using DRATEREX.Town;
using DRATEREX.Town.Pets;
using SVGImporter;
using TownHost;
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
            public PetsStartSceneAnimator Animator;
            public Transform Camera, CameraFinal, Dragon, Seat, Logo, LogoFinal, PlayButton;
            public Animation Slide, Giant, Train;
            public SVGRenderer NormalFace, HappyFace;
            public SoundPlayer Sounds;
            public bool Completed;
        }

        private static Animation Clip(GameObject parent, string name, float length)
        {
            Animation animation = parent.Child(name).AddComponent<Animation>();
            AnimationClip clip = new AnimationClip();
            clip.name = name;
            clip.length = length;
            animation.clip = clip;
            animation.playAutomatically = false;
            return animation;
        }

        private static Intro Build(PetsKit kit)
        {
            typeof(StartSceneSoundHelper).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Intro intro = new Intro();
            GameObject root = new GameObject("PetsStartScene");
            GameObject soundObject = root.Child("Sounds");
            intro.Sounds = soundObject.AddComponent<SoundPlayer>();
            SoundList list = soundObject.Child("List").AddComponent<SoundList>();
            string[] names = { "Playground_DinoSlide", "AmusementPark_Train_Out", StartSceneGlobalValues.SoundLogo };
            list.sounds = new SoundInfo[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                list.sounds[i] = ScriptableObject.CreateInstance<SoundInfo>();
                list.sounds[i].name = names[i];
                list.sounds[i].clip = AudioClip.Create(names[i], 44100 * 10, 1, 44100, false);
            }
            list.poolSize = 3;
            soundObject.AddComponent<StartSceneSoundHelper>().Set("soundPlayer", intro.Sounds);

            StartSceneAnimatorLogo logo = root.Child("LogoAnimator").AddComponent<StartSceneAnimatorLogo>();
            intro.Logo = root.Child("Logo").transform;
            Transform logoStart = root.Child("LogoStart").transform;
            logoStart.position = new Vector3(0f, 10f, 0f);
            intro.LogoFinal = root.Child("LogoFinal").transform;
            intro.LogoFinal.position = new Vector3(0f, 3f, 0f);
            logo.Set("logo", intro.Logo).Set("logoStarPoint", logoStart).Set("logoFinalPoint", intro.LogoFinal);
            StartSceneAnimatorPlayButton play = root.Child("PlayAnimator").AddComponent<StartSceneAnimatorPlayButton>();
            intro.PlayButton = root.Child("PlayButton").transform;
            play.Set("playButton", intro.PlayButton);
            StartSceneFlash flash = root.Child("Flash").AddComponent<StartSceneFlash>();
            flash.gameObject.AddComponent<SVGRenderer>();

            intro.Camera = kit.Camera.transform;
            Transform cameraStart = root.Child("CameraStart").transform;
            cameraStart.position = new Vector3(0f, 8f, -10f);
            intro.CameraFinal = root.Child("CameraFinal").transform;
            intro.CameraFinal.position = new Vector3(0f, 0f, -10f);
            intro.Dragon = root.Child("Dragon").transform;
            intro.Dragon.position = new Vector3(-4f, 6f, 0f);
            intro.Seat = root.Child("TrainSeat").transform;
            intro.Seat.position = new Vector3(2f, -3f, 0f);
            intro.Slide = Clip(root, "DragonSlide", 2.5f);
            intro.Giant = Clip(root, "Giant", 1f);
            intro.Train = Clip(root, "Train", 1f);

            PetsStartSceneAnimal animal = root.Child("Animal").AddComponent<PetsStartSceneAnimal>();
            intro.NormalFace = animal.gameObject.Child("Normal").AddComponent<SVGRenderer>();
            intro.HappyFace = animal.gameObject.Child("Happy").AddComponent<SVGRenderer>();
            intro.HappyFace.enabled = false;
            animal.Set("normalFace", intro.NormalFace).Set("happyFace", intro.HappyFace);

            intro.Animator = root.AddComponent<PetsStartSceneAnimator>();
            intro.Animator.Set("animatorLogo", logo).Set("animatorPlayButton", play).Set("flash", flash)
                .Set("dragon", intro.Dragon).Set("camera", intro.Camera)
                .Set("cameraStartPosition", cameraStart).Set("cameraFinalPosition", intro.CameraFinal)
                .Set("dragonSlideAnimation", intro.Slide).Set("trainAnimation", intro.Train).Set("giantAnimation", intro.Giant)
                .Set("animals", new[] { animal }).Set("dragonTrainSeat", intro.Seat);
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
