/*
 * Defines an attach area with no added behaviour that logs a deprecation error on every
 * Initialize.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class LastAddInFrontArea : ActionAreaAttach
    {
        public override void Initialize()
        {
            base.Initialize();
            Debug.LogError("WARNING : DEPRICATED SCRIPT 'LastAddInFrontArea'", this);
        }
    }
}
