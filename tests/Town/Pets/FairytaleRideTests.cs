// Tests: J28 fairytale ride, the spell book opened by a touch gating the cauldron and sending the fly book off.
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using DRATEREX.Town.Pets;
using SVGImporter;
using TownHost;
using UnityEngine;
using Xunit;
using ZenvoRix;

namespace TownTests
{
    [Collection("Engine")]
    public class FairytaleRideTests
    {
        private static StreetSVGAnimator Animator(PetsKit kit, string name, GameObject parent)
        {
            StreetSVGAnimator animator = kit.Make<StreetSVGAnimator>(name, parent);
            SVGRenderer renderer = animator.gameObject.AddComponent<SVGRenderer>();
            animator.Set("svgRenderer", renderer);
            return animator;
        }

        [Fact]
        public void TouchingTheSpellBookClosesTheCauldronAndMakesTheBookFly()
        {
            PetsKit kit = new PetsKit();

            FairytaleRideSpellBook book = PetsKit.StaticId(kit.Make<FairytaleRideSpellBook>("SpellBook"), "spellbook");
            book.transform.position = new Vector3(-2f, 0f, 0f);
            book.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
            book.Set("touchEvent", book.gameObject.AddComponent<DPRaycastReceiver>());
            GameObject open = book.gameObject.Child("Open");
            GameObject closed = book.gameObject.Child("Closed");
            book.Set("openBook", open).Set("closedBook", closed);

            FairytaleRideCauldron cauldron = PetsKit.StaticId(kit.Make<FairytaleRideCauldron>("Cauldron"), "cauldron");
            FairytaleRideCauldronArea area = kit.Make<FairytaleRideCauldronArea>("CauldronArea", cauldron.gameObject);
            area.gameObject.AddComponent<BoxCollider2D>();
            cauldron.Set("attachArea", area).Set("spellBook", book);

            FairytaleRideFlyBook flyBook = kit.Make<FairytaleRideFlyBook>("FlyBook");
            BoxCollider2D flyArea = kit.Make<BoxCollider2D>("FlyArea");
            flyArea.size = new Vector2(4f, 2f);
            flyArea.transform.position = new Vector3(3f, 3f, 0f);
            flyBook.Set("bookIdleAnimation", Animator(kit, "Idle", flyBook.gameObject))
                   .Set("bookFlyAnimation", Animator(kit, "Fly", flyBook.gameObject))
                   .Set("area", flyArea).Set("spellBook", book).Set("moveSpeed", 10f);

            book.Initialize();
            area.Initialize();
            cauldron.Initialize();
            Engine.Frame();
            kit.SceneInitialized();
            Assert.False(book.IsOpen);
            Assert.True(closed.activeSelf);

            kit.Tap(-2f, 0f);
            Assert.True(book.IsOpen);
            Assert.True(open.activeSelf);
            Assert.False(closed.activeSelf);
            Assert.Equal(ObjectState.InActive, area.CurrentState);

            PetsKit.Run(1.5f);
            Vector3 p = flyBook.transform.position;
            Assert.InRange(p.x, 0.9f, 5.1f);
            Assert.InRange(p.y, 1.9f, 4.1f);

            kit.Tap(-2f, 0f);
            Assert.False(book.IsOpen);
            Assert.Equal(ObjectState.Active, area.CurrentState);
            Vector3 stopped = flyBook.transform.position;
            PetsKit.Run(0.5f);
            Assert.Equal(stopped, flyBook.transform.position);
        }
            [Fact]
        public void APetDroppedOnTheThroneShowsTheMirrorFaceUntilItIsTakenOff()
        {
            PetsKit kit = new PetsKit("FairyTailRide_Throne_GloriousRejoice");
            FairytaleRideThroneSeatArea throne = kit.Make<FairytaleRideThroneSeatArea>("Throne");
            throne.transform.position = new Vector3(3f, 0f, 0f);
            throne.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
            throne.gameObject.layer = PetsKit.AreaLayer;
            FairytaleRideMagicMirror mirror = null;
            SVGRenderer mirrorFace = null;
            FairytaleRideGuard guard = null;
            // Built as a scene loads: Awake runs once the fields are set.
            Engine.Build(() =>
            {
                mirror = kit.Make<FairytaleRideMagicMirror>("Mirror");
                mirrorFace = mirror.gameObject.AddComponent<SVGRenderer>();
                mirror.Set("faceRenderer", mirrorFace).Set("fadeTime", 0.2f);
                guard = kit.Make<FairytaleRideGuard>("Guard");
                guard.Set("movePosition", guard.gameObject.Child("Salute").transform);
            });
            EffectController sunray = PetsKit.Effect(throne.gameObject, "Sunray");
            throne.Set("magicMirror", mirror).Set("sunrayEffect", sunray).Set("guardsAnimation", new[] { guard });
            throne.Initialize();

            ItemPet pet = kit.Pet("Cat", new Vector3(-3f, 0f, 0f));
            pet.Initialize();
            Engine.Frame();
            Assert.False(mirrorFace.enabled);

            kit.Drag(new Vector3(-3f, 0f, 0f), new Vector3(3f, 0f, 0f));
            PetsKit.Run(1f);
            Assert.Contains(pet, throne.PossessedObjects);
            Assert.True(mirror.IsShowingFace);
            Assert.True(mirrorFace.enabled);
            Assert.Equal(1f, mirrorFace.color.a, 3);
            Assert.True(sunray.isPlaying());
            Assert.True(kit.Playing("FairyTailRide_Throne_GloriousRejoice"));
            Assert.False(guard.IsMoved);

            kit.Drag(new Vector3(3f, 0f, 0f), new Vector3(-2f, 3f, 0f));
            PetsKit.Run(1f);
            Assert.DoesNotContain(pet, throne.PossessedObjects);
            Assert.False(mirror.IsShowingFace);
            Assert.False(mirrorFace.enabled);
            Assert.False(sunray.isPlaying());
            Assert.False(kit.Playing("FairyTailRide_Throne_GloriousRejoice"));
        }
    }
}
