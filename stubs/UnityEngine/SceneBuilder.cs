// Stand-in for Unity's engine: builds a scene from the start's table (engine scenes are not written)
// and fills the serialized fields of a scene's or a prefab's scripts as the scene would have.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>One object of a scene: its path ("a/b"), the scripts it carries and the lengths of arrays a job needs.</summary>
    public sealed class SceneObject
    {
        public readonly string Path;
        public readonly Type[] Scripts;
        public readonly Dictionary<string, int> ArrayLengths = new Dictionary<string, int>();

        public SceneObject(string path, params Type[] scripts)
        {
            Path = path;
            Scripts = scripts;
        }

        public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        public bool StartsInactive;

        /// <summary>Sets a script's field to the value the scene holds.</summary>
        public SceneObject Set(string field, object value)
        {
            Values[field] = value;
            return this;
        }

        /// <summary>Points a GameObject field at a prefab, as the scene's reference does (Resources.Load(path)).</summary>
        public SceneObject Prefab(string field, string path)
        {
            Prefabs[field] = path;
            return this;
        }

        public readonly Dictionary<string, string> Prefabs = new Dictionary<string, string>();

        /// <summary>Sets a member (field or property) of the n-th component that has it to the n-th value:
        /// two components of one type on an object, each with its own setting.</summary>
        public SceneObject SetEach(string member, params object[] values)
        {
            Each[member] = values;
            return this;
        }

        public readonly Dictionary<string, object[]> Each = new Dictionary<string, object[]>();

        /// <summary>Points a field at another object of the scene (a button's eventReceiver), as the scene's
        /// reference does: a GameObject field takes the object at that path, a Component field its component.</summary>
        public SceneObject Bind(string field, string path)
        {
            Binds[field] = path;
            return this;
        }

        public readonly Dictionary<string, string> Binds = new Dictionary<string, string>();

        /// <summary>The object's scripts belong to the field of its name alone (a page's own button): they
        /// are not reused for other fields of their type.</summary>
        public SceneObject Own()
        {
            Owned = true;
            return this;
        }

        public bool Owned;

        /// <summary>The object starts switched off, as the scene saves it.</summary>
        public SceneObject Inactive()
        {
            StartsInactive = true;
            return this;
        }

        /// <summary>The object's local position, where the scene places it.</summary>
        public SceneObject At(float x, float y)
        {
            Position = new Vector3(x, y, 0f);
            return this;
        }

        public Vector3? Position;

        /// <summary>Gives the array or list field of that name this many filled elements.</summary>
        public SceneObject WithArray(string field, int length)
        {
            ArrayLengths[field] = length;
            return this;
        }
    }

    public static class SceneBuilder
    {
        static readonly Dictionary<string, SceneObject[]> scenes = new Dictionary<string, SceneObject[]>();

        static readonly Dictionary<string, string> fieldPrefabs = new Dictionary<string, string>();
        static readonly HashSet<Type> reuseOnly = new HashSet<Type>();

        public static void Register(string scene, params SceneObject[] objects)
        {
            scenes[scene] = objects;
        }

        /// <summary>A GameObject field of this name holds a prefab, as the scenes' references do: it is
        /// filled with the template that Resources.Load(path) gives.</summary>
        public static void FieldPrefab(string fieldName, string path)
        {
            fieldPrefabs[fieldName] = path;
        }

        static readonly Dictionary<Type, Type[]> companions = new Dictionary<Type, Type[]>();
        // Fields the table sets (null too) are left as the table has them.
        static readonly HashSet<(Component, string)> kept = new HashSet<(Component, string)>();

        /// <summary>An object the builder makes for a script of this type also carries these components
        /// (a button's collider, as the scenes give it).</summary>
        public static void Companion(Type script, params Type[] with)
        {
            companions[script] = with;
        }

        /// <summary>Fields of these script types are filled only with a script that stands in the scene.</summary>
        public static void ReuseOnly(params Type[] types)
        {
            reuseOnly.UnionWith(types);
        }

        static readonly HashSet<Type> ownedOnly = new HashSet<Type>();

        /// <summary>Scripts of these types belong to the object that lists them (a page's buttons): another
        /// script's field of the type gets its own child, never one of them.</summary>
        public static void OwnedOnly(params Type[] types)
        {
            ownedOnly.UnionWith(types);
        }

        internal static void Build(string scene)
        {
            SceneObject[] objects;
            if (!scenes.TryGetValue(scene, out objects))
            {
                Debug.LogError("Level '" + scene + "' couldn't be loaded: it is not in the scene table");
                return;
            }
            using (GameObject.SuspendAwake())
            {
                List<GameObject> made = new List<GameObject>();
                foreach (SceneObject spec in objects)
                {
                    GameObject go = MakePath(null, spec.Path, false);
                    foreach (Type t in spec.Scripts)
                    {
                        // A type listed twice puts two of that component on the object.
                        if (go.GetComponents(t).Length < Array.FindAll(spec.Scripts, x => x == t).Length)
                        {
                            go.AddComponent(t).listed = !spec.Owned;
                        }
                    }
                    foreach (KeyValuePair<string, object[]> e in spec.Each)
                    {
                        int n = 0;
                        foreach (Component c in go.ComponentList)
                        {
                            PropertyInfo p = c.GetType().GetProperty(e.Key);
                            FieldInfo f = c.GetType().GetField(e.Key);
                            if ((p != null || f != null) && n < e.Value.Length)
                            {
                                if (p != null)
                                {
                                    p.SetValue(c, e.Value[n++]);
                                }
                                else
                                {
                                    f.SetValue(c, e.Value[n++]);
                                }
                            }
                        }
                    }
                    Dictionary<string, object> values = new Dictionary<string, object>(spec.Values);
                    foreach (KeyValuePair<string, string> p in spec.Prefabs)
                    {
                        values[p.Key] = Resources.Load(p.Value, typeof(GameObject));
                    }
                    foreach (KeyValuePair<string, object> v in values)
                    {
                        foreach (Component c in go.ComponentList)
                        {
                            FieldInfo f = c.GetType().GetField(v.Key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                            if (f != null)
                            {
                                object value = v.Value;
                                if (value is GameObject && typeof(Component).IsAssignableFrom(f.FieldType))
                                {
                                    value = ((GameObject)value).GetComponent(f.FieldType);
                                }
                                f.SetValue(c, value);
                                kept.Add((c, v.Key));
                            }
                        }
                    }
                    if (spec.Position.HasValue)
                    {
                        go.transform.localPosition = spec.Position.Value;
                    }
                    if (spec.StartsInactive)
                    {
                        go.activeSelfValue = false;
                    }
                    made.Add(go);
                }
                for (int i = 0; i < made.Count; i++)
                {
                    GameObject go = made[i];
                    foreach (KeyValuePair<string, string> b in objects[i].Binds)
                    {
                        GameObject target = MakePath(null, b.Value, false);
                        foreach (Component c in go.ComponentList)
                        {
                            FieldInfo f = c.GetType().GetField(b.Key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                            if (f != null)
                            {
                                f.SetValue(c, f.FieldType == typeof(GameObject) ? (object)target : target.GetComponent(f.FieldType));
                                kept.Add((c, b.Key));
                            }
                        }
                    }
                }
                // An object listed twice (a second entry that only binds) keeps each entry's array lengths.
                for (int i = 0; i < made.Count; i++)
                {
                    Fill(made[i], objects[i].ArrayLengths);
                }
                kept.Clear();
            }
        }

        /// <summary>Finds or makes the object at path under root (or among the scene's roots).</summary>
        internal static GameObject MakePath(GameObject root, string path, bool asset)
        {
            GameObject current = root;
            if (path == "." || path == "")
            {
                return root;
            }
            foreach (string part in path.Split('/'))
            {
                GameObject next = null;
                if (current == null)
                {
                    next = GameObject.LiveObjects().Find(g => g.transform.parent == null && g.name == part && !g.destroyed);
                }
                else
                {
                    Transform t = current.transform.Find(part);
                    next = t == null ? null : t.gameObject;
                }
                if (next == null)
                {
                    next = new GameObject(part, asset);
                    if (current != null)
                    {
                        next.transform.SetParentRaw(current.transform);
                    }
                }
                current = next;
            }
            return current;
        }

        /// <summary>Fills every null serialized field of a Component or GameObject type of the game's scripts
        /// on this object and its children: an existing script of the scene is reused, otherwise a child
        /// named after the field is made with that component, and its fields are filled the same way.</summary>
        public static void Fill(GameObject go)
        {
            Fill(go, new Dictionary<string, int>());
        }

        internal static void Fill(GameObject go, Dictionary<string, int> arrayLengths)
        {
            foreach (GameObject g in go.Subtree())
            {
                foreach (Component c in new System.Collections.Generic.List<Component>(g.ComponentList))
                {
                    FillComponent(c, arrayLengths, new HashSet<Type>(), go);
                }
            }
        }

        static bool IsGameType(Type t)
        {
            string asm = t.Assembly.GetName().Name;
            return asm != "UnityEngine" && asm != "NGUI";
        }

        static void FillComponent(Component c, Dictionary<string, int> arrayLengths, HashSet<Type> chain, GameObject root)
        {
            Type type = c.GetType();
            if (!IsGameType(type) || chain.Contains(type))
            {
                return;
            }
            chain.Add(type);
            for (Type t = type; t != null && IsGameType(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Object.IsSerialized(f) || f.Name.Contains("k__BackingField") || kept.Contains((c, f.Name)))
                    {
                        continue;
                    }
                    Type ft = f.FieldType;
                    int length;
                    if ((ft.IsArray || IsList(ft)) && arrayLengths.TryGetValue(f.Name, out length))
                    {
                        Type element = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
                        IList items = ft.IsArray ? (IList)Array.CreateInstance(element, length) : (IList)Activator.CreateInstance(ft);
                        for (int i = 0; i < length; i++)
                        {
                            object item = Make(c.gameObject, f.Name + i, element, arrayLengths, chain, root, false);
                            if (ft.IsArray)
                            {
                                items[i] = item;
                            }
                            else
                            {
                                items.Add(item);
                            }
                        }
                        f.SetValue(c, items);
                        continue;
                    }
                    if (!typeof(Component).IsAssignableFrom(ft) && ft != typeof(GameObject))
                    {
                        continue;
                    }
                    Object current = f.GetValue(c) as Object;
                    if (current != null)
                    {
                        continue;
                    }
                    string prefab;
                    if (ft == typeof(GameObject) && fieldPrefabs.TryGetValue(f.Name, out prefab))
                    {
                        f.SetValue(c, Resources.Load(prefab, typeof(GameObject)));
                        continue;
                    }
                    f.SetValue(c, Make(c.gameObject, f.Name, ft, arrayLengths, chain, root, true));
                }
            }
            chain.Remove(type);
        }

        static GameObject FindBelow(GameObject owner, string name)
        {
            foreach (GameObject g in owner.Subtree())
            {
                if (g != owner && g.name == name)
                {
                    return g;
                }
            }
            return null;
        }

        static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        static object Make(GameObject owner, string name, Type type, Dictionary<string, int> arrayLengths, HashSet<Type> chain, GameObject root, bool reuse)
        {
            if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            // An object of that name that the table or the prefab file lists below the owner is used first.
            GameObject listed = FindBelow(owner, name);
            if (listed != null)
            {
                if (type == typeof(GameObject))
                {
                    return listed;
                }
                Component component = listed.GetComponent(type);
                if (component == null && !type.IsAbstract)
                {
                    component = listed.AddComponent(type);
                    FillComponent(component, arrayLengths, chain, root);
                }
                return component;
            }
            if (reuse && typeof(MonoBehaviour).IsAssignableFrom(type) && IsGameType(type) && !ownedOnly.Contains(type))
            {
                // A game script that already stands in the scene (or in this prefab) is reused.
                // Only the scripts the table or the prefab file lists stand in the scene; the parts the
                // builder makes for a field belong to their owner alone.
                Component existing = Array.Find(root.GetComponentsInChildren(type, true), x => x.listed);
                if (existing == null)
                {
                    foreach (GameObject g in GameObject.LiveObjects())
                    {
                        existing = Array.Find(g.GetComponents(type), x => x.listed);
                        if (existing != null)
                        {
                            break;
                        }
                    }
                }
                if (existing != null || reuseOnly.Contains(type))
                {
                    return existing;
                }
            }
            GameObject child = new GameObject(name, owner.isAsset);
            child.transform.SetParentRaw(owner.transform);
            child.layer = owner.layer;
            if (type == typeof(GameObject))
            {
                return child;
            }
            if (type.IsAbstract)
            {
                return null;
            }
            Component made = child.GetComponent(type) ?? child.AddComponent(type);
            Type[] with;
            if (companions.TryGetValue(type, out with))
            {
                foreach (Type w in with)
                {
                    if (child.GetComponent(w) == null)
                    {
                        child.AddComponent(w);
                    }
                }
            }
            FillComponent(made, arrayLengths, chain, root);
            return made;
        }
    }
}
