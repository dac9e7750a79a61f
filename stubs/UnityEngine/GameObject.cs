// Stand-in for Unity's engine: GameObject, its components, active state and name-based messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        // Every live object of the running scene, in creation order; prefab templates are not in it.
        static readonly List<GameObject> world = new List<GameObject>();
        // While a tree is being built (Instantiate, a scene, a prefab) Awake and OnEnable wait.
        static int suspendDepth;
        static readonly List<Component> pendingAwake = new List<Component>();

        readonly List<Component> components = new List<Component>();
        Transform transformValue;
        internal bool activeSelfValue = true;
        internal bool keepOnLoad;
        internal bool isAsset;

        public int layer;
        /// <summary>
        /// Any string is accepted here; Unity throws when a tag that is not defined in its tag
        /// manager is set.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            transformValue = new Transform();
            transformValue.gameObjectValue = this;
            components.Add(transformValue);
            if (!asset)
            {
                world.Add(this);
            }
        }

        internal IList<Component> ComponentList
        {
            get { return components; }
        }

        internal static List<GameObject> LiveObjects()
        {
            return new List<GameObject>(world);
        }

        internal static void ForgetAll()
        {
            world.Clear();
            pendingAwake.Clear();
            suspendDepth = 0;
        }

        public Transform transform
        {
            get { return transformValue; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public AudioSource audio
        {
            get { return GetComponent<AudioSource>(); }
        }

        // ---- active state ----

        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !activeSelfValue)
                {
                    return false;
                }
                Transform p = transformValue.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value)
            {
                return;
            }
            List<GameObject> tree = Subtree();
            List<bool> before = tree.ConvertAll(g => g.activeInHierarchy);
            activeSelfValue = value;
            ApplyActivation(tree, before);
        }

        public void SetActiveRecursively(bool state)
        {
            List<GameObject> tree = Subtree();
            List<bool> before = tree.ConvertAll(g => g.activeInHierarchy);
            foreach (GameObject g in tree)
            {
                g.activeSelfValue = state;
            }
            ApplyActivation(tree, before);
        }

        internal static void ApplyActivation(List<GameObject> tree, List<bool> before)
        {
            for (int i = 0; i < tree.Count; i++)
            {
                GameObject g = tree[i];
                bool now = g.activeInHierarchy;
                if (now == before[i] || g.isAsset)
                {
                    continue;
                }
                foreach (Component c in g.components.ToArray())
                {
                    if (now)
                    {
                        c.BecameActive();
                    }
                    else
                    {
                        c.BecameInactive();
                    }
                }
            }
        }

        internal List<GameObject> Subtree()
        {
            List<GameObject> list = new List<GameObject>();
            CollectSubtree(list);
            return list;
        }

        void CollectSubtree(List<GameObject> list)
        {
            list.Add(this);
            foreach (Transform child in transformValue.Children())
            {
                child.gameObject.CollectSubtree(list);
            }
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = AddComponentRaw(type);
            if (suspendDepth > 0 || isAsset)
            {
                pendingAwake.Add(c);
            }
            else if (activeInHierarchy)
            {
                c.BecameActive();
            }
            return c;
        }

        public Component AddComponent(string className)
        {
            return AddComponent(TypeByName(className));
        }

        internal Component AddComponentRaw(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObjectValue = this;
            components.Add(c);
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in new Type[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                {
                    if (needed != null && GetComponent(needed) == null)
                    {
                        AddComponentRaw(needed);
                    }
                }
            }
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            if (activeInHierarchy)
            {
                c.BecameInactive();
            }
            c.Destroyed();
            components.Remove(c);
        }

        internal static Type TypeByName(string name)
        {
            List<Assembly> assemblies = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            foreach (string known in new[] { "Game", "NGUI" })
            {
                try
                {
                    assemblies.Add(Assembly.Load(known));
                }
                catch (System.IO.IOException)
                {
                }
            }
            foreach (Assembly a in assemblies)
            {
                Type t = a.GetType(name, false);
                if (t == null)
                {
                    t = a.GetType("UnityEngine." + name, false);
                }
                if (t != null && typeof(Component).IsAssignableFrom(t))
                {
                    return t;
                }
            }
            return null;
        }

        public Component GetComponent(Type type)
        {
            if (type == null)
            {
                return null;
            }
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
            {
                if (c.GetType().Name == type)
                {
                    return c;
                }
            }
            return null;
        }

        public Component[] GetComponents(Type type)
        {
            return components.FindAll(c => type.IsInstanceOfType(c)).ToArray();
        }

        public T[] GetComponents<T>() where T : Component
        {
            return components.FindAll(c => c is T).ConvertAll(c => (T)c).ToArray();
        }

        public Component GetComponentInChildren(Type type)
        {
            foreach (GameObject g in Subtree())
            {
                if (!g.activeInHierarchy)
                {
                    continue;
                }
                Component c = g.GetComponent(type);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return (T)GetComponentInChildren(typeof(T));
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            List<T> list = new List<T>();
            foreach (GameObject g in Subtree())
            {
                if (!includeInactive && !g.activeInHierarchy)
                {
                    continue;
                }
                list.AddRange(g.GetComponents<T>());
            }
            return list.ToArray();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            List<Component> list = new List<Component>();
            foreach (GameObject g in Subtree())
            {
                if (includeInactive || g.activeInHierarchy)
                {
                    list.AddRange(g.GetComponents(type));
                }
            }
            return list.ToArray();
        }

        // ---- messages ----

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (Component c in components.ToArray())
                {
                    if (c is MonoBehaviour && Messages.Invoke(c, methodName, value, true))
                    {
                        received = true;
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
            }
        }

        public void BroadcastMessage(string methodName)
        {
            BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, object parameter)
        {
            BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            BroadcastMessage(methodName, null, options);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            foreach (GameObject g in Subtree())
            {
                if (g.activeInHierarchy)
                {
                    // The options argument is ignored: each object gets DontRequireReceiver, so no
                    // error is logged when nothing receives the message, whereas Unity logs one
                    // under RequireReceiver.
                    g.SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        // ---- finding ----

        /// <summary>Finds an active object by name, or by a path such as "a/b".</summary>
        public static GameObject Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            string path = name.TrimStart('/');
            string[] parts = path.Split('/');
            foreach (GameObject g in world)
            {
                if (g.destroyed || !g.activeInHierarchy || g.name != parts[parts.Length - 1])
                {
                    continue;
                }
                // Each part of a path must match the parents, upwards.
                Transform t = g.transformValue;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0; i--)
                {
                    t = t.parent;
                    if (t == null || t.name != parts[i])
                    {
                        match = false;
                        break;
                    }
                }
                if (match && (!name.StartsWith("/") || t.parent == null))
                {
                    return g;
                }
            }
            return null;
        }

        // ---- building and destroying ----

        internal sealed class Suspension : IDisposable
        {
            public void Dispose()
            {
                suspendDepth--;
                if (suspendDepth > 0)
                {
                    return;
                }
                List<Component> pending = new List<Component>(pendingAwake);
                pendingAwake.Clear();
                foreach (Component c in pending)
                {
                    GameObject g = c.gameObjectValue;
                    if (g != null && !g.destroyed && !g.isAsset && g.activeInHierarchy && g.components.Contains(c))
                    {
                        c.BecameActive();
                    }
                }
            }
        }

        /// <summary>Wakes c with the others when the suspension under way ends.</summary>
        internal static void WakeLater(Component c)
        {
            pendingAwake.Add(c);
        }

        internal static IDisposable SuspendAwake()
        {
            suspendDepth++;
            return new Suspension();
        }

        internal void DestroyTree()
        {
            if (destroyed)
            {
                return;
            }
            List<GameObject> tree = Subtree();
            foreach (GameObject g in tree)
            {
                if (g.activeInHierarchy)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        c.BecameInactive();
                    }
                }
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components.ToArray())
                {
                    c.Destroyed();
                }
            }
            transformValue.SetParentRaw(null);
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                world.Remove(g);
            }
        }
    }
}
