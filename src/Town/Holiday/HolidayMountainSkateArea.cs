/*
 * Makes an attach area act like an ice rink: while an item hovers its recent positions are
 * recorded, and once placed it keeps sliding in the direction it was moving, held inside the area
 * collider. OnItemBePushed slides an item by a given offset, with a half-second cooldown per item
 * and a hit sound. Slide and hit sounds are tracked per instance id so a sound still playing is
 * not restarted, and child objects are re-sorted each frame for one second after any slide starts.
 */
using DRATEREX.Town.Core;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Holiday
{
    public class HolidayMountainSkateArea : ActionAreaAttach
    {
        /// <summary>
        /// Per item, up to six recent hover positions, oldest first; their span sets the slide
        /// direction and length.
        /// </summary>
        private Dictionary<ItemDraggable, List<Vector2>> itemDic;
        private Dictionary<int, int> itemSlideSoundIDDic;
        private Dictionary<int, float> itemBePushedCoolDownDic;
        private Dictionary<int, int> itemAttachSoundIDDic;

        /// <summary>
        /// Child sorting runs in Update until this time.
        /// </summary>
        private float stopUpdatTime;

        public override void Initialize()
        {
            base.Initialize();
            // The dictionaries are created only in play mode, so the other members rely on
            // Initialize having run while playing.
            if (Application.isPlaying)
            {
                itemDic = new Dictionary<ItemDraggable, List<Vector2>>();
                itemSlideSoundIDDic = new Dictionary<int, int>();
                itemBePushedCoolDownDic = new Dictionary<int, float>();
                itemAttachSoundIDDic = new Dictionary<int, int>();
            }
        }

        public override void OnItemHovering(ItemDraggable itemDraggable)
        {
            base.OnItemHovering(itemDraggable);

            AddItemToDic(itemDraggable);
        }

        protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition = default)
        {
            Vector2 targetPosition = GetTargetPosition(itemDraggable);
            // Within 0.1 units of the slide target the base positioning may tween; otherwise the
            // item is placed at once and the slide tween in OnItemPositioned does the moving.
            if (Vector2.Distance(targetPosition, itemDraggable.transform.position) < 0.1f)
            {
                base.PositionItem(itemDraggable, useTween, desiredPosition);
            }
            else
            {
                base.PositionItem(itemDraggable, false, desiredPosition);
            }
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);

            Vector2 targetPosition = GetTargetPosition(itemDraggable);

            // Slides for one second with an OutQuad ease.
            itemDraggable.transform.DOMove(targetPosition, 1f).SetEase(Ease.OutQuad);

            TryToPlaySlideSound(itemDraggable, targetPosition);

            stopUpdatTime = Time.time + 1f;
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            base.OnActionInterrupted(itemDraggable);

            // Forgets the item's hover history and stops its slide.
            RemoveItemFromDic(itemDraggable);

            itemDraggable.transform.DOKill(false);
        }

        public void OnItemBePushed(ItemDraggable item, Vector2 offset)
        {
            if (!CanItemBePush(item))
                return;

            Vector2 targetPos = (Vector2)item.transform.position + offset;
            // Backs off by a tenth of the offset per step until the target is inside the area,
            // dropping the push once within 0.1 units of the item; offset (2,0) tries +2, +1.8,
            // +1.6 along x.
            while (!IsTargetPositionInsideArea(targetPos))
            {
                targetPos -= offset * 0.1f;
                if (Vector2.Distance(targetPos, item.transform.position) <= 0.1f)
                    return;
            }
            item.transform.DOKill(false);

            item.transform.DOMove(targetPos, 1f).SetEase(Ease.OutQuad);

            TryToPlaySlideSound(item, targetPos);

            stopUpdatTime = Time.time + 1f;

            TryToPlayAttackSound(item);

            // Blocks further pushes on this item for 0.5 seconds.
            itemBePushedCoolDownDic[item.gameObject.GetInstanceID()] = Time.time + 0.5f;
        }

        private void AddItemToDic(ItemDraggable item)
        {
            if (!itemDic.ContainsKey(item))
            {
                itemDic.Add(item, new List<Vector2>());
            }

            // The oldest point goes once more than five are stored, so the list holds at most six
            // after the Add.
            if (itemDic[item].Count > 5)
            {
                itemDic[item].RemoveAt(0);
            }

            itemDic[item].Add(item.transform.position);
        }

        private void RemoveItemFromDic(ItemDraggable item)
        {
            itemDic.Remove(item);
        }

        private Vector2 GetTargetPosition(ItemDraggable item)
        {
            // With fewer than two samples there is no direction, so the item stays where it is.
            if (itemDic == null || !itemDic.ContainsKey(item) || itemDic[item].Count <= 1)
            {
                return item.transform.position;
            }

            Vector2 originalPos = item.transform.position;

            List<Vector2> list = itemDic[item];
            Vector2 offset = list[list.Count - 1] - list[0];

            // Slides half the distance covered across the samples: samples from (0,0) to (2,1)
            // give 1 unit right and 0.5 up; outside the area it steps back by 1% of that offset,
            // giving up within 0.1 units of the start.
            Vector2 targetPos = originalPos + offset * 0.5f;
            while (!IsTargetPositionInsideArea(targetPos))
            {
                targetPos -= offset * 0.01f;
                if (Vector2.Distance(originalPos, targetPos) <= 0.1f)
                {
                    targetPos = originalPos;
                    break;
                }
            }
            return targetPos;
        }

        private void Update()
        {
            if (Time.time < stopUpdatTime)
                SortChildObjects();
        }

        private bool IsTargetPositionInsideArea(Vector3 targetPosition)
        {
            // Inside means the point hits this area's own collider on the Area layer; the last
            // argument is the minimum depth.
            var objectList = Physics2D.OverlapPointAll(targetPosition, LayerMask.GetMask("Area"),0);
            foreach (var item in objectList)
            {
                if (item == areaCollider)
                    return true;
            }
            return false;
        }

        private void TryToPlaySlideSound(ItemDraggable item, Vector2 targetPosition)
        {
            // No slide sound for moves of 0.2 units or less, nor while this item's previous slide
            // sound is still playing.
            if (Vector2.Distance(item.transform.position, targetPosition) <= 0.2f)
            {
                return;
            }

            int instID = item.gameObject.GetInstanceID();
            if (itemSlideSoundIDDic.ContainsKey(instID) && LocalSceneManager.Instance.SoundPlayer.IsSoundPlaying(itemSlideSoundIDDic[instID]))
            {
                return;
            }

            int id = LocalSceneManager.Instance.SoundPlayer.Play("Mountains_HockeyRink_Slow", transform);
            itemSlideSoundIDDic[instID] = id;
        }

        private void TryToPlayAttackSound(ItemDraggable item)
        {
            int instID = item.gameObject.GetInstanceID();
            if (itemAttachSoundIDDic.ContainsKey(instID))
            {
                int id = itemAttachSoundIDDic[instID];
                // A hit sound still playing and at most 60% through blocks a new one; otherwise
                // the old entry is dropped and a new sound started.
                if (LocalSceneManager.Instance.SoundPlayer.IsSoundPlaying(id) && LocalSceneManager.Instance.SoundPlayer.GetNormalizedTime(id) <= 0.6f)
                {
                    return;
                }
                itemAttachSoundIDDic.Remove(instID);
            }

            int soundId = LocalSceneManager.Instance.SoundPlayer.Play("Mountains_HockeyRink_Hockey", transform);
            itemAttachSoundIDDic[instID] = soundId;
        }

        private bool CanItemBePush(ItemDraggable item)
        {
            int instID = item.gameObject.GetInstanceID();
            if (itemBePushedCoolDownDic.ContainsKey(instID) && itemBePushedCoolDownDic[instID] > Time.time)
            {
                return false;
            }

            return true;
        }

    }

}
