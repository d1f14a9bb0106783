// Stand-in for Unity's player loop, serializer and scene loading: the host registers the scenes and runs the frames.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening;

namespace UnityEngine
{
    public static class Engine
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        public static readonly Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();
        public static readonly List<string> output = new List<string>();
        internal static string sceneName = "";
        public static bool quit;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<GameObject> destroying = new HashSet<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static string loading;
        static int frame;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float until;
            public int frame;
        }

        public static void Print(string line)
        {
            output.Add(line);
            System.Console.WriteLine(line);
        }

        public static IEnumerable<GameObject> Live() => objects.Where(o => !o.destroyed && o.activeInHierarchy);

        public static void Reset()
        {
            foreach (var o in objects.ToArray()) Kill(o);
            destroying.Clear();
            routines.Clear();
            Tween.active.Clear();
            output.Clear();
            Input.keys.Clear();
            Input.axes.Clear();
            Input.lastFrameKeys.Clear();
            Time.time = 0;
            Random.Seed();
            frame = 0;
            loading = null;
            sceneName = "";
            quit = false;
        }

        public static void LoadScene(string name)
        {
            if (scenes.ContainsKey(name)) loading = name;
            else Debug.Log($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
        }

        // Takes a prefab out of the scene: it gets no frames and is not found, and Instantiate clones it.
        public static GameObject Asset(GameObject prefab)
        {
            objects.Remove(prefab);
            foreach (var child in prefab.transform.children) Asset(child.gameObject);
            return prefab;
        }

        public static void Frame()
        {
            frame++;
            Time.time += Time.deltaTime;
            var scripts = Scripts();
            foreach (var script in scripts.Where(s => !s.started))
            {
                script.started = true;
                Call(script, "Start");
            }
            // FixedUpdate runs exactly once per frame here, unlike Unity, which runs it on its own
            // fixed timestep, zero or more times a frame.
            Each(scripts, "FixedUpdate");
            // Rigidbodies here only move by their velocity, unlike Unity, which also applies
            // gravity and collisions.
            foreach (var body in Live().SelectMany(o => o.components).OfType<Rigidbody>().ToList()) body.transform.position += body.velocity * Time.deltaTime;
            Each(scripts, "Update");
            foreach (var routine in routines.ToArray())
            {
                if (routine.owner == null || !routine.owner.gameObject.activeInHierarchy) routines.Remove(routine);
                else if (frame > routine.frame && Time.time >= routine.until - Time.deltaTime / 2 && !Advance(routine)) routines.Remove(routine);
            }
            Tween.Step(Time.deltaTime);
            Each(scripts, "LateUpdate");
            Input.lastFrameKeys = new HashSet<string>(Input.keys);
            foreach (var o in destroying) Remove(o);
            destroying.Clear();
            if (loading == null) return;
            foreach (var o in objects.Where(o => o.transform.parent is null && !o.kept).ToList()) Kill(o);
            sceneName = loading;
            loading = null;
            Print("Scene loaded: " + sceneName);
            scenes[sceneName]();
        }

        static List<MonoBehaviour> Scripts() => Live().SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();

        static void Each(List<MonoBehaviour> scripts, string method)
        {
            foreach (var script in scripts)
                if (!script.destroyed && script.gameObject.activeInHierarchy) Call(script, method);
        }

        internal static void Call(Component component, string method) =>
            component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, System.Type.EmptyTypes)?.Invoke(component, null);

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            if (Advance(routine)) routines.Add(routine);
            return new Coroutine();
        }

        static bool Advance(Routine routine)
        {
            if (!routine.body.MoveNext()) return false;
            routine.frame = frame;
            routine.until = Time.time + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0);
            return true;
        }

        static void Remove(GameObject o)
        {
            o.transform.parent?.children.Remove(o.transform);
            Kill(o);
        }

        static void Kill(GameObject o)
        {
            foreach (var child in o.transform.children) Kill(child.gameObject);
            o.destroyed = true;
            foreach (var component in o.components) component.destroyed = true;
            objects.Remove(o);
        }

        internal static GameObject Clone(GameObject original, Vector3 position, Transform parent)
        {
            var map = new Dictionary<object, object>();
            var copy = CopyTree(original, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component component) CopyFields(component, pair.Value, component.GetType(), map);
            copy.name = original.name + "(Clone)";
            copy.transform.parent = parent;
            copy.transform.position = position;
            foreach (var component in map.Values.OfType<Component>().ToList())
                if (component.gameObject.activeInHierarchy) Call(component, "Awake");
            return copy;
        }

        static GameObject CopyTree(GameObject original, Dictionary<object, object> map)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.components.Clear();
            map[original] = copy;
            foreach (var component in original.components)
            {
                var made = (Component)System.Activator.CreateInstance(component.GetType());
                copy.Attach(made);
                map[component] = made;
            }
            foreach (var child in original.transform.children) CopyTree(child.gameObject, map).transform.parent = copy.transform;
            return copy;
        }

        // As Unity's serializer: public and [SerializeField] fields, with [Serializable] classes, structs, lists and arrays copied.
        static void CopyFields(object from, object to, System.Type type, Dictionary<object, object> map)
        {
            for (; type != null && type != typeof(object); type = type.BaseType)
                foreach (var field in type.GetFields(Fields))
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsInitOnly)
                        field.SetValue(to, Copy(field.GetValue(from), map));
        }

        static object Copy(object value, Dictionary<object, object> map)
        {
            var type = value?.GetType();
            if (value == null || value is string || type.IsPrimitive || type.IsEnum) return value;
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (value is System.Array array)
            {
                var made = System.Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) made.SetValue(Copy(array.GetValue(i), map), i);
                return made;
            }
            if (value is IList list)
            {
                var made = (IList)System.Activator.CreateInstance(type);
                foreach (var item in list) made.Add(Copy(item, map));
                return made;
            }
            // A value of a class without [Serializable] is shared by reference here. Unity does
            // not serialize such a field, so the clone keeps its own value.
            if (!type.IsDefined(typeof(System.SerializableAttribute), false)) return value;
            var copy = System.Activator.CreateInstance(type, true);
            CopyFields(value, copy, type, map);
            return copy;
        }
    }
}
