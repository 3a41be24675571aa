// Tests: J25 Street valuables and police (the prison lock is opened by a key dropped into its slot, and saves it;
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
    [Collection("Engine")]
    public class StreetValuablesTests
    {
        [Fact]
        public void PrisonLockOpensWhenItsKeyIsDroppedIntoTheSlot()
        {
            using (StreetTestWorld world = new StreetTestWorld("SFX_Prison_Lock_Falls", "SFX_Prison_Lock_Attach", "PickUpItem", "DropItem"))
            {
                SVGAsset open = StreetPurposes.LockOpen;
                ItemPrisonLock prisonLock = world.MakeItem<ItemPrisonLock>("PrisonLock", new Vector2(-2f, 0f), StreetPurposes.SetUpPrisonLock);
                ItemDraggable key = world.MakeItem<ItemDraggable>("Key", new Vector2(2f, 0f));

                world.Drag(new Vector2(2f, 0f), new Vector2(-2f, 0f), 15);
                Engine.RunFor(3f);

                Assert.True(((LockSaveData)prisonLock.GetSaveData()).isUnlocked);
                Assert.Equal(open, ((SVGRenderer)prisonLock.Get("svgRender")).vectorGraphics);
                Assert.True(world.SceneSounds.IsSoundPlaying("SFX_Prison_Lock_Falls"));
            }
        }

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

                Texture2D photo = new Texture2D(4, 3);
                byte[] png = photo.EncodeToPNG();
                poster.Print(png, 0.5f);
                Assert.Equal(4, picture.sprite.texture.width);
                Assert.Equal(3, picture.sprite.texture.height);
                Assert.True(printer.gameObject.activeSelf);
                Engine.RunFor(1f);
                Assert.False(printer.gameObject.activeSelf);

                CameraPictureSaveData saved = Assert.IsType<CameraPictureSaveData>(poster.GetSaveData());
                Assert.Equal(png, saved.picture);

                ItemWanted loaded = MakePoster(world, new Vector2(3f, 0f));
                loaded.ApplySaveData(saved);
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

                Input.SimulateTouch(world.Screen(new Vector2(0f, 0f)));
                Engine.RunFor(0.3f);
                Assert.True(coins.isPlaying());
                Input.SimulateRelease();
                Engine.RunFor(0.5f);
                Assert.False(coins.isPlaying());
            }
        }

        [Fact]
        public void DiamondRingSparklesWhileDraggedAndKeepsItsType()
        {
            using (StreetTestWorld world = new StreetTestWorld("PickUpItem", "DropItem"))
            {
                Resources.Register("Managers/DiamondRingManager", StreetPurposes.DiamondRings());
                ItemDiamondRing ring = world.MakeItem<ItemDiamondRing>("DiamondRing", new Vector2(0f, 0f), StreetPurposes.SetUpDiamondRing);

                Input.SimulateTouch(world.Screen(new Vector2(0f, 0f)));
                Engine.RunFor(0.3f);
                Assert.True(((EffectController)ring.Get("effect")).isPlaying());
                Input.SimulateRelease();
                Engine.RunFor(0.5f);

                DiamondRingSaveData saved = Assert.IsType<DiamondRingSaveData>(ring.GetSaveData());
                Assert.Equal(DiamondRingType.Diamond01, saved.diamondRingType);
                saved.diamondRingType = DiamondRingType.Diamond02;
                ItemDiamondRing loaded = world.MakeItem<ItemDiamondRing>("Loaded", new Vector2(3f, 0f), StreetPurposes.SetUpDiamondRing);
                loaded.ApplySaveData(saved);
                Assert.Equal(StreetPurposes.RingArt[1], ((SVGRenderer)loaded.Get("visual")).vectorGraphics);
            }
        }
    }
}
