/*
 * Behaviour that is given a Transform and then has Update and Reset called on it.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public interface IFloatingBehaviour
    {
        void SetTransform(Transform t);
        void Update();
        void Reset();
    }
}
