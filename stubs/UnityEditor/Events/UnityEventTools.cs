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

        /// <summary>A method of an object taking a bool, wired with the bool given in the inspector.</summary>
        public static void AddBoolPersistentListener(UnityEventBase unityEvent, UnityAction<bool> call, bool argument)
        {
            unityEvent.AddPersistentBool((UnityEngine.Object)call.Target, call.Method.Name, argument);
        }

        /// <summary>A method of an object taking an int, wired with the int given in the inspector.</summary>
        public static void AddIntPersistentListener(UnityEventBase unityEvent, UnityAction<int> call, int argument)
        {
            unityEvent.AddPersistentInt((UnityEngine.Object)call.Target, call.Method.Name, argument);
        }

        /// <summary>A method of an object taking nothing, wired to an event of any arguments (which it does not get).</summary>
        public static void AddVoidPersistentListener(UnityEventBase unityEvent, UnityAction call)
        {
            unityEvent.AddPersistentVoid((UnityEngine.Object)call.Target, call.Method.Name);
        }
    }
}
