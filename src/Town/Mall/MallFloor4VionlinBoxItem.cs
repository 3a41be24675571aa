/*
 * Violin box that opens and closes on tap. The open flag picks which of two SVG renderers shows
 * and copies size and offset from one of two template box colliders onto the input collider. It
 * also turns the owned areas on or off. ToggleObject keeps those areas hidden whenever the box is
 * wrapped, closed or being hidden.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class MallFloor4VionlinBoxItem : ItemDraggable
    {
        #region Set-up
        public override void Initialize()
        {
            base.Initialize();
            // Applies the serialized isOpen value, so the starting state is set in the inspector.
            SetBoxState();
        }

        public override void ToggleObject(ObjectState state, bool withChildren)
        {
            base.ToggleObject(state, withChildren);

            // Owned areas follow the requested state only while the box is unwrapped and open;
            // otherwise they are hidden.
            if(!IsWrapped() && isOpen &&  state != ObjectState.InActiveAndHiding)
            {
                ToggleInventory(state);
            }
            else
            {
                ToggleInventory(ObjectState.InActiveAndHiding);
            }

        }
        #endregion

        #region Logic

        protected override void OnItemTap()
        {
            base.OnItemTap();

            isOpen = !isOpen;
            SetBoxState();
        }

        private void SetBoxState()
        {
            ToggleInventory(isOpen);
            ChangeOpenState();
        }

        private void ChangeOpenState()
        {
            closeSVG.enabled = !isOpen;
            openSVG.enabled = isOpen;

            // The input collider must be a BoxCollider2D; the template colliders only supply
            // sizes.
            BoxCollider2D activeInput = inputCollider as BoxCollider2D;

            activeInput.size   = !isOpen ? closeBoxCollider.size   : openBoxCollider.size;
            activeInput.offset = !isOpen ? closeBoxCollider.offset : openBoxCollider.offset;
        }

        private void ToggleInventory(ObjectState state)
        {
            ownedAreas.ForEach(area => area.ToggleArea(state));
        }

        private void ToggleInventory(bool enabled)
        {
            ObjectState state = (enabled) ? (ObjectState.ActiveAndVisible) : (ObjectState.InActiveAndHiding);
            ToggleInventory(state);
        }
        #endregion

        #region Variables

        [SerializeField]
        private SVGImporter.SVGRenderer closeSVG;
        [SerializeField]
        private SVGImporter.SVGRenderer openSVG;
        [SerializeField]
        private bool            isOpen;

        [SerializeField]
        private BoxCollider2D openBoxCollider;
        [SerializeField]
        private BoxCollider2D closeBoxCollider;
        #endregion
    }
}
