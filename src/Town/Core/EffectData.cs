/*
 * Holds, on an effect prefab, the FX particle list that EffectController reads from each
 * instantiated copy.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class EffectData : MonoBehaviour
    {
        [SerializeField]
        private FX fx;

        /// <summary>
        /// Get the Fx Data
        /// </summary>
        public FX GetFxData
        {
            get
            {         
                return fx;               
            }
        }
    }
}
