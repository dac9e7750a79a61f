// Stand-in for Unity's engine: Resources.Load. A plain prefab file (<path>.prefab) gives a GameObject
// template, a text file (<path>.txt) a TextAsset, art a blank placeholder of the type asked for.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        string content = "";

        public TextAsset()
        {
        }

        internal TextAsset(string text)
        {
            content = text;
        }

        public string text
        {
            get { return content; }
        }

        public byte[] bytes
        {
            get { return System.Text.Encoding.UTF8.GetBytes(content); }
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static string root;

        /// <summary>The Resources folder: beside the game's assembly unless the start sets it.</summary>
        public static string Root
        {
            get { return root ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
            set { root = value; }
        }

        public static Object Load(string path)
        {
            return Load(path, null);
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null)
            {
                return null;
            }
            string key = path + "|" + systemTypeInstance;
            Object found;
            if (loaded.TryGetValue(key, out found) && found != null)
            {
                return found;
            }
            found = LoadFile(path, systemTypeInstance);
            if (found == null)
            {
                found = Placeholder(path, systemTypeInstance);
            }
            if (found != null)
            {
                loaded[key] = found;
            }
            return found;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { done = true };
        }

        static Object LoadFile(string path, Type type)
        {
            string prefab = Path.Combine(Root, path + ".prefab");
            if (File.Exists(prefab) && (type == null || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
            {
                GameObject template = ReadPrefab(path, File.ReadAllLines(prefab));
                if (type != null && typeof(Component).IsAssignableFrom(type))
                {
                    return template.GetComponent(type);
                }
                return template;
            }
            string text = Path.Combine(Root, path + ".txt");
            if (File.Exists(text) && (type == null || type == typeof(TextAsset)))
            {
                TextAsset asset = new TextAsset(File.ReadAllText(text));
                asset.name = Path.GetFileName(path);
                return asset;
            }
            return null;
        }

        /// <summary>One line an object, "child/path: Component Component"; the root is written ".".</summary>
        static GameObject ReadPrefab(string path, string[] lines)
        {
            GameObject rootObject = new GameObject(Path.GetFileName(path), true);
            List<(GameObject, string)> bindings = new List<(GameObject, string)>();
            foreach (string raw in lines)
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                int colon = line.IndexOf(':');
                string objectPath = (colon < 0 ? line : line.Substring(0, colon)).Trim();
                GameObject go = objectPath == "." ? rootObject : SceneBuilder.MakePath(rootObject, objectPath, true);
                if (colon < 0)
                {
                    continue;
                }
                foreach (string typeName in line.Substring(colon + 1).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // "field=path" binds a field of this object's scripts to the object at path ("." the
                    // root), "field=a,b" fills a list field with entries of those names, a text field
                    // takes the text; "field[N]" gives an array field N elements.
                    if (typeName.Contains("=") || typeName.EndsWith("]"))
                    {
                        bindings.Add((go, typeName));
                        continue;
                    }
                    Type t = GameObject.TypeByName(typeName);
                    if (t == null)
                    {
                        Debug.LogError("Prefab " + path + ": no component type " + typeName);
                        continue;
                    }
                    if (go.GetComponent(t) == null)
                    {
                        go.AddComponentRaw(t).listed = true;
                    }
                }
            }
            Dictionary<string, int> lengths = new Dictionary<string, int>();
            foreach ((GameObject go, string binding) in bindings)
            {
                if (binding.EndsWith("]"))
                {
                    int open = binding.IndexOf('[');
                    lengths[binding.Substring(0, open)] = int.Parse(binding.Substring(open + 1, binding.Length - open - 2));
                    continue;
                }
                string[] parts = binding.Split('=');
                foreach (Component c in go.ComponentList)
                {
                    System.Reflection.FieldInfo f = c.GetType().GetField(parts[0], System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                    if (f == null)
                    {
                        continue;
                    }
                    if (f.FieldType == typeof(string))
                    {
                        // "field=text": a text field (a callback's method name).
                        f.SetValue(c, parts[1]);
                        continue;
                    }
                    if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        // "field=a,b": a list of named entries (an atlas's sprites).
                        Type entry = f.FieldType.GetGenericArguments()[0];
                        System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(f.FieldType);
                        foreach (string name in parts[1].Split(','))
                        {
                            object e = Activator.CreateInstance(entry);
                            entry.GetField("name").SetValue(e, name);
                            list.Add(e);
                        }
                        f.SetValue(c, list);
                        continue;
                    }
                    GameObject target = parts[1] == "." ? rootObject : SceneBuilder.MakePath(rootObject, parts[1], true);
                    f.SetValue(c, f.FieldType == typeof(GameObject) ? (object)target : target.GetComponent(f.FieldType));
                }
            }
            SceneBuilder.Fill(rootObject, lengths);
            return rootObject;
        }

        /// <summary>Art is not shipped: a blank object of the type asked for (a component stands on a blank
        /// template object). Untyped loads take the type from the folder.</summary>
        static Object Placeholder(string path, Type type)
        {
            if (type == null)
            {
                if (path.StartsWith("Sounds/"))
                {
                    type = typeof(AudioClip);
                }
                else if (path.StartsWith("Images/") || path.StartsWith("Textures/"))
                {
                    type = typeof(Texture2D);
                }
                else
                {
                    return null;
                }
            }
            if (type == typeof(GameObject) || type == typeof(TextAsset))
            {
                return null;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject holder = new GameObject(Path.GetFileName(path), true);
                return holder.AddComponentRaw(type);
            }
            Object art = (Object)Activator.CreateInstance(type, true);
            art.name = Path.GetFileName(path);
            return art;
        }
    }
}
