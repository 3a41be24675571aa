/*
 * A draggable tree with attach areas that plays a star or ball sound when a matching unwrapped
 * item is attached to any owned area except the bottom one. Sounds are enabled only once the local
 * scene reports it is initialized, and Reset disables them again.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street 
{
    public class StreetHouse1XmasTree : ItemDraggable
    {
        [SerializeField] private ItemDraggable[] stars;
        [SerializeField] private ItemDraggable[] balls;

        private bool isCanPlaySound;
        private ActionAreaAttach bottomArea;

        #region Override methods

        public override void Initialize()
        {
            base.Initialize();
            
            // Unsubscribing first keeps repeated Initialize calls from registering the handler
            // twice.
            LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;
            LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialized;

            // The sixth owned area is taken as the bottom area, so ownedAreas needs at least six
            // entries and that entry must be an ActionAreaAttach.
            bottomArea = (ActionAreaAttach)ownedAreas[5];
        }

        private void OnSceneInitialized()
        {
            isCanPlaySound = true;
        }

        public override void Reset()
        {
            base.Reset();
            isCanPlaySound = false;
        }

        protected override void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemAttachedToOwnedArea(area, item);

            if (area != bottomArea && isCanPlaySound && !item.IsWrapped())
            {
                PlayItemPositionedSound(item);
            }
        }

        private void PlayItemPositionedSound(ItemDraggable item)
        {
            // Matching is by ItemId; stars are checked before balls, and the first match plays one
            // sound and returns.
            foreach (var star in stars)
            {
                if (item.ItemId == star.ItemId)
                {
                    ItemSoundManager.Instance.PlayCustomItemSound(
                        "ChristmasStar", transform, true);
                    return;
                }
            }

            foreach (var ball in balls)
            {
                if (item.ItemId == ball.ItemId)
                {
                    ItemSoundManager.Instance.PlayCustomItemSound(
                        "ChristmasBall", transform, true);
                    return;
                }
            }
        }

        #endregion
    }
}
