// Stand-in for the Unity engine: the host's loop. It loads a scene, steps frames, sends messages, runs coroutines,
// destroys, copies objects and takes key presses, as Unity's documented rules say, kept plain.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float wait;
            public int frame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _keysPressed = new HashSet<KeyCode>();
        private static readonly List<Routine> _routines = new List<Routine>();
        private static readonly List<(Object obj, double due)> _destroys = new List<(Object, double)>();
        private static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();
        private static int _frame;

        // The tag and layer settings: layer names by index.
        public static readonly string[] layers = new string[32];

        // Scaled seconds since the scene was loaded.
        public static double time { get; private set; }

        public static IEnumerable<GameObject> Live => objects.Where(o => o.activeInHierarchy);

        public static void LoadScene(Action build)
        {
            foreach (GameObject obj in objects.Where(o => o.transform.parent == null).ToList())
            {
                DestroyNow(obj);
            }
            objects.Clear();
            _routines.Clear();
            _destroys.Clear();
            _keysPressed.Clear();
            Physics2D.contacts.Clear();
            Array.Clear(layers);
            Time.timeScale = 1f;
            time = 0;
            build();
        }

        public static void PressKey(KeyCode key)
        {
            _keysPressed.Add(key);
        }

        // One frame of 1/60 s.
        public static void Step()
        {
            _frame++;
            keysDown.UnionWith(_keysPressed);
            _keysPressed.Clear();
            Time.deltaTime = Time.timeScale / 60f;
            time += Time.deltaTime;

            foreach (MonoBehaviour script in Scripts().Where(s => !s.started))
            {
                if (Running(script))
                {
                    script.started = true;
                    Send(script, "Start", null);
                }
            }
            // FixedUpdate and the physics step run once per frame with the frame's scaled time,
            // unlike Unity's fixed 0.02 s step, which may run zero or several times a frame.
            if (Time.timeScale > 0f)
            {
                SendAll("FixedUpdate");
                Physics2D.Step(Time.deltaTime);
            }
            SendAll("Update");

            foreach (Routine routine in _routines.ToList())
            {
                if (!routine.owner)
                {
                    _routines.Remove(routine);
                }
                else if (routine.frame != _frame && (routine.wait -= Time.deltaTime) <= 0f)
                {
                    Advance(routine);
                }
            }

            foreach (var destroy in _destroys.Where(d => d.due <= time + 1e-6).ToList())
            {
                _destroys.Remove(destroy);
                DestroyNow(destroy.obj);
            }
            keysDown.Clear();
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine routine = new Routine { owner = owner, steps = steps, frame = _frame };
            _routines.Add(routine);
            Advance(routine);
        }

        private static void Advance(Routine routine)
        {
            if (routine.steps.MoveNext())
            {
                routine.wait = routine.steps.Current is WaitForSeconds wait ? wait.seconds : 0f;
            }
            else
            {
                _routines.Remove(routine);
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj)
            {
                _destroys.Add((obj, time + t));
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject gameObject)
            {
                SendAll(gameObject, "OnDestroy", null, s => s.awoken);
                foreach (Transform child in gameObject.transform.children.ToList())
                {
                    DestroyNow(child.gameObject);
                }
                gameObject.components.ForEach(c => c.destroyed = true);
                gameObject.transform.parent = null;
                objects.Remove(gameObject);
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour script && script.awoken)
                {
                    Send(script, "OnDestroy", null);
                }
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        // Awake for the scripts of an active object and its active children that have not had it yet.
        internal static void Awake(GameObject obj)
        {
            if (!obj.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in obj.components.Where(c => !c.awoken).ToList())
            {
                component.awoken = true;
                if (component is MonoBehaviour script)
                {
                    Send(script, "Awake", null);
                }
            }
            obj.transform.children.ToList().ForEach(c => Awake(c.gameObject));
        }

        // Copies the object with its children; references into the copied hierarchy point at the copies.
        internal static GameObject Clone(GameObject original, Vector3 position)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, null, copies);
            // The copy is made active even when the original is inactive; Unity's copy of an
            // inactive original stays inactive.
            copy.activeSelf = true;
            copy.transform.position = position;
            foreach (KeyValuePair<Object, Object> pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (Type type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    // Every instance field below Component is copied, private ones without
                    // SerializeField too, with references into the copied tree redirected; Unity
                    // copies only serialized fields.
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(pair.Key);
                        field.SetValue(pair.Value, value is Object obj && copies.TryGetValue(obj, out Object mapped) ? mapped : value);
                    }
                }
            }
            Awake(copy);
            return copy;
        }

        private static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            // Copies keep the original's name, while Unity appends (Clone) to the copied root's
            // name.
            GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, activeSelf = original.activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                Component added = (Component)Activator.CreateInstance(component.GetType());
                added.gameObject = copy;
                copy.components.Add(added);
                copies[component] = added;
            }
            foreach (Transform child in original.transform.children)
            {
                CopyTree(child.gameObject, copy.transform, copies);
            }
            return copy;
        }

        private static List<MonoBehaviour> Scripts()
        {
            return Live.SelectMany(o => o.components).OfType<MonoBehaviour>().Where(s => s.awoken).ToList();
        }

        private static bool Running(MonoBehaviour script)
        {
            return script && script.enabled && script.gameObject.activeInHierarchy;
        }

        private static void SendAll(string message)
        {
            foreach (MonoBehaviour script in Scripts())
            {
                if (script.started && Running(script))
                {
                    Send(script, message, null);
                }
            }
        }

        // Sends a message to every enabled script of the object.
        internal static void SendAll(GameObject obj, string message, object argument, Func<MonoBehaviour, bool> to = null)
        {
            foreach (MonoBehaviour script in obj.components.OfType<MonoBehaviour>().Where(to ?? Running).ToList())
            {
                Send(script, message, argument);
            }
        }

        // Messages are found by name, private ones too.
        private static void Send(MonoBehaviour script, string message, object argument)
        {
            Type type = script.GetType();
            if (!_messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
                }
                _messages[(type, message)] = method;
            }
            // An exception from a script passes straight out of Step and ends the frame there;
            // Unity logs it and goes on with the other scripts.
            method?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { argument }, null);
        }
    }
}
