// Stand-in for UnityEngine.GameObject: a named node holding components, with active state, tag and layer,
// lookups by name, path and tag, and SendMessage/BroadcastMessage by method name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Accepting an undefined tag in CompareTag, FindWithTag and the public tag field is looser
    /// than Unity, which reports an undefined tag as an error; this stub just compares or searches
    /// the strings.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool keptOnLoad;
        internal readonly bool isAsset;
        readonly Transform transformField;

        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            isAsset = EngineHost.BuildingAsset;
            EngineHost.Register(this);
            transformField = (Transform)AddComponentRaw(typeof(Transform));
        }

        public Transform transform { get { return transformField; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfField; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transformField; t != null; t = t.parent)
                    if (!t.gameObject.activeSelfField) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            if (was != activeInHierarchy) EngineHost.ActiveChanged(this, !was);
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        // ---- components --------------------------------------------------------------------------------

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.type) == null) AddComponent(req.type);
            Component c = AddComponentRaw(componentType);
            EngineHost.ComponentAdded(c);
            return c;
        }

        internal Component AddComponentRaw(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.gameObjectField = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
                if (!c.destroyed && c.GetType().Name == type) return c;
            return null;
        }

        public Component[] GetComponents(Type type)
        {
            var found = new List<Component>();
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
            return found.ToArray();
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in GetComponents(typeof(T))) found.Add((T)(object)c);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public Component GetComponentInChildren(Type type)
        {
            var found = new List<Component>();
            Collect(this, type, false, found);
            return found.Count > 0 ? found[0] : null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<Component>();
            Collect(this, typeof(T), includeInactive, found);
            var result = new T[found.Count];
            for (int i = 0; i < found.Count; i++) result[i] = (T)(object)found[i];
            return result;
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var found = new List<Component>();
            Collect(this, type, includeInactive, found);
            return found.ToArray();
        }

        static void Collect(GameObject go, Type type, bool includeInactive, List<Component> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            found.AddRange(go.GetComponents(type));
            foreach (Transform child in go.transform.children.ToArray())
                Collect(child.gameObject, type, includeInactive, found);
        }

        /// <summary>
        /// This walk also checks inactive parents and inactive objects. Unity's parameterless
        /// GetComponentInParent only returns components found on active GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                Component c = t.gameObject.GetComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default(T);
        }

        // ---- messages ----------------------------------------------------------------------------------

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && EngineHost.Call(mb, methodName, value)) received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }

        /// <summary>
        /// Every node, this one included, is sent DontRequireReceiver, so the options argument is
        /// only passed down and never leads to an error. In Unity, RequireReceiver reports an error
        /// when nothing in the hierarchy receives the message.
        /// </summary>
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy) return;
            SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.BroadcastMessage(methodName, value, options);
        }

        // ---- lookups -----------------------------------------------------------------------------------

        public static GameObject Find(string name)
        {
            // The leading slashes are trimmed and the first name is matched against any live
            // object, not only root ones. In Unity, a path starting with '/' matches root objects
            // only.
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject go in EngineHost.LiveObjects())
            {
                if (go.name != first || !go.activeInHierarchy) continue;
                if (slash < 0) return go;
                Transform found = go.transform.Find(path.Substring(slash + 1));
                if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in EngineHost.LiveObjects())
                if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
