/*
 * Snowman body item that reacts to parts attached to its own slots. A scarf in the scarf slot is
 * switched to its worn look. A head in the head slot plays an effect, but only after the scene has
 * finished initializing. isInited stays false until the scene-initialized event arrives, or until
 * Initialize finds the scene already initialized. Heads attached before that point play no effect.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;
using SVGImporter;
using DRATEREX.Town.Core;
using ZenvoRix;

namespace DRATEREX.Town.Holiday
{
    public class ItemHolidayMountainSnowManBody : ItemDraggable
    {
        [SerializeField] private ActionAreaAttachSlot scarfSlot, headSlot;
        [SerializeField] private EffectController effect;

        private bool isInited;

        public override void Initialize()
        {
            base.Initialize();
            if (Application.isPlaying)
            {
                // Removing the handler before adding it keeps a repeated Initialize from
                // subscribing twice.
                LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInited;
                LocalSceneManager.Instance.OnSceneInitialized += OnSceneInited;
                // A body made after the scene has initialized gets no event.
                if (LocalSceneManager.Instance.Initialized) OnSceneInited();
            }
        }

        private void OnSceneInited() { isInited = true; }

        protected override void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemAttachedToOwnedArea(area, item);
            if (area == scarfSlot)
            {
                (item as ItemHolidayMountainSnowManScarf).SwitchState(true);
            }
            else if (area == headSlot)
            {
                if (item is ItemHolidayMountainSnowManHead && isInited)
                    effect.Play(0f);
            }
        }
    }
}
