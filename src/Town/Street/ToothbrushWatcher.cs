/*
 * Disables tap-to-click on a toothbrush while it is attached to any of the watched areas and
 * re-enables it when it is detached.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class ToothbrushWatcher : MonoBehaviour, IInitializeable
    {
        [SerializeField] private ActionAreaAttach[] actionAreas;

        #region Initialize methods

        public void Initialize()
        {
            foreach(var area in actionAreas)
            {
                area.OnItemAttached += OnItemAttached;
                area.OnItemDetached += OnItemDetached;
            }
        }

        /// <summary>
        /// Items attached to these areas must be ItemToothbrush instances.
        /// </summary>
        private void OnItemAttached(ActionAreaAttach area, ItemDraggable item)
        {
            (item as ItemToothbrush).SetClickable(false);
        }

        private void OnItemDetached(ActionAreaAttach area, ItemDraggable item)
        {
            (item as ItemToothbrush).SetClickable(true);
        }

        #endregion
    }
}
