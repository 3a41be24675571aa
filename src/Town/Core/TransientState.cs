namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Names for the states an object passes through while it is played with. An object that is
    /// in place (not moving, hidden or switched off) is in the <see cref="ObjectState.Active"/>
    /// state.
    /// </summary>
    public static class TransientState
    {
        public const ObjectState InPlace = ObjectState.Active;
    }
}
