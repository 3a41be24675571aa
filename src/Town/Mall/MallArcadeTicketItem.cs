/*
 * Models arcade tickets that link into a chain, each one held in the slot of the ticket before it
 * or in a ticket outputer. ParentHolder records what holds a ticket and caches whether that holder
 * is an outputer or another ticket. Fold state, drag enabling, linking, counting and recycling all
 * follow the chain from a ticket down through its child slot. Dragging a ticket breaks its link to
 * its holder and unfolds it, and dropping it folds it again. After the scene has initialized, each
 * ticket works out its fold state from its holder.
 */
namespace DRATEREX.Town.Mall {
    using DG.Tweening;
    using DRATEREX.Town.Core;
    using UnityEngine;

    public class MallArcadeTicketItem : ItemDraggable {
        [SerializeField] SVGImporter.SVGRenderer svgRender;
        [SerializeField] Transform foldPoint;
        [SerializeField] Transform unfoldPoint;
        [SerializeField] Transform attachPoint;
        [SerializeField] MallArcadeTicketItemTicketSlot ticketSlot;

        /// <summary>
        /// What holds this ticket now; set only through ParentHolder so the cached components below
        /// stay in step.
        /// </summary>
        Transform parentHolder;
        bool isFolded;

        MallArcadeTicketOutputer parentHolderTicketOutputer;
        MallArcadeTicketItem parentHolderTicketItem;

        public float Height {
            get {
                // Top edge of the ticket graphic's bounds.
                return svgRender.vectorGraphics.bounds.max.y;
            }
        }

        public Transform ParentHolder {
            get {
                return parentHolder;
            }
            set {
                parentHolder = value;
                if (parentHolder != null) {
                    // Exactly one of these is expected to be non-null when the holder is an
                    // outputer or another ticket; both are null for any other holder.
                    parentHolderTicketOutputer = parentHolder.GetComponent<MallArcadeTicketOutputer>();
                    parentHolderTicketItem = parentHolder.GetComponent<MallArcadeTicketItem>();
                }
                else {
                    parentHolderTicketOutputer = null;
                    parentHolderTicketItem = null;
                }
            }
        }

        public bool IsFolded {
            get {
                return isFolded;
            }
        }

        public MallArcadeTicketItemTicketSlot TicketSlot {
            get {
                return ticketSlot;
            }
        }

        public override void Initialize() {
            base.Initialize();
            if (Application.isPlaying) {
                // Removing before adding keeps a repeated Initialize from registering the handler
                // twice.
                LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;
                LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialized;
            }
        }

        void OnSceneInitialized() {
            bool isFold = CheckFoldState();
            ToggleFoldState(isFold);
        }

        public override void Reset() {
            base.Reset();
            ParentHolder = null;
        }

        /// <summary>
        /// A ticket is unfolded only when held by an outputer or by a ticket that is itself
        /// unfolded; with no holder it is folded.
        /// </summary>
        bool CheckFoldState() {
            if (parentHolder != null) {
                if (parentHolderTicketOutputer != null) {
                    return false;
                }
                else if (parentHolderTicketItem != null && !parentHolderTicketItem.IsFolded) {
                    return false;
                }
            }
            return true;
        }

        protected override void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item) {
            base.OnItemAttachedToOwnedArea(area, item);
            if (item is MallArcadeTicketItem) {
                MallArcadeTicketItem childTicket = item as MallArcadeTicketItem;
                // The child records this ticket as its holder, and this slot falls back to the
                // child's slot, so a ticket dropped on this one can pass down the chain.
                childTicket.ParentHolder = transform;
                ticketSlot.SetFallbackArea(childTicket.TicketSlot);
            }
        }

        protected override void HandleOnDragStartSpecificActions() {
            base.HandleOnDragStartSpecificActions();
            // A wrapped ticket keeps its links and fold state while dragged.
            if (effectManager.IsWrapped) {
                return;
            }
            // Unlinks from the holder before unfolding, so the fold state does not follow the old
            // holder.
            BreakLink();
            ToggleAreaEnable(true);
            ToggleFoldState(false);
        }

        protected override void HandleOnDragEndSpecificActions() {
            base.HandleOnDragEndSpecificActions();
            ToggleFoldState(true);
        }

        public void ToggleFoldState(bool isFold) {
            // Folding moves the attach point between two preset spots, which moves where a child
            // ticket hangs.
            attachPoint.transform.position = (isFold ? foldPoint : unfoldPoint).position;
            isFolded = isFold;
            MallArcadeTicketItem child = null;
            if (GetChildItem(ref child)) {
                // Applies the same state to every ticket further down the chain.
                child.ToggleFoldState(isFold);
            }
        }

        public bool GetChildItem(ref MallArcadeTicketItem item) {
            if (ticketSlot.IsSlotTaken()) {
                // A slot holding something other than a ticket gives null here, and the method
                // returns false.
                item = ticketSlot.PossessedObjects[0] as MallArcadeTicketItem;
                return item != null;
            }
            return false;
        }

        /// <summary>
        /// Passes the new ticket down until the last ticket in the chain, which then takes it into
        /// its own slot.
        /// </summary>
        public void LinkTicket(ItemDraggable item) {
            MallArcadeTicketItem child = null;
            if (GetChildItem(ref child)) {
                child.LinkTicket(item);
            }
            else {
                ticketSlot.ForceTriggerAction(item);
            }
        }

        public void ToogleDragEnable(bool isEnable) {
            drag.enabled = isEnable;
            // Applies the same drag state to every ticket further down the chain.
            if (ticketSlot.IsSlotTaken()) {
                (ticketSlot.PossessedObjects[0] as MallArcadeTicketItem).ToogleDragEnable(isEnable);
            }
        }

        public void ToggleAreaEnable(bool isEnable) {
            ticketSlot.ToggleArea(isEnable ? ObjectState.Active : ObjectState.Hidden);
        }

        public void BreakLink() {
            if (parentHolder != null) {
                // Only a ticket not being dragged is taken out of the outputer, folded and sent to
                // attach elsewhere.
                if (parentHolderTicketOutputer != null && drag.State != ZenvoRix.DPDrag.DragState.Dragging) {
                    parentHolderTicketOutputer.InterruptAction(this);
                    ToggleFoldState(true);
                    TryToAttach();
                }
                else if (parentHolderTicketItem != null) {
                    // Clears the fallback that OnItemAttachedToOwnedArea set on the parent
                    // ticket's slot.
                    parentHolderTicketItem.TicketSlot.SetFallbackArea(null);
                }
                ParentHolder = null;
            }
        }

        /// <summary>
        /// Counts this ticket plus all below it, e.g. a ticket holding a ticket that holds a third
        /// gives 3.
        /// </summary>
        public int GetTicketAmount() {
            if (ticketSlot.IsSlotTaken()) {
                return (ticketSlot.PossessedObjects[0] as MallArcadeTicketItem).GetTicketAmount() + 1;
            }
            return 1;
        }

        /// <summary>
        /// Takes each ticket out of this ticket's slot and forces it into recycleArea, walking down
        /// the chain; this ticket itself is not moved.
        /// </summary>
        public void RecycleChild(ActionArea recycleArea) {
            MallArcadeTicketItem child = null;
            if (GetChildItem(ref child)) {
                ticketSlot.InterruptAction(child);
                recycleArea.ForceTriggerAction(child);
                child.RecycleChild(recycleArea);
            }
        }
    }
}
