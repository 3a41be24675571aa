/*
 * Holds the elapsedTime and deltaTime floats that are passed to the IPromiseTimer predicates.
 */
using UnityEngine;

namespace DRATEREX.IAP.Promises {
    public struct TimeData {
        public float elapsedTime;
        public float deltaTime;
    }
}
