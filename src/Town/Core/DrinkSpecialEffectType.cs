/*
 * Bubble to Snow take 0–3, and None is -1, outside that range.
 */
namespace DRATEREX.Town.Core
{
    public enum DrinkSpecialEffectType
    {
        #region Must be corresponding to FecoGameBoard
        Bubble,

        Fireworks,

        Heart,

        Snow,
        #endregion

        None = -1,
    }
}
