/*
 * Defines an attach area that, once the scene is initialized, moves randomly chosen items it holds
 * into a target attach area. The move runs only in play mode, with a target set, and while the
 * target holds fewer than spawnCount items. Items placed in this area are always positioned
 * without a tween.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class ActionAreaFoundBox : ActionAreaAttach
    {
        [SerializeField] private DRATEREX.Town.Core.ActionAreaAttach targetActionArea;
        [SerializeField] private int spawnCount = 3;

        public override void Initialize()
        {
            base.Initialize();
            LocalSceneManager.Instance.OnSceneInitialized += DelayMoveItem;
        }

        void DelayMoveItem()
        {
            if (!Application.isPlaying)
            {
                return;
            }
            if (this.targetActionArea == null)
            {
                return;
            }
            // Only the starting target count is checked; the loop then makes spawnCount attempts.
            if (this.targetActionArea.PossessedObjects.Count >= this.spawnCount)
            {
                return;
            }
            for (int i = 0; i < this.spawnCount; i++)
            {
                if (possessedObjects.Count > 0)
                {
                    // Each attempt picks a random held item. A rejected pick is not retried, so
                    // fewer than spawnCount items may move.
                    int key = UnityEngine.Random.Range(0, possessedObjects.Count);
                    ItemDraggable potion= possessedObjects[key] as ItemDraggable;
                    if (targetActionArea.CanItemTriggerArea(potion))
                    {
                        // The item is released from this area before the target's action takes it.
                        base.InterruptAction(potion);
                        targetActionArea.TriggerAction(potion);
                    }
                }
            }
        }

        protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition)
        {
            // Forces useTween to false whatever the caller asked for.
            base.PositionItem(itemDraggable, false, desiredPosition);
        }
    }
}
