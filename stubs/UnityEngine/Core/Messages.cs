// Part of the UnityEngine stand-in (Unity is not available here): finds message methods by name,
// public or private, up the base classes, cached per type; calls them, logging exceptions as Unity does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class Messages
    {
        const BindingFlags Methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        // A method with no parameter, or (when an argument is given) one parameter.
        internal static MethodInfo Find(Type type, string name, object arg = null)
        {
            var key = (type, arg == null ? name : name + "/1");
            if (cache.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                foreach (var m in t.GetMethods(Methods))
                    if (m.Name == name && !m.IsGenericMethod && m.GetParameters().Length <= (arg == null ? 0 : 1)) { found = m; break; }
            return cache[key] = found;
        }

        internal static Action Bind(MonoBehaviour b, string name)
        {
            var m = Find(b.GetType(), name);
            return m == null ? null : (Action)Delegate.CreateDelegate(typeof(Action), b, m, false);
        }

        internal static void Send(object target, string name)
        {
            var m = Find(target.GetType(), name);
            if (m != null) Call(target, m, null);
        }

        internal static void Call(object target, MethodInfo m, object[] args)
        {
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void Run(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
