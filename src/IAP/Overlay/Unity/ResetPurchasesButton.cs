/*
 * UnityButton subclass with no members of its own, so the store can find the reset purchases
 * button by type.
 */
using UnityEngine;

namespace DRATEREX.IAP.Overlay.Unity
{
    public class ResetPurchasesButton : UnityButton
    {
    }
}
