/*
 * Bandage roll that keeps patch items in a cache area and switches between a normal and an empty
 * look. Touching the patch area pulls the first cached patch out under the touch point and hands
 * the touch to its drag receiver. OnForfexOver instead detaches the first patch one unit to the
 * right of the bandage. After either call, and on every scene initialization, the visuals and
 * collider are matched to whether any patch remains.
 */
using System;
using UnityEngine;
using DRATEREX.Town.Core;
using ZenvoRix;
using SVGImporter;

namespace DRATEREX.Town.Pets
{
    public class FirstAidCenterBandage : ItemDraggable
    {
        [SerializeField] private ActionAreaAttach patchCacheArea;

        [SerializeField] private BoxCollider2D collider;
        [SerializeField] private BoxCollider2D normalCollider;
        [SerializeField] private BoxCollider2D emptyCollider;

        [SerializeField] private GameObject normalSvg;
        [SerializeField] private GameObject emptySvg;

        public override void Initialize()
        {
            base.Initialize();

            if (Application.isPlaying)
            {
                // Removing the handler before adding it keeps a repeated Initialize from
                // subscribing twice.
                LocalSceneManager.Instance.OnSceneInitialized -= TryToToggleState;
                LocalSceneManager.Instance.OnSceneInitialized += TryToToggleState;
            }
        }

        protected override void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemAttachedToOwnedArea(area, item);
            // Items attached to an owned area are hidden, so cached patches stay invisible until
            // pulled out.
            item.ToggleObject(ObjectState.InActiveAndHiding);
        }

        public void OnPatchAreaTouch(DPRaycastHit hit)
        {
            if (IsWrapped())
            {
                return;
            }

            if (patchCacheArea.PossessedObjects.Count > 0)
            {
                var patch = patchCacheArea.PossessedObjects[0] as FirstAidCenterBandagePatch;

                patchCacheArea.InterruptAction(patch);
                patch.transform.parent = transform.parent;
                patch.transform.position = hit.worldPosition;
                patch.ToggleObject(ObjectState.Active);

                // Passes the same hit to the patch's first raycast receiver, so the touch
                // continues as a drag of the patch.
                patch.Drag.Settings.raycastReceivers[0].OnReceiverTouch(hit);
            }

            TryToToggleState();
        }

        public void OnForfexOver()
        {
            if (IsWrapped())
            {
                return;
            }

            if (patchCacheArea.PossessedObjects.Count > 0)
            {
                var patch = patchCacheArea.PossessedObjects[0] as FirstAidCenterBandagePatch;

                patchCacheArea.InterruptAction(patch);
                patch.TryToAttach(null, transform.position + new Vector3(1, 0, 0));
            }

            TryToToggleState();
        }

        private void TryToToggleState()
        {
            bool isEmpty = false;
            if (patchCacheArea.PossessedObjects.Count <= 0)
            {
                isEmpty = true;
            }

            normalSvg.SetActive(!isEmpty);
            emptySvg.SetActive(isEmpty);

            // The live collider copies offset and size from one of two template colliders instead
            // of switching components.
            collider.offset = (!isEmpty) ? normalCollider.offset : emptyCollider.offset;
            collider.size = (!isEmpty) ? normalCollider.size : emptyCollider.size;
        }
    }
}
