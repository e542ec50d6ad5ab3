// Part of the engine stand-in: builds a prefab asset from its data file, NAME.prefab.json:
//   {"name": "Root", "active": true, "rect": true, "tag": "MainCamera", "layer": 5,
//    "components": [{"type": "Belsavel.UI.SomeView", "_title": "Hello", "_count": 3, "_kind": "EnumName",
//                    "_offset": [1, 2, 0], "_panel": "Panel/Inner"},
//                   {"type": "Animator", "runtimeAnimatorController": "SomeController"}],
//    "children": [{"name": "Panel", ...}]}
// A component is named by full or short type name. A member (field or property) is set from a
// string, number, bool, enum name, [x, y(, z(, w))] vector or colour, array, or an object for a
// serializable class; a string for a Component or GameObject member is a path to an object of this
// prefab, and for another asset type (controller, sprite, material...) the Resources name to load.
// What is not listed is filled in on instantiation (Cloner).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class PrefabFile
    {
        private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

        public static GameObject Load(string name, string json)
        {
            var links = new List<Action>();
            GameObject root;
            Engine.BuildingAssets++;
            try
            {
                using (var doc = JsonDocument.Parse(json))
                    root = Build(doc.RootElement, name, null, links);
                foreach (var link in links) link();
            }
            finally { Engine.BuildingAssets--; }
            return root;
        }

        private static GameObject Build(JsonElement e, string defaultName, GameObject root, List<Action> links)
        {
            var go = e.TryGetProperty("rect", out var rect) && rect.GetBoolean()
                ? new GameObject(Str(e, "name") ?? defaultName, typeof(RectTransform))
                : new GameObject(Str(e, "name") ?? defaultName);
            root = root ?? go;
            if (e.TryGetProperty("tag", out var tag)) go.tag = tag.GetString();
            if (e.TryGetProperty("layer", out var layer)) go.layer = layer.ValueKind == JsonValueKind.String ? LayerMask.NameToLayer(layer.GetString()) : layer.GetInt32();
            if (e.TryGetProperty("components", out var comps))
                foreach (var c in comps.EnumerateArray())
                {
                    var type = FindType(c.GetProperty("type").GetString());
                    if (type == null) { Debug.LogError("Prefab " + defaultName + ": unknown component " + c.GetProperty("type")); continue; }
                    var comp = go.AddComponent(type);
                    foreach (var p in c.EnumerateObject())
                        if (p.Name != "type") SetMember(comp, p.Name, p.Value, root, links);
                }
            if (e.TryGetProperty("children", out var children))
                foreach (var c in children.EnumerateArray())
                    Build(c, "GameObject", root, links).transform.SetParent(go.transform, false);
            if (e.TryGetProperty("active", out var active)) go.SetActive(active.GetBoolean());
            return go;
        }

        private static string Str(JsonElement e, string key) { return e.TryGetProperty(key, out var v) ? v.GetString() : null; }

        public static Type FindType(string name)
        {
            if (_types.TryGetValue(name, out var t)) return t;
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException ex) { types = ex.Types.Where(x => x != null).ToArray(); }
                t = types.FirstOrDefault(x => x.FullName == name) ?? types.FirstOrDefault(x => x.Name == name && typeof(Object).IsAssignableFrom(x)) ?? t;
                if (t != null && t.FullName == name) break;
            }
            return _types[name] = t;
        }

        /// <summary>Sets a field or property by name from its JSON value.</summary>
        public static void SetMember(object target, string name, JsonElement value, GameObject root, List<Action> links)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                var f = type.GetField(name, flags);
                if (f != null) { Assign(f.FieldType, value, root, links, v => f.SetValue(target, v)); return; }
                var p = type.GetProperty(name, flags);
                if (p != null && p.CanWrite) { Assign(p.PropertyType, value, root, links, v => p.SetValue(target, v)); return; }
            }
            Debug.LogError("Prefab: " + target.GetType().Name + " has no member " + name);
        }

        private static void Assign(Type type, JsonElement value, GameObject root, List<Action> links, Action<object> set)
        {
            if (value.ValueKind == JsonValueKind.String && (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject)))
            {
                var path = value.GetString();
                links.Add(() =>
                {
                    var t = path == "" ? root.transform : root.transform.Find(path);
                    if (t == null) Debug.LogError("Prefab " + root.name + ": no object at " + path);
                    else set(type == typeof(GameObject) ? (object)t.gameObject : t.GetComponent(type));
                });
                return;
            }
            set(Convert(type, value, root, links));
        }

        private static object Convert(Type type, JsonElement v, GameObject root, List<Action> links)
        {
            if (v.ValueKind == JsonValueKind.Null) return null;
            if (type == typeof(string)) return v.GetString();
            if (type == typeof(bool)) return v.GetBoolean();
            if (type.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString()) : Enum.ToObject(type, v.GetInt32());
            if (type.IsPrimitive || type == typeof(decimal)) return System.Convert.ChangeType(v.GetDouble(), type);
            if (typeof(Object).IsAssignableFrom(type)) return Resources.Load(v.GetString(), type);
            if (v.ValueKind == JsonValueKind.Array && (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Color) || type == typeof(Quaternion)))
            {
                var n = v.EnumerateArray().Select(x => (float)x.GetDouble()).Concat(new[] { 0f, 0f, 0f, 1f }).ToArray();
                if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
                if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n[2]);
                if (type == typeof(Color)) return new Color(n[0], n[1], n[2], v.GetArrayLength() > 3 ? n[3] : 1f);
                return Quaternion.Euler(n[0], n[1], n[2]);
            }
            if (v.ValueKind == JsonValueKind.Array)
            {
                var elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = v.EnumerateArray().ToList();
                var array = Array.CreateInstance(elementType, items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    int index = i;
                    Assign(elementType, items[i], root, links, x => array.SetValue(x, index));
                }
                if (type.IsArray) return array;
                var list = (IList)Activator.CreateInstance(type);
                links.Add(() => { foreach (var x in array) list.Add(x); });
                return list;
            }
            var obj = Activator.CreateInstance(type, true);
            foreach (var p in v.EnumerateObject()) SetMember(obj, p.Name, p.Value, root, links);
            return obj;
        }
    }
}
