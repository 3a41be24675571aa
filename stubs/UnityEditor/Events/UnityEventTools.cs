// Stand-in for the Unity editor: UnityEditor.Events.UnityEventTools, wiring a method of an object into a UnityEvent
// as the inspector does (a persistent call, saved with the scene or prefab and copied by Instantiate), for the host
// and tests that build scenes.
using UnityEngine.Events;

namespace UnityEditor.Events
{
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call)
        {
            unityEvent.AddPersistent(call);
        }

        public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call)
        {
            unityEvent.AddPersistent(call);
        }

        public static void AddPersistentListener<T0, T1>(UnityEvent<T0, T1> unityEvent, UnityAction<T0, T1> call)
        {
            unityEvent.AddPersistent(call);
        }
    }
}
