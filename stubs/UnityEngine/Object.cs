// Stand-in for the Unity engine: objects, components and behaviours, cloning and destroying.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, false, Vector3.zero, Quaternion.identity);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Clone(original, null, true, position, rotation);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Clone(original, parent, true, position, rotation);

        public static void Destroy(Object obj, float t = 0) => Engine.Destroy(obj, t);

        /// <summary>
        /// Host: the components of type T on active objects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Component => Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();

        /// <summary>
        /// Clones the whole object; references into the original point at their clones, and the clone is active.
        /// </summary>
        static T Clone<T>(T original, Transform parent, bool place, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (Type type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    // Only public fields are copied here, whereas Unity also copies private fields
                    // marked with SerializeField.
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    {
                        field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
                    }
                }
            }
            if (place)
            {
                root.transform.parent = parent;
                root.transform.position = position;
                root.transform.rotation = rotation;
            }
            // Unlike Unity, which gives a clone the original's active state, the clone root is
            // switched on here even when the original was inactive.
            root.SetActive(true);
            foreach (MonoBehaviour behaviour in map.Values.OfType<MonoBehaviour>())
            {
                Engine.Call(behaviour, "Awake");
            }
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            // Every copy keeps its source's name, whereas Unity appends "(Clone)" to the name of
            // an instantiated root.
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.SetActive(source.activeSelf);
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                Component clone = (Component)Activator.CreateInstance(component.GetType());
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in source.transform.children.ToList())
            {
                CloneTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out Object clone) ? clone : obj;
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            return value;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal List<Component> components = new List<Component>();

        /// <summary>
        /// Host: a new object in the scene.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Host: adds a component; a behaviour's Awake runs at once.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Engine.Call(component, "Awake");
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>
        /// Calls the method on each behaviour of the object; a coroutine result is started.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (Engine.Find(behaviour.GetType(), methodName) != null)
                {
                    received = true;
                    if (Engine.Call(behaviour, methodName, value) is IEnumerator routine)
                    {
                        behaviour.StartCoroutine(routine);
                    }
                }
            }
            if (!received)
            {
                Console.Error.WriteLine("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// This returns nothing, whereas Unity's StartCoroutine returns a Coroutine handle that
        /// StopCoroutine can take.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public void StartCoroutine(string methodName, object value) => StartCoroutine((IEnumerator)Engine.Call(this, methodName, value));

        /// <summary>
        /// Writes to standard output, whereas Unity's print goes to the engine's log as Debug.Log
        /// does.
        /// </summary>
        public static void print(object message) => Console.WriteLine(message);
    }
}
