/*
 * Turns an attach area into a launch point: once the scene has initialized, an item positioned
 * here is deactivated and played through a configured clip while the camera tweens to a target
 * point and a sound plays. When the clip's length has elapsed the item is reactivated, released
 * from this area and force-attached to a target area. Pending callbacks and sound ids are queued
 * in lists taken from the front, and child objects are re-sorted while the clip plays.
 */
using DRATEREX.Town.Core;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Holiday
{
    public class HolidayMountainSkiReadyArea : ActionAreaAttach
    {
        [SerializeField] protected AnimationClip animationClip;
        [SerializeField] protected ActionArea targetArea;
        [SerializeField] protected Transform cameraTargetPoint;
        [SerializeField] protected CameraTweenerController cameraTweenerController;
        [SerializeField] protected string soundName;

        protected bool isSceneInit;
        protected List<IEnumerator> invokeList;
        protected float stopUpdatTime;
        /// <summary>
        /// While true, CanPlayAnimation refuses every item.
        /// </summary>
        protected bool isOverwritePlayFunction;

        protected List<int> soundIDList = new List<int>();

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Removes any Animation component still on a held item, such as one PlayAnimation
            // added for a clip that had not finished.
            foreach (SaveableObject saveableObject in PossessedObjects)
            {
                if (saveableObject.GetComponent<Animation>() != null)
                {
                    Object.DestroyImmediate(saveableObject.GetComponent<Animation>());
                }
            }
        }

        public override void Initialize()
        {
            base.Initialize();

            if (Application.isPlaying)
            {
                invokeList = new List<IEnumerator>();
                // Until the scene reports itself initialized, CanPlayAnimation refuses every item.
                LocalSceneManager.Instance.OnSceneInitialized += OnSceneInited;
            }
        }

        private void OnSceneInited()
        {
            LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInited;
            isSceneInit = true;
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);

            if (CanPlayAnimation(itemDraggable))
            {
                PlayAnimation(itemDraggable);
            }
        }

        public void PlayAnimation(ItemDraggable itemDraggable)
        {
            // The item stays deactivated with its children during the clip; RevertItem turns it
            // back on.
            itemDraggable.ToggleObject(ObjectState.InActive, true);

            float animTime = animationClip.length;
            IEnumerator ie = InvokeHelper.Invoke(() =>
            {
                OnItemMovedFinished(itemDraggable);
            }, animTime);
            invokeList.Add(ie);

            stopUpdatTime = Time.time + animTime;

            Animation anim = itemDraggable.GetComponent<Animation>();
            if (anim == null)
            {
                // Reuses an existing Animation component or adds one; RevertItem destroys it
                // afterwards.
                anim = itemDraggable.gameObject.AddComponent<Animation>();
            }

            anim.AddClip(animationClip, "moveAnimation");
            anim.Play("moveAnimation");

            cameraTweenerController.MoveCamera(cameraTargetPoint.position, animTime, Ease.InOutQuad);

            if (itemDraggable is ItemHolidayMountainSnowmobile)
            {
                (itemDraggable as ItemHolidayMountainSnowmobile).StopAllSound();
            }

            int soundID = LocalSceneManager.Instance.SoundPlayer.Play(soundName, transform);
            soundIDList.Add(soundID);
        }

        protected void OnItemMovedFinished(ItemDraggable item)
        {
            // Takes the oldest queued callback and sound, which matches this item only if
            // animations finish in the order they started.
            InvokeHelper.CancelInvoke(invokeList[0]);
            invokeList.RemoveAt(0);

            RevertItem(item);

            TryToAttachToTargetArea(item);

            LocalSceneManager.Instance.SoundPlayer.Stop(soundIDList[0]);
            soundIDList.RemoveAt(0);
        }

        private void RevertItem(ItemDraggable item)
        {
            item.ToggleObject(ObjectState.Active, true);

            Object.DestroyImmediate(item.GetComponent<Animation>());
        }

        private void TryToAttachToTargetArea(ItemDraggable item)
        {
            // The item is released from this area before the target area takes it.
            InterruptAction(item);
            
            targetArea.ForceTriggerAction(item);
        }

        private bool CanPlayAnimation(ItemDraggable item)
        {
            if (!isSceneInit || isOverwritePlayFunction)
            {
                return false;
            }

            // Rectangle skis animate only with an animal inside; every other item type passes this
            // check.
            if (item is ItemHolidayMountainRectangleSki && !(item as ItemHolidayMountainRectangleSki).IsAnimalInside)
            {
                return false;
            }

            return true;
        }

        private void Update()
        {
            if (Time.time < stopUpdatTime)
                SortChildObjects();
        }

    }


}
