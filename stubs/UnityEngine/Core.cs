// Stand-in for the Unity engine (UnityEngine): objects, components and the MonoBehaviour life
// cycle as the game's scripts rely on them. Unity itself is not rebuilt; EngineHost (Host.cs) runs
// the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public HideFlags hideFlags { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && this == null;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        /// <summary>Destroys a GameObject with its children, or one component; OnDestroy runs.</summary>
        public static void Destroy(Object obj)
        {
            if (obj == null)
                return;
            if (obj is GameObject go)
                go.DestroyObject();
            else if (obj is Component c && !(c is Transform))
                c.gameObject.RemoveComponent(c);
            else
                obj.destroyed = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var copy = Cloner.Clone(original, null);
            ((GameObject)(Object)copy).transform.SetPositionAndRotation(position, rotation);
            return (T)copy;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal SceneData scene;
        private bool active = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            var transformType = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? typeof(RectTransform) : typeof(Transform);
            var t = (Transform)Activator.CreateInstance(transformType, true);
            t.gameObject = this;
            this.components.Add(t);
            scene = World.SceneForNewObject();
            World.objects.Add(this);
            foreach (var type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                    AddComponent(type);
            }
        }

        public Transform transform => (Transform)components[0];
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == active)
                return;
            bool wasActive = activeInHierarchy;
            active = value;
            if (activeInHierarchy != wasActive)
                World.ActiveChanged(this, !wasActive);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy && !World.building)
                World.Wake(c);
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            World.Kill(c);
            components.Remove(c);
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
            {
                if (c is T t)
                    return t;
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components)
            {
                if (c is T t)
                    list.Add(t);
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy)
                return;
            list.AddRange(go.GetComponents<T>());
            foreach (var child in go.transform.children)
                Collect(child.gameObject, includeInactive, list);
        }

        internal void DestroyObject()
        {
            foreach (var child in transform.children.ToArray())
                child.gameObject.DestroyObject();
            foreach (var c in components.ToArray())
                World.Kill(c);
            if (transform.parent is object)
                transform.parent.children.Remove(transform);
            destroyed = true;
            World.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public virtual bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (value == isEnabled)
                    return;
                isEnabled = value;
                if (this is MonoBehaviour mb && mb.awake && gameObject.activeInHierarchy)
                    World.Call(mb, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
        internal int readyFrame;
        internal float readyTime;
        internal Coroutine waitFor;
        internal bool done;

        /// <summary>Runs the routine to its next yield and notes when it may resume.</summary>
        internal void Step()
        {
            while (routines.Count > 0)
            {
                var routine = routines.Peek();
                if (!routine.MoveNext())
                {
                    routines.Pop();
                    continue;
                }
                var current = routine.Current;
                readyFrame = Time.frameCount + 1;
                waitFor = null;
                if (current is WaitForSeconds wait)
                    readyTime = Time.time + wait.seconds;
                else if (current is Coroutine other)
                    waitFor = other;
                else if (current is IEnumerator nested)
                {
                    routines.Push(nested);
                    continue;
                }
                return;
            }
            done = true;
        }

        internal bool Ready => Time.frameCount >= readyFrame && Time.time + 1e-5f >= readyTime && (waitFor == null || waitFor.done);
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this };
            c.routines.Push(routine);
            World.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.done = true;
        }

    }

    /// <summary>Copies a GameObject with its children and its components' fields (Instantiate).</summary>
    internal static class Cloner
    {
        private static readonly HashSet<Type> EngineTypes = new HashSet<Type>
        {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform)
        };

        internal static Object Clone(Object original, Transform parent)
        {
            if (!(original is GameObject go))
                throw new NotSupportedException("Instantiate copies GameObjects only");
            var map = new Dictionary<Object, Object>();
            var building = World.building;
            World.building = true;
            var copy = CopyTree(go, map);
            copy.name = go.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, (Component)pair.Value, map);
            }
            World.building = building;
            if (!building && copy.activeInHierarchy)
                World.WakeTree(copy);
            return copy;
        }

        private static GameObject CopyTree(GameObject go, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(go.name, go.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.tag = go.tag;
            copy.SetActive(go.activeSelf);
            map[go] = copy;
            map[go.transform] = copy.transform;
            copy.transform.localPosition = go.transform.localPosition;
            copy.transform.localRotation = go.transform.localRotation;
            copy.transform.localScale = go.transform.localScale;
            foreach (var c in go.components)
            {
                if (!(c is Transform))
                    map[c] = copy.AddComponent(c.GetType());
            }
            foreach (var child in go.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b)
                ((Behaviour)to).enabled = b.enabled;
            for (var type = from.GetType(); !EngineTypes.Contains(type); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(from);
                    if (value is Object o && map.TryGetValue(o, out var mapped))
                        value = mapped;
                    field.SetValue(to, value);
                }
            }
        }
    }
}
