// Stand-in for the Unity engine: the frame loop, coroutines, time, input, and randomness.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Host: drives frames the way Unity's player loop does, with a fixed step of 0.02 s.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static int frame;
        static List<Routine> routines = new List<Routine>();
        static List<(Object target, float time)> destroys = new List<(Object, float)>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float until;
        }

        /// <summary>
        /// Host: empties the scene and sets time and input back to the start.
        /// </summary>
        public static void Reset()
        {
            objects.Clear();
            routines.Clear();
            destroys.Clear();
            Physics2D.contacts.Clear();
            Input.Reset();
            frame = 0;
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Mathf.Round(seconds / Time.deltaTime); i++)
            {
                Step();
            }
        }

        public static void Step()
        {
            frame++;
            foreach (MonoBehaviour behaviour in Live().Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            // FixedUpdate runs exactly once per Step here, while Unity may run it zero or several
            // times in a frame.
            Message("FixedUpdate");
            Physics2D.Simulate();
            Message("Update");
            foreach (Routine routine in routines.ToList())
            {
                if (routine.owner.destroyed || !routine.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(routine);
                }
                else if (routine.frame < frame && Time.time >= routine.until - 0.001f)
                {
                    Advance(routine);
                }
            }
            foreach ((Object target, float time) in destroys.Where(d => d.time <= Time.time + 0.001f).ToList())
            {
                destroys.Remove((target, time));
                Remove(target);
            }
            Input.EndFrame();
        }

        static List<MonoBehaviour> Live() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        static void Message(string methodName)
        {
            foreach (MonoBehaviour behaviour in Live().Where(b => b.started))
            {
                if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    Call(behaviour, methodName);
                }
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Advance(routine);
        }

        static void Advance(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            routine.frame = frame;
            routine.until = routine.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }

        internal static void Destroy(Object target, float t) => destroys.Add((target, Time.time + t));

        static void Remove(Object target)
        {
            if (target is GameObject gameObject)
            {
                gameObject.transform.parent = null;
                objects.Remove(gameObject);
                foreach (Transform child in gameObject.transform.children.ToList())
                {
                    Remove(child.gameObject);
                }
                gameObject.components.ForEach(c => c.destroyed = true);
            }
            else if (target is Component component)
            {
                component.gameObject.components.Remove(component);
            }
            target.destroyed = true;
        }

        internal static MethodInfo Find(Type type, string methodName)
        {
            if (!methods.TryGetValue((type, methodName), out MethodInfo method))
            {
                for (Type t = type; method == null && t != null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == methodName);
                }
                methods[(type, methodName)] = method;
            }
            return method;
        }

        /// <summary>
        /// Calls the method of that name whatever its access, with the argument when it takes one.
        /// </summary>
        internal static object Call(object target, string methodName, object argument = null)
        {
            MethodInfo method = Find(target.GetType(), methodName);
            object[] arguments = method?.GetParameters().Length > 0 ? new[] { argument } : null;
            return method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }
    }

    public static class Time
    {
        /// <summary>
        /// This is always 0.02, unlike Unity, where deltaTime varies with the frame rate.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time => Engine.frame * deltaTime;
    }

    /// <summary>
    /// Only these four keys exist, unlike Unity's full KeyCode list.
    /// </summary>
    public enum KeyCode { Space, B, N, V }

    public static class Input
    {
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>();

        /// <summary>
        /// Returns the set value at once with no smoothing, unlike Unity, which eases keyboard axes
        /// toward their target.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        /// <summary>
        /// Host: sets an axis until it is set again.
        /// </summary>
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        /// <summary>
        /// Host: presses or releases a key; a press counts as down for the next frame only.
        /// </summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (!pressed)
            {
                held.Remove(key);
            }
            else if (held.Add(key))
            {
                down.Add(key);
            }
        }

        internal static void EndFrame() => down.Clear();

        internal static void Reset()
        {
            axes.Clear();
            held.Clear();
            down.Clear();
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        /// <summary>
        /// Host: seeds the generator.
        /// </summary>
        public static void InitState(int seed) => random = new System.Random(seed);

        public static int Range(int min, int max) => random.Next(min, max);

        /// <summary>
        /// The max is never returned here, while Unity's float Range can return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 point;
                do
                {
                    point = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                }
                while (point.magnitude > 1);
                return point;
            }
        }
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}
