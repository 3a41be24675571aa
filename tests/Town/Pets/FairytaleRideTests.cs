// Tests: J28 fairytale ride, the spell book opened by a touch gating the cauldron and sending the fly book off.
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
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
    /// The xUnit "Engine" collection makes these tests run one at a time with the other classes in
    /// that collection, never in parallel with them.
    /// </summary>
    [Collection("Engine")]
    public class FairytaleRideTests
    {
        [Fact]
        public void TouchingTheSpellBookClosesTheCauldronAndMakesTheBookFly()
        {
            PetsKit kit = new PetsKit();

            // The book sits at (-2, 0), which is where both taps below land; the last point, (3,
            // 3), is the centre of the box the fly book is later expected in.
            PetsAreas.SpellBookSet set = PetsAreas.SpellBook(null, new Vector3(-2f, 0f, 0f), Vector3.zero, new Vector3(3f, 3f, 0f));
            FairytaleRideSpellBook book = set.Book;
            GameObject open = set.Open;
            GameObject closed = set.Closed;
            FairytaleRideCauldron cauldron = set.Cauldron;
            FairytaleRideCauldronArea area = set.Area;
            FairytaleRideFlyBook flyBook = set.FlyBook;

            // The parts are initialised first and one frame is run before the kit hears that the
            // scene is ready, so the closed art can be checked as the starting state.
            book.Initialize();
            area.Initialize();
            cauldron.Initialize();
            Engine.Frame();
            kit.SceneInitialized();
            Assert.True(closed.activeSelf);

            // The first tap opens the book, and the area's InActive state is what stops the
            // cauldron from taking part.
            kit.Tap(-2f, 0f);
            Assert.True(open.activeSelf);
            Assert.False(closed.activeSelf);
            Assert.Equal(ObjectState.InActive, area.CurrentState);

            TownTestKit.Wait(1.5f);
            Vector3 p = flyBook.transform.position;
            // This box is (3, 3) widened by 2.1 in x and 1.1 in y, so after 1.5 of waiting the fly
            // book need only be near its target, not exactly on it.
            Assert.InRange(p.x, 0.9f, 5.1f);
            Assert.InRange(p.y, 1.9f, 4.1f);

            // A second tap on the same spot closes the book again and gives the cauldron area back
            // its Active state.
            kit.Tap(-2f, 0f);
            Assert.False(open.activeSelf);
            Assert.Equal(ObjectState.Active, area.CurrentState);
            Vector3 stopped = flyBook.transform.position;
            TownTestKit.Wait(0.5f);
            // Assert.Equal on Vector3 compares exactly, so the fly book must not have moved at all
            // in the half wait.
            Assert.Equal(stopped, flyBook.transform.position);
        }
            [Fact]
        public void APetDroppedOnTheThroneShowsTheMirrorFaceUntilItIsTakenOff()
        {
            // The sound name handed to the kit here is the one checked with kit.Playing below.
            PetsKit kit = new PetsKit("FairyTailRide_Throne_GloriousRejoice");
            PetsAreas.ThroneSet set = null;
            // Built as a scene loads: Awake runs once the fields are set.
            Engine.Build(() => set = PetsAreas.Throne(null, new Vector3(3f, 0f, 0f)));
            FairytaleRideThroneSeatArea throne = set.Throne;
            FairytaleRideMagicMirror mirror = set.Mirror;
            SVGRenderer mirrorFace = set.MirrorFace;
            FairytaleRideGuard guard = set.Guard;
            EffectController sunray = set.Sunray;
            throne.Initialize();

            ItemPet pet = PetsAreas.Pet("Cat", new Vector3(-3f, 0f, 0f));
            pet.Initialize();
            Engine.Frame();
            Assert.False(mirrorFace.enabled);

            // The drag starts on the pet at (-3, 0) and drops it on the throne at (3, 0), which
            // shows the mirror face fully opaque, starts the sunray and plays the sound.
            kit.Drag(new Vector3(-3f, 0f, 0f), new Vector3(3f, 0f, 0f));
            TownTestKit.Wait(1f);
            Assert.Contains(pet, throne.PossessedObjects);
            Assert.True(mirrorFace.enabled);
            Assert.Equal(1f, mirrorFace.color.a, 3);
            Assert.True(sunray.isPlaying());
            Assert.True(kit.Playing("FairyTailRide_Throne_GloriousRejoice"));

            // Dragging the pet off to (-2, 3) must undo every one of those effects.
            kit.Drag(new Vector3(3f, 0f, 0f), new Vector3(-2f, 3f, 0f));
            TownTestKit.Wait(1f);
            Assert.DoesNotContain(pet, throne.PossessedObjects);
            Assert.False(mirrorFace.enabled);
            Assert.False(sunray.isPlaying());
            Assert.False(kit.Playing("FairyTailRide_Throne_GloriousRejoice"));
        }
    }
}
