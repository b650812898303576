// Stand-in for the Unity engine: objects, components and the script lifecycle, written from what
// src/ calls. No rendering, audio output or input devices.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;

        public string name { get; set; }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // The cast makes destroying a component throw here; Unity's Destroy also accepts a
            // component and removes just that component.
            Engine.Destroying.Add((GameObject)obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target)._kept = true;
        }

        /// <summary>
        /// A destroyed object compares equal to null.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aMissing = a is null || a._destroyed;
            bool bMissing = b is null || b._destroyed;
            return aMissing || bMissing ? aMissing && bMissing : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        private readonly List<Component> _components = new List<Component>();
        internal bool _kept;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Add(this);
        }

        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        internal MonoBehaviour[] Scripts => _components.OfType<MonoBehaviour>().ToArray();
        internal IEnumerable<Component> Components => _components;

        /// <summary>
        /// On an active object the script wakes at once; on an inactive one, at its first activation.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            _components.Add(component);

            if (component is MonoBehaviour script && activeSelf && !Engine.Building)
            {
                script.Wake();
            }

            return component;
        }

        public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;

            activeSelf = value;
            if (Engine.Building)
                return;

            if (value)
            {
                Wake();
                return;
            }

            foreach (MonoBehaviour script in Scripts)
            {
                script.Sleep();
            }
        }

        internal void Wake()
        {
            foreach (MonoBehaviour script in Scripts)
            {
                script.Wake();
            }
        }

        /// <summary>
        /// Calls the named method, private too, on each script of the object.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour script in Scripts)
            {
                // A message that no script handles is silently ignored here; Unity's default
                // SendMessage logs an error when there is no receiver.
                script.Call(methodName, value);
            }
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An unknown tag simply gives null here; Unity throws for a tag that is not defined in
            // the project.
            return Engine.Objects.FirstOrDefault(o => o.activeSelf && o.tag == tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }
    }

    public class Transform : Component
    {
        public Vector3 position { get; set; }
    }

    public class MonoBehaviour : Component
    {
        private static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();

        private bool _awoken;
        private bool _enabled;
        private bool _started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            Engine.Coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.Coroutines.Remove(routine);
        }

        internal void Wake()
        {
            if (!_awoken)
            {
                _awoken = true;
                Call("Awake");
            }

            if (!_enabled && gameObject.activeSelf)
            {
                _enabled = true;
                Call("OnEnable");
            }
        }

        internal void Sleep()
        {
            if (!_enabled)
                return;

            _enabled = false;
            Call("OnDisable");
        }

        /// <summary>
        /// OnDisable and OnDestroy reach only a script whose OnEnable and Awake ran.
        /// </summary>
        internal void Remove()
        {
            Sleep();
            if (_awoken)
            {
                Call("OnDestroy");
            }
        }

        /// <summary>
        /// Start comes before the script's first step.
        /// </summary>
        internal void Step()
        {
            if (!_enabled)
                return;

            if (!_started)
            {
                _started = true;
                Call("Start");
            }

            // Only FixedUpdate runs each step; Update and LateUpdate, which Unity calls every
            // frame, are never called by this stub.
            Call("FixedUpdate");
        }

        internal void Call(string methodName, object value = null)
        {
            Type type = GetType();
            if (!Methods.TryGetValue((type, methodName), out MethodInfo method))
            {
                method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                Methods[(type, methodName)] = method;
            }

            object[] arguments = method?.GetParameters().Length == 1 ? new[] { value } : null;
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextArea : Attribute
    {
        public TextArea(int minLines, int maxLines)
        {
        }
    }
}
