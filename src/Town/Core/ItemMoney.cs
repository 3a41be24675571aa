/*
 * Money item that keeps a reference to the action area it was last attached to. When OnItemWrapped
 * receives true while such an area is stored, it interrupts that area's action and then triggers
 * it again with this item.
 */
namespace DRATEREX.Town.Core
{
    public class ItemMoney : ItemGeneralMoney
    {
        ActionArea actionArea;
        
        public override void Initialize()
        {
            base.Initialize();
            if (UnityEngine.Application.isPlaying)
            {
            }
        }

        public override void OnAttachedToArea(ActionArea area)
        {
            base.OnAttachedToArea(area);
            actionArea = area;
        }

        void OnItemWrapped(bool isWrapped)
        {
            if (isWrapped && actionArea != null)
            {
                (actionArea as ActionAreaAttach).InterruptAction(this);
                actionArea.TriggerAction(this);
            }
        }
    }
}
