/*
 * Reacts to items landing in any of the swimming areas: IMudVisual items have their mud cleaned,
 * and a coroutine plays a splash effect when the item comes down to 1.5 units above the area.
 * Handlers are added to every area only in play mode and removed on destroy.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Holiday;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class PetResortSwimmingPool : SaveableObjectStatic
    {
        [SerializeField]
        ActionAreaAttach[] swimmingArea;
        [SerializeField]
        HolidaySplashEffect effect;

        public override void Initialize()
        {
            base.Initialize();

            if (Application.isPlaying)
            {
                for (int i = 0; i < swimmingArea.Length; ++i)
                {
                    swimmingArea[i].OnItemInPosition += OnItemInPosition;
                }
            }
        }

        void OnDestroy()
        {
            for (int i = 0; i < swimmingArea.Length; ++i)
            {
                swimmingArea[i].OnItemInPosition -= OnItemInPosition;
            }
        }

        void OnItemInPosition(ActionAreaAttach area, ItemDraggable item)
        {
            StartCoroutine(StartCheckHeight(item, area.transform));

            IMudVisual mudVisual = item as IMudVisual;
            if (mudVisual != null)
            {
                mudVisual.CleanItemMud();
            }
        }

        private IEnumerator StartCheckHeight(ItemDraggable item, Transform heightPoint)
        {
            Transform itemTransform = item.transform;
            // The splash line sits 1.5 units above the area; an area at y = 2 gives a line at y =
            // 3.5.
            float checkHeight = heightPoint.position.y + 1.5f;

            // The item has 0.5 seconds of frames to fall to the line; if it stays above that long,
            // the loop ends without a splash.
            float countdown = 0.5f;
            while (countdown > 0)
            {
                if (itemTransform.position.y > checkHeight)
                {
                    countdown -= Time.deltaTime;
                    yield return null;
                }
                else
                {
                    // Reaching the line, even on the very first check, plays the splash once and
                    // ends the loop by zeroing the countdown.
                    PlayParticle(item);
                    countdown = 0;
                }
            }

            yield return null;
        }

        void PlayParticle(ItemDraggable item)
        {
            // The splash appears one unit above the item, on the sorting layer at index
            // GetSortingLayerValue() and one order above this object so it draws in front.
            effect.PlayEffect(item.transform.position + Vector3.up, transform, SortingLayer.layers[GetSortingLayerValue()].id, GetOrderInLayer() + 1);
        }
    }
}
