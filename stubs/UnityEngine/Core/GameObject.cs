// Stand-in for the Unity engine: GameObject, the node that holds components and children.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool isAsset;
        [NonSerialized] internal Scene sceneRef;
        private bool active = true;
        private Transform cachedTransform;

        /// <summary>
        /// Any string can be stored in tag here, while setting Unity's tag throws a UnityException
        /// for a tag not defined in the project.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// layer takes any int here, while Unity accepts only 0 to 31 and logs an error for other
        /// values.
        /// </summary>
        public int layer;

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.RegisterGameObject(this);
            cachedTransform = (Transform)AddComponentInternal(typeof(Transform));
            foreach (Type t in components)
            {
                if (t != typeof(Transform)) AddComponent(t);
            }
        }

        internal GameObject(Type transformType, string name)
        {
            this.name = name;
            Engine.RegisterGameObject(this);
            cachedTransform = (Transform)AddComponentInternal(transformType);
        }

        public Transform transform
        {
            get { return cachedTransform; }
        }

        internal void ReplaceTransform(Transform t)
        {
            cachedTransform = t;
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!active || destroyed) return false;
                Transform p = cachedTransform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public Scene scene
        {
            get { return transform.root.gameObject.sceneRef; }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool wasActive = activeInHierarchy;
            active = value;
            if (wasActive != activeInHierarchy) Engine.OnHierarchyActiveChanged(this, activeInHierarchy);
        }

        internal void SetActiveSilently(bool value)
        {
            active = value;
        }

        internal void MarkDontDestroyOnLoad()
        {
            Engine.MoveToDontDestroyOnLoad(this);
        }

        public bool CompareTag(string value)
        {
            return tag == value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (RectTransform.IsWanted(componentType)) RectTransform.Promote(this);
            if (typeof(Transform).IsAssignableFrom(componentType)) return transform;
            Component c = AddComponentInternal(componentType);
            Engine.OnComponentAdded(c);
            return c;
        }

        internal Component AddComponentInternal(Type componentType, bool addRequired = true)
        {
            Component c = (Component)Engine.CreateInstance(componentType);
            c.AttachTo(this);
            components.Add(c);
            if (!addRequired) return c;
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (t != null && !t.IsInterface && !t.IsAbstract && GetComponent(t) == null && !typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
                }
            }
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            components.Remove(c);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            return GetComponents(typeof(T)).Cast<T>().ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            return GetComponentsInChildren(type, includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> result = new List<Component>();
            CollectInChildren(this, type, includeInactive, result);
            return result.ToArray();
        }

        private static void CollectInChildren(GameObject go, Type type, bool includeInactive, List<Component> result)
        {
            if (go.destroyed) return;
            if (!includeInactive && !go.activeInHierarchy) return;
            result.AddRange(go.GetComponents(type));
            foreach (Transform child in go.transform.children.ToArray())
            {
                CollectInChildren(child.gameObject, type, includeInactive, result);
            }
        }

        public T GetComponentInParent<T>()
        {
            return GetComponentInParent<T>(false);
        }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInParent(typeof(T), includeInactive);
        }

        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            return GetComponentsInParent(type, includeInactive).FirstOrDefault();
        }

        public Component[] GetComponentsInParent(Type type, bool includeInactive)
        {
            List<Component> result = new List<Component>();
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (includeInactive || t.gameObject.activeInHierarchy) result.AddRange(t.gameObject.GetComponents(type));
            }
            return result.ToArray();
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour && Engine.SendMessageTo(c, methodName, value)) received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject root in Engine.LiveGameObjects().Where(g => g.transform.parent == null && g.activeInHierarchy && g.name == parts[0]))
                {
                    Transform found = root.transform.Find(parts[1]);
                    if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
                }
                return null;
            }
            return Engine.LiveGameObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }

    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }
}
