// Stand-in for the Unity engine: UnityEngine.Events, UnityAction and UnityEvent with runtime listeners and the
// persistent (inspector-wired) calls that are saved with a scene or prefab and copied by Instantiate.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    /// <summary>
    /// A call wired in the inspector: a method of an object, found by name when invoked. A builder may wire a
    /// delegate that is no object's method; that one is kept as it is and not copied.
    /// </summary>
    [Serializable]
    internal class PersistentCall
    {
        public Object target;
        public string methodName;
        /// <summary>A bool argument given in the inspector (a static parameter), passed instead of the event's.</summary>
        public bool hasBoolArgument;
        public bool boolArgument;
        /// <summary>An int argument given in the inspector, passed instead of the event's.</summary>
        public bool hasIntArgument;
        public int intArgument;
        /// <summary>A method taking nothing wired to an event with arguments (a "void" call in the inspector).</summary>
        public bool noArgument;
        [NonSerialized] public Delegate call;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] internal readonly List<Delegate> listeners = new List<Delegate>();
        [SerializeField] internal List<PersistentCall> persistentCalls = new List<PersistentCall>();

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public int GetPersistentEventCount()
        {
            return persistentCalls.Count;
        }

        internal void AddPersistent(Delegate call)
        {
            Object target = call.Target as Object;
            persistentCalls.Add(target != null
                ? new PersistentCall { target = target, methodName = call.Method.Name }
                : new PersistentCall { call = call });
        }

        internal void AddPersistentBool(Object target, string methodName, bool argument)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, hasBoolArgument = true, boolArgument = argument });
        }

        internal void AddPersistentInt(Object target, string methodName, int argument)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, hasIntArgument = true, intArgument = argument });
        }

        internal void AddPersistentVoid(Object target, string methodName)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, noArgument = true });
        }

        protected void InvokePersistent(params object[] args)
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                if (call.call != null) call.call.DynamicInvoke(args);
                else if (call.target != null) Engine.CallMessage(call.target, call.methodName, call.hasBoolArgument ? new object[] { call.boolArgument } : call.hasIntArgument ? new object[] { call.intArgument } : call.noArgument ? new object[0] : args);
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            InvokePersistent();
            foreach (Delegate d in listeners.ToArray()) ((UnityAction)d)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            foreach (Delegate d in listeners.ToArray()) ((UnityAction<T0>)d)(arg0);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { listeners.Remove(call); }

        public void Invoke(T0 arg0, T1 arg1)
        {
            InvokePersistent(arg0, arg1);
            foreach (Delegate d in listeners.ToArray()) ((UnityAction<T0, T1>)d)(arg0, arg1);
        }
    }
}
