// Stand-in for UnityEngine.Resources (Unity engine): registered objects, then JSON/PNG/text files under StandIn.Player.ResourcesPath.
using System;
using System.Collections.Generic;
using System.IO;
using StandIn;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> Registered = new Dictionary<string, Object>();
        private static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

        internal static void Reset()
        {
            Registered.Clear();
            cache.Clear();
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            if (Registered.TryGetValue(path, out Object registered) && registered)
            {
                if (type.IsInstanceOfType(registered))
                {
                    return registered;
                }
                if (registered is GameObject go && typeof(Component).IsAssignableFrom(type))
                {
                    return go.GetComponent(type);
                }
            }
            if (cache.TryGetValue((path, type), out Object hit) && hit)
            {
                return hit;
            }
            string file = Path.Combine(Player.ResourcesPath, path);
            string name = Path.GetFileName(path);
            Object result = null;
            if (type.IsSubclassOf(typeof(ScriptableObject)) && !type.IsAbstract && File.Exists(file + ".json"))
            {
                ScriptableObject so = (ScriptableObject)JsonAssetReader.Create(type);
                so.name = name;
                cache[(path, type)] = so;
                try
                {
                    JsonAssetReader.FromJsonOverwrite(File.ReadAllText(file + ".json"), so);
                }
                catch (Exception e)
                {
                    cache.Remove((path, type));
                    Debug.LogError("Resources.Load " + path + ": " + e.Message);
                    return null;
                }
                so.Loaded();
                return so;
            }
            if (type.IsAssignableFrom(typeof(Texture2D)) && File.Exists(file + ".png"))
            {
                Texture2D tex = new Texture2D(2, 2);
                result = tex.LoadImage(File.ReadAllBytes(file + ".png")) ? tex : null;
            }
            else if (type == typeof(Sprite) && Load<Texture2D>(path) is Texture2D t)
            {
                result = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f), 100f);
            }
            else if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                string text = File.Exists(file + ".json") ? file + ".json" : File.Exists(file + ".txt") ? file + ".txt" : null;
                result = text == null ? null : new TextAsset(File.ReadAllBytes(text));
            }
            if (result != null)
            {
                result.name = name;
                cache[(path, type)] = result;
            }
            return result;
        }
    }
}
