namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Owner of a <see cref="TownTrigger"/>: the object reported to listeners when the trigger
    /// touches another one.
    /// </summary>
    public interface ITownTriggerHolder
    {
    }
}
