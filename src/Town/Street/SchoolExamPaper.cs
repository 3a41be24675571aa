/*
 * Shows a blank exam paper that switches to a randomly chosen entry of papersSVG the first time a
 * pen writes on it, and keeps that choice until Reset. paperIndex stays -1 while the paper is
 * blank and is saved and restored. SetPaperSVG ignores negative indexes, so a paper saved blank
 * keeps the graphic it already shows.
 */
using DRATEREX.Town.Core;
using ZenvoRix;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class SchoolExamPaper : ItemDraggable
    {
        [SerializeField]
        private DPRaycastReceiver mRaycastReceiver;

        [SerializeField]
        private SVGImporter.SVGAsset originalPapersSVG;
        [SerializeField]
        private SVGImporter.SVGAsset[] papersSVG;

        [SerializeField]
        private SVGImporter.SVGRenderer currentSVGRender;

        /// <summary>
        /// -1 means not yet written; any other value indexes papersSVG.
        /// </summary>
        private int paperIndex = -1;

        public override void Initialize()
        {
            base.Initialize();
            currentSVGRender.vectorGraphics = originalPapersSVG;
        }

        public void WritePaperByPen()
        {
            //选中校考卷
            if (paperIndex < 0)
            {
                // The integer Range excludes its upper bound, so with 4 papers it returns 0 to 3.
                int randomIndex = UnityEngine.Random.Range(0, papersSVG.Length);

                SetPaperSVG(randomIndex);
                paperIndex = randomIndex;
            }
        }

        public override void Reset()
        {
            base.Reset();
            currentSVGRender.vectorGraphics = originalPapersSVG;
            paperIndex = -1;
        }

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);

            var savedata = data as ExamPaperSaveData;
            if (savedata == null)
                return;

            paperIndex = savedata.paperIndex;

            SetPaperSVG(paperIndex);
        }

        public override SaveData GetSaveData()
        {
            var savedata = new ExamPaperSaveData((ItemSaveData)base.GetSaveData());
            savedata.paperIndex = paperIndex;
            return savedata;
        }

        void SetPaperSVG(int index)
        {
            if (index < 0)
                return;

            currentSVGRender.vectorGraphics = papersSVG[index];

        }
    }
}
