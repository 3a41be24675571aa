/*
 * Makes a draggable statue item that remembers which of several shapes it shows, saves that shape
 * as an integer index and swaps the rendered SVG to match on load. ShapeType entries pair a shape
 * value with the SVG asset drawn for it, and the item's serialized allStatue array is searched in
 * order for the current shape. Drag start and end broadcast the shape and a started/ended flag
 * through a static event, unless the item is wrapped.
 */
using SVGImporter;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Holiday
{
    /// <summary>
    /// Serializable so Unity can show and store ShapeType entries in the statue item's inspector
    /// array.
    /// </summary>
    [System.Serializable]
    public class ShapeType
    {
        public ShapeTypeEnum Type;
        public SVGAsset SVG;
    }

    public class AtlantisStatueItem : DRATEREX.Town.Core.ItemDraggable
    {
        [UnityEngine.SerializeField]
        private ShapeTypeEnum currentStatue;
        [UnityEngine.SerializeField]
        private SVGRenderer statueSVG;
        [UnityEngine.SerializeField]
        private ShapeType[] allStatue;

        /// <summary>
        /// Static, so one subscriber hears the drags of every statue instance; the bool is true on
        /// drag start and false on drag end.
        /// </summary>
        public static System.Action<ShapeTypeEnum, bool> OnDragging;

        public ShapeTypeEnum StatueType
        {
            get
            {
                return this.currentStatue;
            }
        }

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);
            StatueSaveData statueData = data as StatueSaveData;
            // The shape is restored by casting the stored integer back, the reverse of the cast in
            // GetSaveData, so reordering ShapeTypeEnum values changes which shape an existing save
            // loads.
            this.currentStatue = (ShapeTypeEnum)statueData.StatueIndex;

            SetStatueSVG(currentStatue);
        }

        public override SaveData GetSaveData()
        {
            StatueSaveData statueData = new StatueSaveData((ItemSaveData)base.GetSaveData());
            statueData.StatueIndex = (int)this.currentStatue;
            return statueData;
        }

        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();
            // A wrapped statue sends no drag event, though the base drag handling has already run.
            if (IsWrapped())
                return;

            if (OnDragging != null)
            {
                OnDragging(this.currentStatue, true);
            }
        }

        protected override void HandleOnDragEndSpecificActions()
        {
            base.HandleOnDragEndSpecificActions();
            if (IsWrapped())
                return;

            if (OnDragging != null)
            {
                OnDragging(this.currentStatue, false);
            }
        }

        private void SetStatueSVG(ShapeTypeEnum typeEnum)
        {
            // The first matching entry wins; if no entry matches, the renderer keeps whatever
            // graphic it had.
            for (int i = 0; i < allStatue.Length; i++)
            {
                if (allStatue[i].Type == currentStatue)
                {
                    statueSVG.vectorGraphics = allStatue[i].SVG;
                    break;
                }
            }
        }
    }
}
