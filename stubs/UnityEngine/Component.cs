// Stand-in for Unity's engine: Component, Behaviour and MonoBehaviour with the life cycle (Awake,
// OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectValue;
        // Listed by the scene table or a prefab file (a script that stands in the scene).
        internal bool listed;

        public GameObject gameObject
        {
            get { return gameObjectValue; }
        }

        public Transform transform
        {
            get { return gameObjectValue == null ? null : gameObjectValue.transform; }
        }

        public override string name
        {
            get { return gameObjectValue == null ? base.name : gameObjectValue.name; }
            set
            {
                if (gameObjectValue == null)
                {
                    base.name = value;
                }
                else
                {
                    gameObjectValue.name = value;
                }
            }
        }

        public string tag
        {
            get { return gameObjectValue.tag; }
            set { gameObjectValue.tag = value; }
        }

        public AudioSource audio
        {
            get { return gameObjectValue.audio; }
        }

        public Component GetComponent(Type type)
        {
            return gameObjectValue.GetComponent(type);
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObjectValue.GetComponent<T>();
        }

        public Component GetComponent(string type)
        {
            return gameObjectValue.GetComponent(type);
        }

        public T[] GetComponents<T>() where T : Component
        {
            return gameObjectValue.GetComponents<T>();
        }

        public Component[] GetComponents(Type type)
        {
            return gameObjectValue.GetComponents(type);
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return gameObjectValue.GetComponentInChildren<T>();
        }

        public Component GetComponentInChildren(Type type)
        {
            return gameObjectValue.GetComponentInChildren(type);
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return gameObjectValue.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            return gameObjectValue.GetComponentsInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName)
        {
            gameObjectValue.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            gameObjectValue.SendMessage(methodName, value);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            gameObjectValue.SendMessage(methodName, value, options);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            gameObjectValue.SendMessage(methodName, null, options);
        }

        public void BroadcastMessage(string methodName)
        {
            gameObjectValue.BroadcastMessage(methodName);
        }

        public void BroadcastMessage(string methodName, object parameter)
        {
            gameObjectValue.BroadcastMessage(methodName, parameter);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            gameObjectValue.BroadcastMessage(methodName, parameter, options);
        }

        // Life-cycle hooks the engine calls; only MonoBehaviours receive the messages.
        internal virtual void BecameActive()
        {
        }

        internal virtual void BecameInactive()
        {
        }

        internal virtual void Destroyed()
        {
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value)
                {
                    return;
                }
                enabledValue = value;
                EnabledChanged();
            }
        }

        internal virtual void EnabledChanged()
        {
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        internal bool Running
        {
            get { return !destroyed && enabledValue && awoken && gameObjectValue != null && gameObjectValue.activeInHierarchy; }
        }

        internal override void BecameActive()
        {
            if (!awoken)
            {
                awoken = true;
                Messages.Invoke(this, "Awake", null, false);
            }
            if (enabledValue && !destroyed && gameObjectValue.activeInHierarchy)
            {
                Messages.Invoke(this, "OnEnable", null, false);
            }
        }

        internal override void BecameInactive()
        {
            if (awoken && enabledValue)
            {
                Messages.Invoke(this, "OnDisable", null, false);
            }
            StopAllCoroutines();
        }

        internal override void Destroyed()
        {
            if (awoken)
            {
                Messages.Invoke(this, "OnDestroy", null, false);
            }
            StopAllCoroutines();
            CancelInvoke();
            base.Destroyed();
        }

        internal override void EnabledChanged()
        {
            if (!awoken || gameObjectValue == null || !gameObjectValue.activeInHierarchy)
            {
                return;
            }
            Messages.Invoke(this, enabledValue ? "OnEnable" : "OnDisable", null, false);
        }

        // ---- coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return PlayerLoop.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.Find(GetType(), methodName);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return PlayerLoop.StartCoroutine(this, null, methodName);
            }
            object[] args = m.GetParameters().Length == 1 ? new object[] { value } : new object[0];
            IEnumerator routine = (IEnumerator)m.Invoke(this, args);
            return PlayerLoop.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            PlayerLoop.StopCoroutines(this, c => c.methodName == methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            PlayerLoop.StopCoroutines(this, c => c.routine == routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            PlayerLoop.StopCoroutines(this, c => c == routine);
        }

        public void StopAllCoroutines()
        {
            PlayerLoop.StopCoroutines(this, c => true);
        }

        // ---- Invoke ----

        public void Invoke(string methodName, float time)
        {
            PlayerLoop.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            PlayerLoop.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            PlayerLoop.CancelInvokes(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            PlayerLoop.CancelInvokes(this, methodName);
        }
    }

    /// <summary>Calls a script's method by name, as Unity's messages do (private methods too).</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

        static MethodInfo[] Methods(Type type, string name)
        {
            MethodInfo[] found;
            lock (cache)
            {
                if (cache.TryGetValue((type, name), out found))
                {
                    return found;
                }
            }
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
                    {
                        list.Add(m);
                    }
                }
            }
            found = list.ToArray();
            lock (cache)
            {
                cache[(type, name)] = found;
            }
            return found;
        }

        internal static MethodInfo Find(Type type, string name)
        {
            MethodInfo[] ms = Methods(type, name);
            return ms.Length == 0 ? null : ms[0];
        }

        /// <summary>Calls the method; with an argument, the one-parameter form is preferred.</summary>
        internal static bool Invoke(Component target, string name, object arg, bool hasArg)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            MethodInfo[] ms = Methods(target.GetType(), name);
            if (ms.Length == 0)
            {
                return false;
            }
            MethodInfo chosen = null;
            foreach (MethodInfo m in ms)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (hasArg && ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))
                {
                    chosen = m;
                    break;
                }
                if (ps.Length == 0 && chosen == null)
                {
                    chosen = m;
                }
            }
            if (chosen == null)
            {
                Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ": the argument does not fit");
                return false;
            }
            try
            {
                object result = chosen.Invoke(target, chosen.GetParameters().Length == 1 ? new object[] { arg } : new object[0]);
                // A message that names a coroutine runs it as one, as Unity does.
                if (result is IEnumerator && target is MonoBehaviour)
                {
                    PlayerLoop.StartCoroutine((MonoBehaviour)target, (IEnumerator)result, name);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return true;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>A running coroutine; yielding it waits until it ends.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal object waitFor;
        internal float resumeTime;
        internal int yieldFrame;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;

        public bool isDone
        {
            get { return done; }
        }

        /// <summary>
        /// Jumps from 0 to 1 once the level is built, with nothing in between, unlike Unity, which
        /// reports intermediate values while loading.
        /// </summary>
        public float progress
        {
            get { return done ? 1f : 0f; }
        }
    }
}
