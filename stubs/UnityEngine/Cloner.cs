// Part of the engine stand-in: Object.Instantiate. A GameObject is copied with its children and
// components; serialized field values are copied and references into the original are remapped
// to the copy. An instance of a prefab asset also gets, for each of its null serialized Component
// or GameObject fields, a new child object holding that component: this stands for the references
// that a real prefab holds, so a prefab file lists only what can't be inferred.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags kFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private const int kFillDepth = 3;
        private static readonly string[] kEngineState = { "_gameObject", "_destroyed", "_instanceId", "_awoken", "_started", "_parent" };

        public static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null)
            {
                // Objects that are neither GameObject nor Component are copied shallowly: all
                // fields, serialized or not, come across, and arrays, lists and nested objects
                // stay shared with the original, where Unity copies only serialized data into new
                // arrays and lists.
                var copy = (Object)CopyPlain(original);
                copy._instanceId = Object.NextInstanceId();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone;
            Engine.SuspendAwake++;
            try
            {
                clone = CopyTree(go, map);
                clone.name = go.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
                if (go._isAsset)
                    foreach (var c in clone.GetComponentsInChildren<MonoBehaviour>(true).ToList()) Fill(c, 0, new HashSet<Type>());
                if (parent != null) clone.transform.SetParent(parent, worldPositionStays);
            }
            finally { Engine.SuspendAwake--; }
            if (clone.activeInHierarchy) Engine.ActiveChanged(clone, true);
            return original is Component ? map[original] : clone;
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            copy.SetActive(source.activeSelf);
            copy.layer = source.layer;
            copy.tag = source.tag;
            copy.transform.CopyFrom(source.transform);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source._components)
            {
                if (c is Transform) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc._gameObject = copy;
                copy._components.Add(cc);
                Engine.Register(cc);
                map[c] = cc;
            }
            foreach (var child in source.transform.Children)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        /// <summary>Unity serializes public and [SerializeField] fields of scripts; of its own
        /// components, all their state but what ties them to the scene.</summary>
        private static IEnumerable<FieldInfo> Serialized(Type type)
        {
            bool engine = type.Assembly == typeof(Object).Assembly;
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(kFlags))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || kEngineState.Contains(f.Name)) continue;
                    // Any struct field is copied here, while Unity serializes a custom struct only
                    // when it is marked Serializable.
                    if (engine ? IsEngineData(f.FieldType) : (f.IsPublic || f.IsDefined(typeof(SerializeField))) && IsSerializable(f.FieldType))
                        yield return f;
                }
        }

        private static bool IsEngineData(Type t)
        {
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsArray;
        }

        private static bool IsSerializable(Type t)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (var f in Serialized(source.GetType())) f.SetValue(target, CopyValue(f.GetValue(source), map));
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _: return value;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map), i);
                    return array;
                case IList l when value.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var x in l) list.Add(CopyValue(x, map));
                    return list;
            }
            var type = value.GetType();
            // A UnityEvent field gets a new empty event, dropping the persistent listeners that
            // Unity would copy, remapped into the clone.
            if (value is Events.UnityEventBase) return Activator.CreateInstance(type, true);
            if (type.IsPrimitive || type.IsEnum || type.Assembly == typeof(Object).Assembly) return value;
            return CopyPlain(value, map);
        }

        private static object CopyPlain(object value, Dictionary<Object, Object> map = null)
        {
            var copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
            if (map != null) CopyFields(value, copy, map);
            return copy;
        }

        /// <summary>Gives null serialized fields what a real prefab would hold.</summary>
        private static void Fill(object target, int depth, HashSet<Type> above)
        {
            var component = target as Component;
            above = new HashSet<Type>(above) { target.GetType() };
            foreach (var f in Serialized(target.GetType()))
            {
                var t = f.FieldType;
                var value = f.GetValue(target);
                if (value is Object o ? o != null : value != null) continue;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if (component != null && depth < kFillDepth && (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !above.Contains(t)))
                {
                    bool rect = component.transform is RectTransform || t == typeof(RectTransform);
                    var child = rect ? new GameObject(f.Name.TrimStart('_'), typeof(RectTransform)) : new GameObject(f.Name.TrimStart('_'));
                    child.transform.SetParent(component.transform, false);
                    if (t == typeof(GameObject)) { f.SetValue(target, child); continue; }
                    var added = t == typeof(Transform) || t == typeof(RectTransform) ? child.transform : child.AddComponent(t);
                    f.SetValue(target, added);
                    if (added is MonoBehaviour mb) Fill(mb, depth + 1, above);
                }
                else if (!typeof(Object).IsAssignableFrom(t) && t.IsClass && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    var obj = Activator.CreateInstance(t);
                    f.SetValue(target, obj);
                    if (depth < kFillDepth) Fill(obj, depth + 1, above);
                }
            }
        }
    }
}
