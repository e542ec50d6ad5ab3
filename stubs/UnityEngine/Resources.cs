// Stand-in for the Unity engine's Resources: loads the data files of the Resources folder that is
// copied next to the binaries. A prefab is NAME.prefab.json (see PrefabFile), an animator controller
// NAME.controller.json; NAME.png/.jpg give a blank texture or sprite of the image's size, NAME.mat a
// material, NAME.ogg/.wav/.mp3 an audio clip, NAME.json/.txt/.bytes a text asset.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();

        internal static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            var asset = LoadAsset(path, systemTypeInstance);
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance))
                return go.GetComponent(systemTypeInstance);
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            // Loads at once and hands back a finished request, whereas Unity loads in the
            // background and completes the request later.
            return new ResourceRequest { asset = Load(path, type), isDone = true };
        }

        private static Object LoadAsset(string path, Type type)
        {
            var key = path + "|" + (type == typeof(Sprite) ? "sprite" : "");
            if (_cache.TryGetValue(key, out var cached)) return cached;
            var name = Path.GetFileName(path);
            var file = Path.Combine(Root, path);
            Object asset = null;
            if (File.Exists(file + ".prefab.json") && (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
                asset = PrefabFile.Load(name, File.ReadAllText(file + ".prefab.json"));
            else if (File.Exists(file + ".controller.json"))
                asset = RuntimeAnimatorController.FromJson(name, File.ReadAllText(file + ".controller.json"));
            else if (FindFile(file, out var image, ".png", ".jpg"))
            {
                var texture = ReadImage(image, name);
                asset = type == typeof(Sprite) ? (Object)Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)) : texture;
            }
            else if (File.Exists(file + ".mat")) asset = new Material(name);
            else if (FindFile(file, out _, ".ogg", ".wav", ".mp3")) asset = new AudioClip { name = name };
            else if (FindFile(file, out var text, ".json", ".txt", ".bytes")) asset = new TextAsset(File.ReadAllBytes(text)) { name = name };
            if (asset != null) _cache[key] = asset;
            return asset;
        }

        private static bool FindFile(string file, out string found, params string[] extensions)
        {
            foreach (var e in extensions)
                if (File.Exists(file + e)) { found = file + e; return true; }
            found = null;
            return false;
        }

        /// <summary>A blank texture of the image's size (read from a PNG header; 1x1 otherwise).</summary>
        private static Texture2D ReadImage(string file, string name)
        {
            var head = new byte[24];
            int w = 1, h = 1;
            using (var s = File.OpenRead(file))
                if (s.Read(head, 0, 24) == 24 && head[1] == 'P' && head[2] == 'N' && head[3] == 'G')
                {
                    w = head[16] << 24 | head[17] << 16 | head[18] << 8 | head[19];
                    h = head[20] << 24 | head[21] << 16 | head[22] << 8 | head[23];
                }
            return new Texture2D(w, h) { name = name };
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }
}
