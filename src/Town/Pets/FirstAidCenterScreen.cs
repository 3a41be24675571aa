/*
 * A monitor driven by the lift bed's events. When an item settles in the bed, it shows the animal
 * or pet picture, plays every listed animator and spins circlePivot. When an item detaches, it
 * hides both pictures and pauses the animators and the spin. Initialize must run to subscribe to
 * the bed.
 */
using DRATEREX.Town.Core;
using DRATEREX.Town.Holiday;
using DRATEREX.Town.Mall;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace DRATEREX.Town.Pets
{
    public class FirstAidCenterScreen : ObjectInitializer
    {
        [SerializeField]
        FirstAidCenterLiftBed bedSlot = null;

        [SerializeField]
        GameObject animalPic = null;
        [SerializeField]
        GameObject petPic = null;

        [SerializeField]
        Transform circlePivot = null;

        [SerializeField]
        List<StreetSVGAnimator> animatorList = null;

        Tweener circleTween = null;

        public override void Initialize()
        {
            base.Initialize();
            if (Application.isPlaying)
            {
                // Removing each handler before adding it keeps repeated Initialize calls from
                // subscribing twice.
                bedSlot.OnItemInPosition -= OnItemInBed;
                bedSlot.OnItemInPosition += OnItemInBed;
                bedSlot.OnItemDetached -= OnItemLeaveBed;
                bedSlot.OnItemDetached += OnItemLeaveBed;
            }
        }

        void OnItemInBed(ActionAreaAttach area, ItemDraggable item)
        {
            // An item of any other type leaves the pictures as they were, but the animators and
            // the spin still start.
            if (item is Animal)
            {
                ShowPic(true, true);
            }
            else if (item is ItemWildAnimal || item is ItemPet)
            {
                ShowPic(true, false);
            }
            ToggleAnimator(true);
            ToggleCirclePivot(true);
        }

        void OnItemLeaveBed(ActionAreaAttach area, ItemDraggable item)
        {
            ShowPic(false, false);
            ToggleAnimator(false);
            ToggleCirclePivot(false);
        }

        void ShowPic(bool isShow, bool isAnimal)
        {
            // At most one picture is shown at a time.
            animalPic.SetActive(isShow && isAnimal);
            petPic.SetActive(isShow && !isAnimal);
        }

        void ToggleAnimator(bool isEnable)
        {
            foreach (var item in animatorList)
            {
                if (isEnable)
                {
                    item.Play();
                }
                else
                {
                    item.Pause();
                }
            }
        }

        void ToggleCirclePivot(bool isEnable)
        {
            if (isEnable)
            {
                // The tween is created on first use and resumed afterward. The -360 with
                // LocalAxisAdd gives one full turn every 2.5 s, repeating without end.
                if (circleTween == null)
                {
                    circleTween = circlePivot.DOLocalRotate(new Vector3(0, 0, -360), 2.5f, RotateMode.LocalAxisAdd);
                    circleTween.SetEase(Ease.Linear);
                    circleTween.SetLoops(-1);
                }
                else
                {
                    circleTween.Play();
                }
            }
            else
            {
                if (circleTween != null)
                {
                    // Pausing keeps the current angle, so resuming continues from there.
                    circleTween.Pause();
                }
            }
        }
    }
}
