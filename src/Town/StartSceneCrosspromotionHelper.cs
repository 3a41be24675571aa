/*
 * Two ITownCPHelper implementations that turn a CrosspromotionAction into calls on the
 * cross-promotion controllers. Each helper remembers the last action requested and runs it only
 * after Setup, replaying the stored action at that point. StartSceneCrosspromotionHelper drives
 * only CPController, while CPDeluxeHelper also drives CP3Controller with a matching call.
 */
using UnityEngine;
using DRATEREX.CrossPromotion;
using DRATEREX.Town.Core;

namespace DRATEREX.Town
{
    public class StartSceneCrosspromotionHelper : ITownCPHelper
    {
        /// <summary>
        /// Stays false until Setup, so earlier actions are only stored.
        /// </summary>
        bool dpbaseReady = false;

        /// <summary>
        /// Starts as None, which DoAction ignores, so Setup with no earlier request makes no
        /// controller call.
        /// </summary>
        CrosspromotionAction currentAction = CrosspromotionAction.None;

        void ITownCPHelper.Setup()
        {
            dpbaseReady = true;
            DoAction(currentAction);
        }

        void ITownCPHelper.ChangeAction(CrosspromotionAction action)
        {
            // Requesting the current action again is ignored, both before and after Setup; a
            // request for None before any other action is therefore a no-op.
            if (action == currentAction)
                return;

            currentAction = action;
            if (dpbaseReady)
            {
                DoAction(currentAction);
            }
           
        }

        private void DoAction(CrosspromotionAction action)
        {
            // Values other than the four handled here, including None, make no call.
            if (action == CrosspromotionAction.Show)
            {
                CPController.ShowCrossPromotionInstant();
            }
            else if(action == CrosspromotionAction.Hide)
            {
                CPController.HideCrossPromotionInstant();
            }
            else if (action == CrosspromotionAction.AnimateIn)
            {
                CPController.AnimateCrossPromotionIn();
            }
            else if (action == CrosspromotionAction.AnimatedOut)
            {
                CPController.AnimateCrossPromotionOut();
            }
        }
    }

    /// <summary>
    /// Drives both promotion panels together; Setup hides the first one and then replays the
    /// stored action.
    /// </summary>
    public class CPDeluxeHelper : ITownCPHelper
    {
        bool setup = false;

        CrosspromotionAction currentAction = CrosspromotionAction.None;

        void ITownCPHelper.Setup()
        {
            setup = true;
            // For example, if the stored action is Show, the panel is hidden here and shown again
            // right after; if it is None, the panel stays hidden and CP3Controller is not called.
            CPController.HideCrossPromotionInstant();
            DoAction(currentAction);
        }

        void ITownCPHelper.ChangeAction(CrosspromotionAction action)
        {
            // An action requested before Setup is stored and run when Setup happens.
            if (action == currentAction)
                return;

            currentAction = action;
            if (setup)
            {
                DoAction(currentAction);
            }

        }

        private void DoAction(CrosspromotionAction action)
        {
            // Each case calls CPController first and CP3Controller second; Show and Hide use the
            // instant variants on both controllers.
            if (action == CrosspromotionAction.Show)
            {
                CPController.ShowCrossPromotionInstant();
                DRATEREX.CrossPromotion3.CP3Controller.AnimateInInstantly();
            }
            else if (action == CrosspromotionAction.Hide)
            {
                CPController.HideCrossPromotionInstant();
                DRATEREX.CrossPromotion3.CP3Controller.AnimateOutInstantly();
            }
            else if (action == CrosspromotionAction.AnimateIn)
            {
                CPController.AnimateCrossPromotionIn();
                DRATEREX.CrossPromotion3.CP3Controller.AnimateIn();
            }
            else if (action == CrosspromotionAction.AnimatedOut)
            {
                CPController.AnimateCrossPromotionOut();
                DRATEREX.CrossPromotion3.CP3Controller.AnimateOut();
            }
        }
    }
}
