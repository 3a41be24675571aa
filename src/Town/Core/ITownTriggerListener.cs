/*
 * A trigger holder that is also told when another holder enters or exits contact.
 */
namespace DRATEREX.Town.Core
{
    public interface ITownTriggerListener : ITownTriggerHolder
    {
        void OnTriggerEnter(ITownTriggerHolder contactHolder);
        void OnTriggerExit(ITownTriggerHolder contactHolder);
    }
}
