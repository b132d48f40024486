// Stand-in for Unity's Instantiate copy (Unity is not available here): game fields as Unity serializes
// them ([Serializable] classes, arrays, List<T> deep), stand-ins' fields all but [NonSerialized] ones;
// references into the copied hierarchy re-pointed at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Cloner
    {
        static readonly object Skip = new object();
        static readonly Assembly Stubs = typeof(Object).Assembly;
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Transform parent)
        {
            var root = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var rootCopy = Build(root, map);
            rootCopy.name = root.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c) CopyFields(c, pair.Value, map);
            if (parent != null) rootCopy.transform.AttachCopy(parent);
            else EngineLoop.roots.Add(rootCopy);
            EngineLoop.ActiveChanged(rootCopy, false);
            return (Object)map[original];
        }

        static GameObject Build(GameObject src, Dictionary<object, object> map)
        {
            var t = (Transform)Activator.CreateInstance(src.transform.GetType(), true);
            var go = new GameObject(src.name, t) { tag = src.tag, layer = src.layer, active = src.activeSelf };
            map[src] = go;
            map[src.transform] = t;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(cc);
                map[c] = cc;
            }
            foreach (var child in src.transform.children) Build(child.gameObject, map).transform.AttachCopy(t);
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var type = src.GetType(); type != typeof(Object) && type != typeof(object); type = type.BaseType)
            {
                bool all = type.Assembly == Stubs;
                foreach (var f in type.GetFields(Fields))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsLiteral) continue;
                    if (!all && (f.IsInitOnly || !f.IsPublic && !f.IsDefined(typeof(SerializeField)) || f.FieldType.IsSubclassOf(typeof(Delegate))))
                        continue;
                    var v = Copy(f.GetValue(src), map, all);
                    if (v != Skip) f.SetValue(dst, v);
                }
            }
        }

        static object Copy(object v, Dictionary<object, object> map, bool all)
        {
            switch (v)
            {
                case null: return null;
                case string _: return v;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Array a:
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Filter(Copy(a.GetValue(i), map, all)), i);
                    return arr;
            }
            var type = v.GetType();
            // Structs are returned as they are, so a reference inside a struct to an object in the
            // copied hierarchy still points at the original; Unity re-points such references
            // inside serializable structs too.
            if (type.IsValueType) return v;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var e in (IList)v) list.Add(Filter(Copy(e, map, all)));
                return list;
            }
            if ((type.Namespace ?? "").StartsWith("System") || !type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != Stubs) return Skip;
            var copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(v, copy, map);
            return copy;
        }

        static object Filter(object v) => v == Skip ? null : v;
    }
}
