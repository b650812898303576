// Stand-in for the Unity engine: the frame loop, coroutines, scene loading and 2D triggers, and the
// host's own calls (RegisterScene, SetField, Run, Reset). No rendering, audio output or input devices.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal const float Step = 0.02f;

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<GameObject> Destroying = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<(Scene scene, Action make)> Scenes = new List<(Scene, Action)>();

        private static HashSet<(BoxCollider2D, BoxCollider2D)> _overlaps = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        private static List<GameObject> _made;
        private static (Scene scene, Action make, AsyncOperation operation)? _loading;

        internal static int Frame { get; private set; }
        internal static double Seconds => Frame * (double)Step;
        internal static bool Building => _made != null;

        /// <summary>
        /// Registers a scene by build index and name with the code that makes its objects.
        /// </summary>
        public static void RegisterScene(int buildIndex, string name, Action make)
        {
            Scenes.Add((new Scene(buildIndex, name), make));
        }

        /// <summary>
        /// Sets a script's serialized field, as the engine does from a scene file.
        /// </summary>
        public static void SetField(Object target, string fieldName, object value)
        {
            target.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(target, value);
        }

        /// <summary>
        /// Runs one fixed step of 0.02 s a frame for the given seconds.
        /// </summary>
        public static void Run(float seconds)
        {
            for (int frames = (int)Math.Round(seconds / Step); frames > 0; frames--)
            {
                RunFrame();
            }
        }

        /// <summary>
        /// Destroys every object, kept ones too, and forgets the engine's static state.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject gameObject in Objects.ToArray())
            {
                DestroyNow(gameObject);
            }

            Destroying.Clear();
            Coroutines.Clear();
            Scenes.Clear();
            _overlaps.Clear();
            _loading = null;
            Frame = 0;
            SceneManager.Reset();
            PlayerPrefs.Reset();
        }

        internal static void Add(GameObject gameObject)
        {
            Objects.Add(gameObject);
            _made?.Add(gameObject);
        }

        internal static AsyncOperation Load(Func<Scene, bool> match)
        {
            (Scene scene, Action make) = Scenes.First(s => match(s.scene));
            AsyncOperation operation = new AsyncOperation();
            _loading = (scene, make, operation);
            return operation;
        }

        private static void RunFrame()
        {
            Frame++;

            foreach (GameObject gameObject in Objects.Where(o => o.activeSelf).ToArray())
            {
                foreach (MonoBehaviour script in gameObject.Scripts)
                {
                    script.Step();
                }
            }

            MoveBodies();
            SendTriggers();

            // Only a destroyed owner ends its coroutines here; in Unity, deactivating the owner's
            // GameObject also stops them.
            Coroutines.RemoveAll(c => c.Owner == null);
            foreach (Coroutine coroutine in Coroutines.ToArray())
            {
                if (Coroutines.Contains(coroutine) && coroutine.Ready)
                {
                    coroutine.Advance();
                }
            }

            DestroyQueued();
            if (_loading is (Scene scene, Action make, AsyncOperation operation))
            {
                _loading = null;
                LoadNow(scene, make);
                operation.isDone = true;
            }
            DestroyQueued();
        }

        private static IEnumerable<T> Active<T>() where T : Component
        {
            return Objects.Where(o => o.activeSelf).Select(o => o.GetComponent<T>()).Where(c => c != null);
        }

        private static void MoveBodies()
        {
            foreach (Rigidbody2D body in Active<Rigidbody2D>())
            {
                Vector3 position = body.transform.position;
                // Bodies move with no gravity and no collision response here; a default Unity
                // Rigidbody2D falls under gravity and is blocked by other colliders.
                body.transform.position = new Vector3(
                    position.x + body.linearVelocity.x * Step, position.y + body.linearVelocity.y * Step, position.z);
            }
        }

        /// <summary>
        /// Sends OnTriggerEnter2D and OnTriggerExit2D to both objects when two active boxes begin or
        /// stop overlapping, each given the other's collider.
        /// </summary>
        private static void SendTriggers()
        {
            BoxCollider2D[] boxes = Active<BoxCollider2D>().ToArray();
            HashSet<(BoxCollider2D, BoxCollider2D)> overlaps = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Length; i++)
            {
                for (int j = i + 1; j < boxes.Length; j++)
                {
                    // Any two overlapping active boxes count as a trigger pair here, whereas Unity
                    // needs one of the colliders marked isTrigger and a Rigidbody2D on at least
                    // one of them.
                    if (boxes[i].Overlaps(boxes[j]))
                    {
                        overlaps.Add((boxes[i], boxes[j]));
                    }
                }
            }

            HashSet<(BoxCollider2D, BoxCollider2D)> before = _overlaps;
            _overlaps = overlaps;
            foreach ((BoxCollider2D a, BoxCollider2D b) in overlaps.Except(before))
            {
                a.gameObject.SendMessage("OnTriggerEnter2D", b);
                b.gameObject.SendMessage("OnTriggerEnter2D", a);
            }

            foreach ((BoxCollider2D a, BoxCollider2D b) in before.Except(overlaps).Where(p => p.Item1 != null && p.Item2 != null))
            {
                a.gameObject.SendMessage("OnTriggerExit2D", b);
                b.gameObject.SendMessage("OnTriggerExit2D", a);
            }
        }

        /// <summary>
        /// Destroys every object that is not kept, makes the scene's objects, wakes them once all are
        /// made, then raises sceneLoaded.
        /// </summary>
        private static void LoadNow(Scene scene, Action make)
        {
            foreach (GameObject gameObject in Objects.Where(o => !o._kept).ToArray())
            {
                DestroyNow(gameObject);
            }

            _made = new List<GameObject>();
            make();
            List<GameObject> made = _made;
            _made = null;

            foreach (GameObject gameObject in made.Where(o => o.activeSelf))
            {
                gameObject.Wake();
            }

            SceneManager.Loaded(scene);
        }

        private static void DestroyQueued()
        {
            foreach (GameObject gameObject in Destroying.ToArray())
            {
                DestroyNow(gameObject);
            }

            Destroying.Clear();
        }

        private static void DestroyNow(GameObject gameObject)
        {
            if (gameObject._destroyed)
                return;

            foreach (MonoBehaviour script in gameObject.Scripts)
            {
                script.Remove();
            }

            gameObject._destroyed = true;
            foreach (Component component in gameObject.Components)
            {
                component._destroyed = true;
            }

            Objects.Remove(gameObject);
        }
    }

    public static class Time
    {
        /// <summary>
        /// deltaTime is always the fixed step here, while Unity's varies from frame to frame
        /// outside FixedUpdate.
        /// </summary>
        public static float deltaTime => Engine.Step;
        public static float unscaledDeltaTime => Engine.Step;
        public static float time => (float)Engine.Seconds;
    }

    public class Coroutine
    {
        private readonly Stack<IEnumerator> _routines = new Stack<IEnumerator>();
        private object _waitingFor;
        private int _yieldFrame;
        private double _resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            _routines.Push(routine);
        }

        internal MonoBehaviour Owner { get; }

        internal bool Ready => _waitingFor switch
        {
            WaitForSeconds => Engine.Seconds >= _resumeAt - 1e-4,
            AsyncOperation operation => operation.isDone,
            _ => Engine.Frame > _yieldFrame,
        };

        /// <summary>
        /// Runs to the next yield; a nested IEnumerator runs at once and is waited for until it ends.
        /// </summary>
        internal void Advance()
        {
            while (_routines.Count > 0)
            {
                IEnumerator routine = _routines.Peek();
                if (!routine.MoveNext())
                {
                    _routines.Pop();
                    continue;
                }

                if (routine.Current is IEnumerator nested)
                {
                    _routines.Push(nested);
                    continue;
                }

                _waitingFor = routine.Current;
                _yieldFrame = Engine.Frame;
                if (_waitingFor is WaitForSeconds wait)
                {
                    _resumeAt = Engine.Seconds + wait.Seconds;
                }
                return;
            }

            Engine.Coroutines.Remove(this);
        }
    }

    public class WaitForSeconds
    {
        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }

        internal float Seconds { get; }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }
}
