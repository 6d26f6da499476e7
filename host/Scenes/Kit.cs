/*
 * Builds objects for the scene factories and then fills in what the factories left unset. Make,
 * Label and Button create children under a parent, and Curve turns a flat list of (time, value)
 * numbers into a curve. Fill walks each game component under a root by reflection and picks a
 * default in Default for each unset serialisable field. For component fields it adds a placeholder
 * child whose own fields are filled in turn, down to a fixed depth.
 */
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Helpers for the scene builders: objects under a parent (local values kept), components, buttons, curves,
    /// and Fill, which gives a built hierarchy what Unity's serialisation would: empty strings, arrays, lists
    /// and serialisable values where a field was left unset, and a blank placeholder (a child named after the
    /// field, carrying that component) for each object reference left unset.
    /// </summary>
    public static class Kit
    {
        public static GameObject Make(string name, GameObject parent = null, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null)
            {
                // False keeps the local position and scale as set, and the child takes its
                // parent's layer.
                go.transform.SetParent(parent.transform, false);
                go.layer = parent.layer;
            }
            // An object meant to be inactive is switched off only after parenting.
            if (!active) go.SetActive(false);
            return go;
        }

        public static T Make<T>(string name, GameObject parent = null) where T : Component
        {
            return Make(name, parent).AddComponent<T>();
        }

        /// <summary>
        /// Returns the object, so a position can be chained onto Make.
        /// </summary>
        public static GameObject At(this GameObject go, float x, float y, float z = 0f)
        {
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        public static UILabel Label(string name, GameObject parent, string text = "")
        {
            UILabel label = Make<UILabel>(name, parent);
            label.text = text;
            return label;
        }

        /// <summary>A button of the menus: a collider and a ClickEventReceiver with its event, parameter and name.</summary>
        public static GameObject Button(string name, GameObject parent, ClickEventReceiver.Events eventToDo, string eventParams = "", string buttonName = null)
        {
            GameObject go = Make(name, parent);
            go.AddComponent<BoxCollider>();
            var receiver = go.AddComponent<ClickEventReceiver>();
            receiver.eventToDo = eventToDo;
            receiver.eventParams = eventParams;
            // The button's name defaults to the object's name.
            receiver.buttonName = buttonName ?? name;
            return go;
        }

        /// <summary>A curve through the given (time, value) pairs.</summary>
        public static AnimationCurve Curve(params float[] timeValue)
        {
            // An odd count drops the last value: Curve(0, 1, 2) gives the single key (0, 1).
            var keys = new Keyframe[timeValue.Length / 2];
            for (int i = 0; i < keys.Length; i++) keys[i] = new Keyframe(timeValue[2 * i], timeValue[2 * i + 1]);
            return new AnimationCurve(keys);
        }

        /// <summary>
        /// Only types from the game's assembly are filled; engine components and their base classes
        /// are left as they are.
        /// </summary>
        static readonly Assembly game = typeof(ClickEventReceiver).Assembly;

        /// <summary>Gives the game's components in the hierarchy their unset values; the named fields stay null.</summary>
        public static void Fill(GameObject root, params string[] keepNull)
        {
            // True includes inactive children.
            foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true))
                if (mb.GetType().Assembly == game) FillFields(mb, keepNull, 0);
        }

        static void FillFields(object target, string[] keepNull, int depth)
        {
            // Walks up the game's base classes, and DeclaredOnly visits each field once, on the
            // class that declares it.
            for (Type type = target.GetType(); type != null && type.Assembly == game; type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // These are the fields serialisation would write: public or [SerializeField],
                    // not readonly and not [NonSerialized].
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    // Set values are kept, and a value-type field boxes to non-null, so it is
                    // never touched.
                    if (Array.IndexOf(keepNull, f.Name) >= 0 || !ReferenceEquals(f.GetValue(target), null)) continue;
                    object value = Default(f, target as Component, depth);
                    if (value != null) f.SetValue(target, value);
                }
            }
        }

        static object Default(FieldInfo f, Component owner, int depth)
        {
            Type t = f.FieldType;
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (typeof(IList).IsAssignableFrom(t) && !t.IsAbstract) return Activator.CreateInstance(t);
            // [HideInInspector] fields still get strings, arrays and lists, but no objects.
            if (owner == null || f.IsDefined(typeof(HideInInspector), false)) return null;
            if (t == typeof(GameObject)) return Make(f.Name, owner.gameObject);
            if (t == typeof(Transform)) return Make(f.Name, owner.gameObject).transform;
            if (typeof(Component).IsAssignableFrom(t))
            {
                // The abstract Collider and Renderer become a BoxCollider and a MeshRenderer.
                Type concrete = t == typeof(Collider) ? typeof(BoxCollider) : t == typeof(Renderer) ? typeof(MeshRenderer) : t;
                // Depth ends the chain: a root's field gets a placeholder filled at depth 1, and
                // its fields get placeholders filled at depth 2, where component fields stay null.
                // Singletons never get a placeholder.
                if (concrete.IsAbstract || IsSingleton(concrete) || depth > 1) return null;
                Component placeholder = Make(f.Name, owner.gameObject).AddComponent(concrete);
                if (placeholder is MonoBehaviour && concrete.Assembly == game) FillFields(placeholder, new string[0], depth + 1);
                return placeholder;
            }
            if (typeof(UnityEngine.Object).IsAssignableFrom(t) || t.IsDefined(typeof(SerializableAttribute), false))
                return t.IsAbstract || t.GetConstructor(Type.EmptyTypes) == null ? null : Activator.CreateInstance(t);
            return null;
        }

        static bool IsSingleton(Type t)
        {
            // True when any class in the chain is a Singleton<> instance.
            for (Type b = t; b != null; b = b.BaseType)
                if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(Singleton<>)) return true;
            return false;
        }
    }
}
