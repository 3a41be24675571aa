// Tests: J25 Street valuables and police (the School's prison lock is opened only by its key dropped into its slot;
// the wanted poster prints a picture and keeps it as PNG bytes; the gold bar shines by itself; the money bag
// and the diamond ring sparkle while dragged, and the ring keeps its type).
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using SVGImporter;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    /// <summary>
    /// Runs in the shared "Engine" collection so these tests never overlap with the other engine
    /// tests.
    /// </summary>
    [Collection("Engine")]
    public class StreetValuablesTests
    {
        /// <summary>
        /// Both scripts are in screen pixels and end at the same point, (960, 594), the lock's key
        /// slot. The ring goes straight down in four steps of about 86.4; the key moves four equal
        /// steps of (-40.5, +54) from (1122, 378). Each then waits two seconds for the drop to
        /// settle.
        /// </summary>
        private const string RingOnLock = "touch 960 248.4\nwait 0.05\nmove 960 335\nwait 0.05\nmove 960 421\nwait 0.05\nmove 960 508\nwait 0.05\nmove 960 594\nwait 0.05\nrelease\nwait 2";
        private const string KeyOnLock = "touch 1122 378\nwait 0.05\nmove 1081.5 432\nwait 0.05\nmove 1041 486\nwait 0.05\nmove 1000.5 540\nwait 0.05\nmove 960 594\nwait 0.05\nrelease\nwait 2";

        [Fact]
        public void PrisonLockOpensOnlyForItsKey()
        {
            // Unlike the other tests, this one loads the real School scene, so the lock, the ring
            // and the key are found where that scene puts them.
            TownTestKit.InArea(Games.Street, StreetScenes.School, town =>
            {
                // The School scene holds the prison lock that is checked here.
                ItemPrisonLock prisonLock = Object.FindObjectOfType<ItemPrisonLock>();

                // The School's diamond ring dropped on the lock's key slot leaves it locked.
                TownTestKit.Lines(RingOnLock);
                // The lock's state is read from its save data, so a wrong item must not even
                // change what it would save.
                Assert.False(((LockSaveData)prisonLock.GetSaveData()).isUnlocked);

                TownTestKit.Lines(KeyOnLock);
                // Only the key dropped on the same slot unlocks it.
                Assert.True(((LockSaveData)prisonLock.GetSaveData()).isUnlocked);
                // Once unlocked, the lock's art switches to the open picture.
                Assert.Equal(StreetPurposes.LockOpen, ((SVGRenderer)prisonLock.Get("svgRender")).vectorGraphics);
            });
        }

        /// <summary>
        /// Every poster here is made through this helper, so the original and the loaded poster are
        /// built the same way.
        /// </summary>
        private static ItemWanted MakePoster(StreetTestWorld world, Vector2 position)
        {
            return world.MakeItem<ItemWanted>("WantedPoster", position, StreetPurposes.SetUpWanted);
        }

        [Fact]
        public void WantedPosterPrintsAPictureAndSavesItAsPng()
        {
            using (StreetTestWorld world = new StreetTestWorld("PickUpItem", "DropItem"))
            {
                ItemWanted poster = MakePoster(world, new Vector2(0f, 0f));
                SpriteRenderer picture = (SpriteRenderer)poster.Get("pictureSprite");
                Transform printer = (Transform)poster.Get("printEffectSprite");
                Assert.Null(picture.sprite);

                // A 4 by 3 texture is encoded to PNG, so the size of the printed sprite shows that
                // the picture came from these bytes.
                Texture2D photo = new Texture2D(4, 3);
                byte[] png = photo.EncodeToPNG();
                poster.Print(png, 0.5f);
                Assert.Equal(4, picture.sprite.texture.width);
                Assert.Equal(3, picture.sprite.texture.height);
                // The print effect shows straight after Print and is hidden again within a second.
                Assert.True(printer.gameObject.activeSelf);
                Engine.RunFor(1f);
                Assert.False(printer.gameObject.activeSelf);

                CameraPictureSaveData saved = Assert.IsType<CameraPictureSaveData>(poster.GetSaveData());
                // The save keeps the very bytes that were printed, not a new encoding of the
                // picture.
                Assert.Equal(png, saved.picture);

                ItemWanted loaded = MakePoster(world, new Vector2(3f, 0f));
                loaded.ApplySaveData(saved);
                // A poster loaded from the save rebuilds the picture, four pixels wide.
                Assert.Equal(4, ((SpriteRenderer)loaded.Get("pictureSprite")).sprite.texture.width);
            }
        }

        [Fact]
        public void GoldBarShinesByItself()
        {
            using (StreetTestWorld world = new StreetTestWorld("PickUpItem", "DropItem"))
            {
                ItemGoldBar bar = world.MakeItem<ItemGoldBar>("GoldBar", new Vector2(0f, 0f), StreetPurposes.SetUpGoldBar);
                StreetSVGAnimator shine = (StreetSVGAnimator)bar.Get("animation");
                Assert.True(shine.isPlaying);
                // RunUntil returns true only if the condition is met within the time given; here
                // the shine ends within two seconds.
                Assert.True(Engine.RunUntil(() => !shine.isPlaying, 2f));
                // Replayed within three seconds.
                Assert.True(Engine.RunUntil(() => shine.isPlaying, 3.5f));
            }
        }

        [Fact]
        public void MoneyBagSparklesWhileDragged()
        {
            using (StreetTestWorld world = new StreetTestWorld("PickUpItem", "DropItem"))
            {
                ItemMoneyBag bag = world.MakeItem<ItemMoneyBag>("MoneyBag", new Vector2(0f, 0f), StreetPurposes.SetUpMoneyBag);
                EffectController coins = (EffectController)bag.Get("effect");

                // The bag is held in place and never moved; holding it counts as a drag, so the
                // coin effect plays.
                Input.SimulateTouch(world.Screen(new Vector2(0f, 0f)));
                Engine.RunFor(0.3f);
                Assert.True(coins.isPlaying());
                Input.SimulateRelease();
                Engine.RunFor(0.5f);
                // Half a second after release the coins have stopped.
                Assert.False(coins.isPlaying());
            }
        }

        [Fact]
        public void DiamondRingSparklesWhileDraggedAndKeepsItsType()
        {
            using (StreetTestWorld world = new StreetTestWorld("PickUpItem", "DropItem"))
            {
                // The DiamondRingManager resource must be registered before the ring is made.
                Resources.Register("Managers/DiamondRingManager", StreetPurposes.DiamondRings());
                ItemDiamondRing ring = world.MakeItem<ItemDiamondRing>("DiamondRing", new Vector2(0f, 0f), StreetPurposes.SetUpDiamondRing);

                Input.SimulateTouch(world.Screen(new Vector2(0f, 0f)));
                Engine.RunFor(0.3f);
                Assert.True(((EffectController)ring.Get("effect")).isPlaying());
                Input.SimulateRelease();
                Engine.RunFor(0.5f);

                DiamondRingSaveData saved = Assert.IsType<DiamondRingSaveData>(ring.GetSaveData());
                // A new ring saves as Diamond01; the type is changed to Diamond02 before loading,
                // so the loaded ring's art must be RingArt[1].
                Assert.Equal(DiamondRingType.Diamond01, saved.diamondRingType);
                saved.diamondRingType = DiamondRingType.Diamond02;
                ItemDiamondRing loaded = world.MakeItem<ItemDiamondRing>("Loaded", new Vector2(3f, 0f), StreetPurposes.SetUpDiamondRing);
                loaded.ApplySaveData(saved);
                Assert.Equal(StreetPurposes.RingArt[1], ((SVGRenderer)loaded.Get("visual")).vectorGraphics);
            }
        }
    }
}
