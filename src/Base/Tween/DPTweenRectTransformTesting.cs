/*
 * Test harness for DPTweenTransform on a RectTransform, driven by inspector fields. Start caches
 * the component. RunTest starts one tween from the chosen motion type, space, value, duration and
 * ease. The stop methods forward to DPTweenTransform's stop calls for the same RectTransform.
 */
using UnityEngine;

namespace DRATEREX.Base.Tween
{
    public class DPTweenRectTransformTesting : MonoBehaviour
    {
        public DPTweenEaseType easeType;
        public DPTweenMotionType testType = DPTweenMotionType.MOVE;
        public Space testSpaceType = Space.Self;
        public Vector3
            testValue = Vector3.zero;
        public float
            testDuration = 1,
            testMagnitudeForShake = 10;

        /// <summary>
        /// Set in Start, and it hides the inherited transform member. It is null until Start has
        /// run, so RunTest and the stop methods should only be called after that.
        /// </summary>
        private RectTransform transform;

        private void Start()
        {
            transform = GetComponent<RectTransform>();
        }

        public void RunTest()
        {
            switch (testType)
            {
                case DPTweenMotionType.MOVE:
                    // Space.Self picks the local move and any other space picks the world move.
                    // Move and scale use only x and y of testValue, while rotate takes the whole
                    // Vector3.
                    if (testSpaceType == Space.Self)
                    {
                        DPTweenTransform.DPMoveLocal(transform, new Vector2(testValue.x, testValue.y), testDuration, easeType);
                    }
                    else
                    {
                        DPTweenTransform.DPMove(transform, new Vector2(testValue.x, testValue.y), testDuration, easeType);
                    }
                    break;
                case DPTweenMotionType.ROTATE:
                    DPTweenTransform.DPRotate(transform, testValue, testDuration, easeType);
                    break;
                case DPTweenMotionType.SCALE:
                    DPTweenTransform.DPScale(transform, new Vector2(testValue.x, testValue.y), testDuration, easeType);
                    break;
                case DPTweenMotionType.SHAKE:
                    // Shake always uses the horizontal axis, with testMagnitudeForShake as its
                    // strength.
                    DPTweenTransform.DPShake(transform, RectTransform.Axis.Horizontal, testDuration, easeType, testMagnitudeForShake);
                    break;
            }
        }

        public void StopCurrent()
        {
            DPTweenTransform.StopCurrent(transform);
        }

        public void StopAll()
        {
            DPTweenTransform.StopAll(transform);
        }
    }
}
