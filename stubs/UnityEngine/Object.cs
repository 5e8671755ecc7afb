// Plain stand-in for the Unity engine (namespace UnityEngine): the base of every engine object,
// with Unity's null rules, Instantiate, Destroy and DontDestroyOnLoad. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] string objectName = "";
        [NonSerialized] internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        /// <summary>
        /// As in Unity, a destroyed object compares equal to null.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public override bool Equals(object other)
        {
            return other is Object ? this == (Object)other : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Unity's ToString adds the type in parentheses after the name, as in "Box
        /// (UnityEngine.GameObject)"; this one gives the name alone.
        /// </summary>
        public override string ToString()
        {
            return name;
        }

        public static Object Instantiate(Object original)
        {
            Transform from = original is GameObject ? ((GameObject)original).transform : ((Component)original).transform;
            return Instantiate(original, from.position, from.rotation);
        }

        /// <summary>
        /// Copies the whole hierarchy with its components and field values. References that point
        /// inside the copied hierarchy point to the copies; arrays and lists are copied.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
            Dictionary<object, object> copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, null, copies);
            foreach (KeyValuePair<object, object> pair in copies)
                if (pair.Key is Component)
                    CopyFields(pair.Key, pair.Value, copies);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Refresh(copy);
            return (Object)copies[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> copies)
        {
            GameObject copy = new GameObject(source.name, source.tag, source.layer, source.activeSelf);
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (Component component in source.components)
            {
                if (component is Transform)
                    continue;
                Component added = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.Attach(added);
                copies[component] = added;
            }
            if (parent != null)
                copy.transform.SetParent(parent, false);
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, copy.transform, copies);
            return copy;
        }

        /// <summary>
        /// Copies what Unity serializes: public fields, and the engine's own state.
        /// </summary>
        static void CopyFields(object source, object copy, Dictionary<object, object> copies)
        {
            for (Type type = source.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsDefined(typeof(NonSerializedAttribute), false) || !(field.IsPublic || type.Namespace == "UnityEngine"))
                        continue;
                    field.SetValue(copy, CopyValue(field.GetValue(source), copies));
                }
            }
        }

        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static object CopyValue(object value, Dictionary<object, object> copies)
        {
            if (value == null)
                return null;
            Type type = value.GetType();
            object copy;
            if (value is Object)
                return copies.TryGetValue(value, out copy) ? copy : value;
            if (value is Array)
            {
                Array array = (Array)value;
                Array copied = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copied.SetValue(CopyValue(array.GetValue(i), copies), i);
                return copied;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object element in (IList)value)
                    list.Add(CopyValue(element, copies));
                return list;
            }
            // A field holding an instance of a game-defined [Serializable] class comes back as the
            // same instance, so clone and original share it; Unity gives the clone its own copy.
            if (type.IsClass && type.Namespace == "UnityEngine")
                return memberwiseClone.Invoke(value, null);
            return value;
        }

        /// <summary>
        /// Takes effect at the end of the frame. A GameObject takes its children with it; a
        /// component goes alone.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (obj)
                Engine.ScheduleDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject gameObject = target is GameObject ? (GameObject)target : ((Component)target).gameObject;
            gameObject.transform.root.gameObject.keepOnLoad = true;
        }
    }
}
