// Stand-in for the Unity editor: UnityEditor.Events.UnityEventTools, wiring a listener into a UnityEvent as the
// inspector does (a persistent listener, counted by GetPersistentEventCount), for hosts and tests that build scenes.
using UnityEngine.Events;

namespace UnityEditor.Events
{
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call)
        {
            unityEvent.AddListener(call);
            unityEvent.persistentCount++;
        }

        public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call)
        {
            unityEvent.AddListener(call);
            unityEvent.persistentCount++;
        }

        public static void AddPersistentListener<T0, T1>(UnityEvent<T0, T1> unityEvent, UnityAction<T0, T1> call)
        {
            unityEvent.AddListener(call);
            unityEvent.persistentCount++;
        }
    }
}
