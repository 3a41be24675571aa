/*
 * Test harness for DPTweenTransform on a plain Transform. RunTest picks one tween from its own
 * TestType enum and passes the full Vector3 testValue, the duration and the ease type.
 */
using UnityEngine;

namespace DRATEREX.Base.Tween
{
    public class DPTweenTransformTesting : MonoBehaviour
    {
        public enum TestType
        {
            MOVEMENT,
            SCALE,
            ROTATION,
            SHAKE
        }

        public TestType testType;
        public DPTweenEaseType easeType;
        public Space testSpaceType = Space.Self;
        public Vector3 testValue = Vector3.zero;
        public float
            testDuration = 1,
            testMagnitudeForShake = 1;

        /// <summary>
        /// Set in Start, so it is null before Start runs; it hides the inherited transform member.
        /// </summary>
        private Transform transform;

        private void Start()
        {
            transform = GetComponent<Transform>();
        }

        public void RunTest()
        {
            switch (testType)
            {
                case TestType.MOVEMENT:
                    // Space.Self selects the local move, and World selects DPMove.
                    if (testSpaceType == Space.Self)
                    {
                        DPTweenTransform.DPMoveLocal(transform, testValue, testDuration, easeType);
                    }
                    else
                    {
                        DPTweenTransform.DPMove(transform, testValue, testDuration, easeType);
                    }
                    break;
                case TestType.ROTATION:
                    DPTweenTransform.DPRotate(transform, testValue, testDuration, easeType);
                    break;
                case TestType.SCALE:
                    DPTweenTransform.DPScale(transform, testValue, testDuration, easeType);
                    break;
                case TestType.SHAKE:
                    // Shake always runs on the horizontal axis. Unlike the other cases, it passes
                    // no ease type, only the duration and the magnitude.
                    DPTweenTransform.DPShake(transform, RectTransform.Axis.Horizontal, testDuration, testMagnitudeForShake);
                    break;
            }
        }
    }
}
