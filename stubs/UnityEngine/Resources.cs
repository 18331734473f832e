// Stand-in for Unity's Resources: what the host registered, and blank placeholders for missing art and sound.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Loads assets and prefabs by path.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// A registered asset or prefab template, else null.
        /// </summary>
        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        /// <summary>
        /// A registered asset of the type, a registered prefab's template (for GameObject), or else for art,
        /// sound and video a blank placeholder of the type named after the path (the same one for the same path).
        /// </summary>
        public static Object Load(string path, Type type)
        {
            for (int i = Host.Assets.Count - 1; i >= 0; i--)
            {
                if (Host.Assets[i].Key == path && type.IsInstanceOfType(Host.Assets[i].Value)) return Host.Assets[i].Value;
            }
            string lastPart = path.Substring(path.LastIndexOf('/') + 1);
            if (type.IsAssignableFrom(typeof(GameObject)))
            {
                if (!Host.Prefabs.ContainsKey(path)) return null;
                GameObject template;
                if (!Host.Templates.TryGetValue(path, out template))
                {
                    template = new GameObject(lastPart, true);
                    template.m_PrefabPath = path;
                    Host.Templates[path] = template;
                }
                return template;
            }
            if (type.IsAbstract || typeof(Component).IsAssignableFrom(type)) return null;
            string key = type.FullName + ":" + path;
            Object placeholder;
            if (!Host.Placeholders.TryGetValue(key, out placeholder))
            {
                placeholder = (Object)Activator.CreateInstance(type, true);
                placeholder.name = lastPart;
                Host.Placeholders[key] = placeholder;
            }
            return placeholder;
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        /// <summary>
        /// The registered assets of the type at the path or under it, in the order registered.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var found = new List<T>();
            foreach (KeyValuePair<string, Object> asset in Host.Assets)
            {
                if ((asset.Key == path || asset.Key.StartsWith(path + "/")) && asset.Value is T) found.Add((T)asset.Value);
            }
            return found.ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }
    }
}
