/*
 * Lets a pen hovering over the exam paper write on it. Only a SchoolPenItem can trigger the hover,
 * and no item can trigger the area itself. Writing happens only when both paper and pen are
 * unwrapped and Active. WritePaperByPen does nothing once a paper has been chosen, so repeated
 * hover calls keep the first pick.
 */
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
    public class SchoolExamPaperArea : ActionArea
    {
        public SchoolExamPaper mSchoolExamPaper;
    
        // 这里的意思就是笔，只能触发，发生区域
        public override bool CanItemTriggerHooverArea(ItemDraggable item)
        {
            return item is SchoolPenItem;
        }

        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus)
        {
            return false;
        }

        public override void OnItemHovering(ItemDraggable item)
        {
            base.OnItemHovering(item);

            //需要先打开被包装物体
            if (mSchoolExamPaper.IsWrapped() || mSchoolExamPaper.CurrentState != ObjectState.Active)
                return;

            var penItem = item as SchoolPenItem;
            if (penItem == null || penItem.IsWrapped() || penItem.CurrentState != ObjectState.Active)
                return;

            //选中校考卷
            mSchoolExamPaper.WritePaperByPen();
        }
    }

}
