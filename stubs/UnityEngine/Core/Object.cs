// Stand-in for UnityEngine.Object (Unity is not available here): name, a destroyed object == null and
// false, Destroy at the end of the frame, Instantiate (deep copy, see Cloner.cs), FindObjectOfType (active ones).
using System;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (IsNull(a) && IsNull(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Uses the short type name, giving "Cube (GameObject)", where Unity writes the full name,
        /// "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent);

        public static void Destroy(Object obj)
        {
            if (obj) EngineLoop.ScheduleDestroy(obj);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var root in EngineLoop.Roots)
            {
                var found = root.transform.Search(go => go.activeInHierarchy, go => go.GetComponent<T>());
                if (found != null) return found;
            }
            return null;
        }
    }
}
