// Part of the engine stand-in: calls a script's message methods (Awake, Update, SendMessage
// targets...) by name, private and inherited ones too, as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private const BindingFlags kFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string, int), MethodInfo> _cache = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>The most derived method of that name taking argCount parameters.</summary>
        public static MethodInfo Find(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (_cache.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                foreach (var m in t.GetMethods(kFlags))
                    if (m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition) { found = m; break; }
            return _cache[key] = found;
        }

        public static bool Call(Component target, string name) { return Call(target, name, null, false); }

        /// <summary>Calls the message; with an argument, a method taking it is preferred over one taking none.</summary>
        public static bool Call(Component target, string name, object value, bool hasValue)
        {
            var type = target.GetType();
            var one = Find(type, name, 1);
            var none = Find(type, name, 0);
            MethodInfo m;
            object[] args = null;
            if (one != null && (hasValue ? value == null || one.GetParameters()[0].ParameterType.IsInstanceOfType(value) : none == null))
            {
                m = one;
                args = new[] { value };
            }
            else m = none;
            if (m == null) return false;
            try
            {
                var result = m.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }
    }
}
