// Stand-in for UnityEngine.Object: the base of every engine object, with Unity's "fake null" (a destroyed
// object equals null), Instantiate (clones a hierarchy and its components' fields), deferred Destroy,
// DontDestroyOnLoad and FindObjectOfType(s) over the loaded scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other)
        {
            if (other == null) return IsNull(this);
            return other is Object o && this == o;
        }

        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // ---- Instantiate -------------------------------------------------------------------------------

        public static Object Instantiate(Object original)
        {
            return Clone(original, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Clone(original, Tuple.Create(position, rotation));
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, Tuple.Create(position, rotation));
        }

        static Object Clone(Object original, Tuple<Vector3, Quaternion> placement)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Anything that is neither a GameObject nor a Component, such as a Material, comes
            // back as the same instance. Unity returns a new copy of such objects.
            if (source == null) return original;

            var map = new Dictionary<Object, Object>();
            EngineHost.BeginBatch();
            GameObject copy = CloneHierarchy(source, null, map);
            copy.name = source.name + "(Clone)";
            Transform t = copy.transform;
            if (placement != null)
            {
                t.position = placement.Item1;
                t.rotation = placement.Item2;
            }
            else
            {
                t.position = source.transform.position;
                t.rotation = source.transform.rotation;
            }
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, (Component)pair.Value, map);
            EngineHost.EndBatch();
            return original is GameObject ? copy : map[original];
        }

        static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name);
            go.activeSelfField = source.activeSelfField;
            go.layer = source.layer;
            go.tag = source.tag;
            map[source] = go;
            Transform t = go.transform;
            map[source.transform] = t;
            if (parent != null) t.AttachTo(parent);
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            foreach (Component c in source.components.ToArray())
            {
                if (c is Transform) continue;
                Component nc = go.AddComponentRaw(c.GetType());
                map[c] = nc;
                EngineHost.ComponentAdded(nc);
            }
            foreach (Transform child in source.transform.children.ToArray())
                CloneHierarchy(child.gameObject, t, map);
            return go;
        }

        // Copies what Unity serialises: public fields (and [SerializeField] ones), references into the cloned
        // hierarchy pointing at the clone.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type type = from.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && !f.IsLiteral;
                    if (!serialized) continue;
                    // Values other than engine objects, arrays and generic lists are assigned as
                    // they are. A serializable class or struct-holding reference field therefore
                    // ends up shared with the original, where Unity's serialisation would give the
                    // clone its own copy.
                    f.SetValue(to, MapValue(f.GetValue(from), map));
                }
            }
        }

        static object MapValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return o is not null && map.TryGetValue(o, out Object mapped) ? mapped : value;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(MapValue(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(MapValue(item, map));
                return copy;
            }
            return value;
        }

        // ---- Destroy -----------------------------------------------------------------------------------

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            EngineHost.ScheduleDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // A child, or a component on a child, marks its whole root as kept. Unity only honours
            // DontDestroyOnLoad on root objects.
            if (go != null) go.transform.root.gameObject.keptOnLoad = true;
        }

        // ---- Find --------------------------------------------------------------------------------------

        public static Object FindObjectOfType(Type type)
        {
            foreach (Component c in EngineHost.LiveComponents(type, false)) return c;
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (Component c in EngineHost.LiveComponents(type, false)) found.Add(c);
            return found.ToArray();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (Component c in EngineHost.LiveComponents(typeof(T), false)) found.Add((T)(Object)c);
            return found.ToArray();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    /// <summary>
    /// The header text is dropped, unlike Unity's HeaderAttribute, which keeps it in a public
    /// header field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
}
