// Stand-in for the Unity engine (UnityEngine.dll): UnityEngine.Object, the base of every engine object,
// and the attributes the scripts put on fields. Not Unity's code; only the members Card Slugger calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum HideFlags { None = 0 }

    public class Object
    {
        string mName = string.Empty;
        internal bool destroyed;

        public virtual string name { get { return mName; } set { mName = value; } }
        public HideFlags hideFlags;

        // A destroyed object compares equal to null and is false, as in Unity.
        static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool an = Dead(a), bn = Dead(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && destroyed); }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// In this stub ToString gives only the name; Unity adds the type in parentheses.
        /// </summary>
        public override string ToString() { return name; }

        // Destruction is immediate here (Unity defers it to the end of the frame).
        internal virtual void DestroyNow() { destroyed = true; }

        public static void Destroy(Object obj)
        {
            if (!Dead(obj)) obj.DestroyNow();
        }

        public static void Destroy(Object obj, float t)
        {
            if (Dead(obj)) return;
            if (t <= 0f) obj.DestroyNow();
            else Engine.DestroyLater(obj, Time.time + t);
        }

        public static void DestroyImmediate(Object obj) { Destroy(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) Engine.KeepOnLoad(go.transform.root.gameObject);
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return Engine.Collect(type, false, false);
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectOfType(typeof(T)) as T; }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
}
