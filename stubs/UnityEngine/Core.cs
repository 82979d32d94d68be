// Stand-in for Unity's object model (UnityEngine: Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform, coroutines and yield instructions). Lifecycle, messages
// and coroutines follow Unity's rules; Engine (Engine.cs) runs the frames for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name = "";
        public virtual string name { get => _name; set => _name = value; }
        internal virtual bool Alive => !destroyed;

        public static implicit operator bool(Object o) => o is not null && o.Alive;
        public static bool operator ==(Object a, Object b)
        {
            bool na = !a, nb = !b;
            return na || nb ? na && nb : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && !this;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name;

        /// <summary>
        /// Destroying a component here queues its whole GameObject, so the object and all its
        /// children go at the end of the frame, while Unity removes only that one component.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (o is GameObject go) Engine.destroyQueue.Add(go);
            else if (o is Component c) Engine.destroyQueue.Add(c.gameObject);
        }

        public static void DontDestroyOnLoad(Object o)
        {
            var go = o as GameObject ?? (o as Component)?.gameObject;
            go.transform.root.gameObject.keep = true;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var src = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<object, object>();
            var copy = GameObject.CloneTree(src, null, map);
            foreach (var c in map.Values.OfType<Component>().Where(c => c is not Transform)) c.Remap(map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.ActivateTree();
            return (T)map[original];
        }

        internal Object CloneShallow() => (Object)MemberwiseClone();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool keep, active = true;
        public Transform transform { get; private set; }
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = (Transform)Attach(types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Engine.objects.Add(this);
            foreach (var t in types) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            var c = Attach((Component)Activator.CreateInstance(t));
            if (c is MonoBehaviour mb && activeInHierarchy && !Engine.loading) mb.Activate();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type t) => components.FirstOrDefault(t.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        internal IEnumerable<GameObject> Tree(bool activeOnly)
        {
            if (activeOnly && !activeInHierarchy) yield break;
            yield return this;
            foreach (var child in transform.children.ToList())
                foreach (var go in child.gameObject.Tree(activeOnly)) yield return go;
        }
        public T GetComponentInChildren<T>() => Tree(true).SelectMany(g => g.components.OfType<T>()).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => Tree(true).SelectMany(g => g.components.OfType<T>()).ToArray();
        public bool CompareTag(string t) => tag == t;

        /// <summary>
        /// Only an exact name match on an active object is found here, while Unity also reads a
        /// name containing '/' as a path down the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == active) return;
            bool was = activeInHierarchy;
            if (!value && was) foreach (var go in Tree(true).ToList()) go.Deactivate();
            active = value;
            if (value && activeInHierarchy && !Engine.loading) ActivateTree();
        }

        internal void ActivateTree()
        {
            foreach (var go in Tree(true).ToList())
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                    if (go.activeInHierarchy) mb.Activate();
        }

        void Deactivate()
        {
            foreach (var mb in components.OfType<MonoBehaviour>().ToList()) mb.Deactivate();
        }

        public void SendMessage(string methodName, object value = null) => Engine.Message(new[] { this }, methodName, value);
        public void BroadcastMessage(string methodName, object value = null) => Engine.Message(Tree(true), methodName, value);

        internal static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name + (parent is null ? "(Clone)" : ""), src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0])
            { tag = src.tag, layer = src.layer, active = src.active };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.SetParent(parent, false);
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (var c in src.components.Where(c => c is not Transform))
            {
                // The shallow copy carries over every field, private and unserialized ones
                // included, and only Object references are remapped afterwards, while Unity's
                // Instantiate copies serialized fields only and leaves the rest at their defaults.
                var copy = (Component)c.CloneShallow();
                copy.Reset();
                map[c] = go.Attach(copy);
            }
            foreach (var child in src.transform.children.ToList()) CloneTree(child.gameObject, go.transform, map);
            return go;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal override bool Alive => !destroyed && gameObject is not null && gameObject.Alive;
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type t) => gameObject.GetComponent(t);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public bool CompareTag(string t) => gameObject.tag == t;
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
        public void BroadcastMessage(string methodName, object value = null) => gameObject.BroadcastMessage(methodName, value);

        internal virtual void Reset() { }

        // Points the references of a copy made by Instantiate at the copy's own objects.
        internal void Remap(Dictionary<object, object> map)
        {
            for (var t = GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(this);
                    if (v is Object o && map.TryGetValue(o, out var n)) f.SetValue(this, n);
                    else if (v is Object[] arr)
                    {
                        var copy = (Object[])arr.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy[i] is not null && map.TryGetValue(copy[i], out var m)) copy[i] = (Object)m;
                        f.SetValue(this, copy);
                    }
                }
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field in this stub, so changing it calls no OnEnable or OnDisable, and
        /// setting it to false does not stop Update, because the frame loop checks isEnabled. In
        /// Unity, setting enabled runs those callbacks at once and stops the updates.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, isEnabled;

        internal override void Reset() { awoken = started = isEnabled = false; }

        internal void Activate()
        {
            if (isEnabled || !enabled) return;
            if (!awoken) { awoken = true; Engine.Call(this, "Awake"); }
            isEnabled = true;
            Engine.Call(this, "OnEnable");
        }

        internal void Deactivate()
        {
            StopAllCoroutines();
            if (!isEnabled) return;
            isEnabled = false;
            Engine.Call(this, "OnDisable");
        }

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);
        public Coroutine StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine, null);
        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Engine.Parameterless(GetType(), methodName).Invoke(this, null), methodName);
        }

        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { routine = routine, owner = this, name = methodName };
            Engine.coroutines.Add(c);
            Engine.Advance(c);
            return c;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var c in Engine.coroutines) if (c.owner == (object)this && c.name == methodName) c.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (var c in Engine.coroutines) if (c.owner == (object)this) c.done = true;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal string name;
        internal bool done;
        internal object wait;
        internal float resumeAt;
        internal int frame;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        Vector3 lp, ls = Vector3.one;
        Quaternion lr = Quaternion.identity;
        Transform _parent;
        internal List<Transform> children = new List<Transform>();

        public Transform parent { get => _parent; set => SetParent(value, true); }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (worldPositionStays) { position = pos; rotation = rot; }
        }

        public Transform root => _parent is null ? this : _parent.root;
        /// <summary>
        /// This matches direct children by name only, while Unity's Transform.Find also accepts a
        /// path of names separated by '/'.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 position
        {
            get => _parent is null ? lp : _parent.TransformPoint(lp);
            set => lp = _parent is null ? value : _parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => _parent is null ? lr : _parent.rotation * lr;
            set => lr = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p)
        {
            var r = lp + lr * Vector3.Scale(ls, p);
            return _parent is null ? r : _parent.TransformPoint(r);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var q = _parent is null ? p : _parent.InverseTransformPoint(p);
            var v = Quaternion.Inverse(lr) * (q - lp);
            return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public void Translate(Vector3 v, Space space = Space.Self) => position += space == Space.Self ? rotation * v : v;
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// This maps straight onto localPosition x and y and keeps z, while Unity measures
        /// anchoredPosition from the anchor reference point rather than from the parent's origin.
        /// </summary>
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
    }
}
