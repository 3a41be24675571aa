/*
 * Lucky bag that shows either its open or its closed SVG set and enables its inside slot only
 * while open. When the scene is initialized, the bag closes if the slot holds an item and opens
 * otherwise. After that, attaching an item to an owned area or wrapping the bag closes it. A tap
 * unwraps a wrapped bag with the wrapping sound and otherwise opens it. Tapping never closes the
 * bag.
 */
using System.Collections.Generic;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street {
    public class StreetLuckyBag : ItemDraggable
    {
        [SerializeField]
        ActionAreaAttachSlot insideSlotArea;

        [SerializeField]
        List<SVGImporter.SVGRenderer> closedSVGList;

        [SerializeField]
        List<SVGImporter.SVGRenderer> openedSVGList;

        /// <summary>
        /// Set by the scene-initialized handler; attaches that happen before it leave the open or
        /// closed state to that handler.
        /// </summary>
        bool isInited;
        bool isOpened;
		
        public override void Initialize()
        {
	        base.Initialize();
            if (Application.isPlaying)
            {
                // Unsubscribing first prevents a duplicate handler if Initialize runs more than
                // once.
                LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInited;
                LocalSceneManager.Instance.OnSceneInitialized += OnSceneInited;
                // A bag made after the scene has initialized gets no event.
                if (LocalSceneManager.Instance.Initialized) OnSceneInited();
            }
        }

        void OnSceneInited()
        {
            isInited = true;
            if (insideSlotArea.IsSlotTaken())
            {
                ToggleState(false);
            }
            else
            {
                ToggleState(true);
            }
        }

        protected override void OnWrapEffectToggled(bool wrapped, bool bySaveData)
        {
            base.OnWrapEffectToggled(wrapped, bySaveData);
            if (wrapped)
            {
                ToggleState(false);
            }
        }

        protected override void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemAttachedToOwnedArea(area, item);
            if (isInited)
            {
                ToggleState(false);
            }
        }

        protected override void OnItemTap()
        {
            if (IsWrapped())
            {
                effectManager.UnWrapItem(false);
                ItemSoundManager.Instance.PlayGeneralWrapping(transform);
            }
            else
            {
                ToggleState(true);
            }
        }

        void ToggleState(bool _isOpen)
        {
            isOpened = _isOpen;

            foreach (var closedSVG in closedSVGList)
            {
                closedSVG.gameObject.SetActive(!isOpened);
            }

            foreach (var openedSVG in openedSVGList)
            {
                openedSVG.gameObject.SetActive(isOpened);
            }

            // While closed, the inside slot is both set inactive and hidden; opening reverses
            // both.
            insideSlotArea.ToggleArea(!isOpened ? ObjectState.InActive : ObjectState.Active, true);
            insideSlotArea.gameObject.SetActive(isOpened);
        }
    }
}
