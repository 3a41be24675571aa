/*
 * Snowmobile item built on the rectangle ski that renders front and back SVG parts from two
 * parallel lists indexed by svgIndex. Starting a drag stops the release sound and starts the drag
 * sound, and ending a drag does the reverse. The returned IDs are kept so StopAllSound can stop
 * both sounds. Detaching an Animal from an area the snowmobile owns plays a separate one-shot
 * sound.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;
using SVGImporter;
using DRATEREX.Town.Core;
using ZenvoRix;

namespace DRATEREX.Town.Holiday
{
    public class ItemHolidayMountainSnowmobile : ItemHolidayMountainRectangleSki
    {
        [SerializeField]
        private SVGRenderer frontSvgRender;

        [SerializeField]
        private SVGRenderer backSvgRender;

        [SerializeField]
        private List<SVGAsset> frontSvgList;

        [SerializeField]
        private List<SVGAsset> backSvgList;

        [SerializeField]
        private SoundInfo dragStartSound;

        [SerializeField]
        private SoundInfo dragEndSound;

        [SerializeField]
        private SoundInfo dragAnimalOutSound;

        /// <summary>
        /// Stays -1 until the first drag starts, so the first drag end asks the sound manager to
        /// stop ID -1.
        /// </summary>
        private int dragStartSoundID = -1;

        private int dragEndSoundID = -1;

        protected override void UpdateVisual()
        {
            // Only frontSvgList is bounds-checked, so backSvgList needs at least as many entries
            // for the same index to be valid.
            if (svgIndex >= frontSvgList.Count || svgIndex < 0)
            {
                Debug.LogError("Can not find SVGAsset at " + svgIndex);
                return;
            }

            frontSvgRender.vectorGraphics = frontSvgList[svgIndex];
            backSvgRender.vectorGraphics = backSvgList[svgIndex];
        }

        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();

            // Stopping the previous release sound first means the release and drag sounds never
            // play over each other from this item.
            ItemSoundManager.Instance.StopCustomItemSound(dragEndSoundID);
            dragStartSoundID = ItemSoundManager.Instance.PlayCustomItemSound(dragStartSound.name, transform, true);
        }

        protected override void HandleOnDragEndSpecificActions()
        {
            base.HandleOnDragEndSpecificActions();

            ItemSoundManager.Instance.StopCustomItemSound(dragStartSoundID);
            // The new ID replaces the old one, so StopAllSound only reaches the most recent
            // release sound.
            dragEndSoundID = ItemSoundManager.Instance.PlayCustomItemSound(dragEndSound.name, transform, true);
        }

        protected override void OnItemDetachedFromOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemDetachedFromOwnedArea(area, item);

            if (item is Animal)
                ItemSoundManager.Instance.PlayCustomItemSound(dragAnimalOutSound.name, transform, false);
        }

        public void StopAllSound()
        {
            ItemSoundManager.Instance.StopCustomItemSound(dragStartSoundID);
            ItemSoundManager.Instance.StopCustomItemSound(dragEndSoundID);
        }
    }
}
