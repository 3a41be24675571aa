namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Receives animation events from an <see cref="AnimationEventRecevier"/>: each event calls the
    /// listener's public parameterless method of the same name.
    /// </summary>
    public interface IAnimationEventListener
    {
    }
}
