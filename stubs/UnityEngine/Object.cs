// Stand-in for Unity's UnityEngine.Object, GameObject and the component base classes: plain objects kept in the Engine world.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661
    public class Object
    {
        internal bool destroyed, isAsset;
        internal string m_Name = "";

        public Object() => Engine.all.Add(this);

        public string name
        {
            get => this is Component c ? c.go.m_Name : m_Name;
            set { if (this is Component c) c.go.m_Name = value; else m_Name = value; }
        }

        public static bool operator ==(Object x, Object y) => !x ? !y : (object)x == y;
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => (object)exists != null && !exists.destroyed;

        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t) { if (obj) Engine.delayed.Add((obj, Time.time + t)); }

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Clone(original, position, rotation);

        public static void DontDestroyOnLoad(Object target) => Engine.GO(target).keep = true;

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => Engine.all.FirstOrDefault(o => type.IsInstanceOfType(o) && Engine.InScene(o));
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.all.OfType<T>().Where(Engine.InScene).ToArray();
    }
#pragma warning restore CS0660, CS0661

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool m_Active = true, keep;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            m_Name = name;
            comps.Add(Engine.Create(this, typeof(Transform)));
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform => (Transform)comps[0];
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && (transform.parentT == null || transform.parentT.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            bool was = activeInHierarchy;
            m_Active = value;
            Engine.Changed(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(transform is RectTransform)) transform.ToRect();
                return transform;
            }
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { r.m_Type0, r.m_Type1 })
                    if (t != null && !t.IsAbstract && GetComponent(t) == null) AddComponent(t);
            return Engine.Add(this, componentType);
        }

        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            Collect(this, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject g, List<T> list)
        {
            if (!g.activeInHierarchy) return;
            list.AddRange(g.comps.OfType<T>());
            foreach (var c in g.transform.children) Collect(c.go, list);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        /// <summary>
        /// A name containing '/' is matched as a whole name here, while Unity reads it as a path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.all.OfType<GameObject>().FirstOrDefault(g => g.m_Name == name && Engine.InScene(g));
        /// <summary>
        /// An undefined tag just finds nothing and gives null here, unlike Unity, which throws for
        /// a tag not defined in the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.all.OfType<GameObject>().FirstOrDefault(g => g.tag == tag && Engine.InScene(g));
    }

    public class Component : Object
    {
        internal GameObject go = Engine.owner;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public bool CompareTag(string tag) => go.CompareTag(tag);
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour b) { if (value) Engine.Enable(b); else Engine.Disable(b); }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live, deferred;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => Engine.StartCoroutine(this, Engine.Call(this, methodName) as IEnumerator, methodName);
        public void StopCoroutine(string methodName) => Engine.coroutines.ForEach(c => c.done |= (object)c.owner == this && c.name == methodName);
        public void StopAllCoroutines() => Engine.coroutines.ForEach(c => c.done |= (object)c.owner == this);

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Invocation { owner = this, name = methodName, due = Time.time + time, rate = repeatRate });
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => (object)i.owner == this && i.name == methodName);

        public static void print(object message) => Debug.Log(message);
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            var s = (ScriptableObject)Activator.CreateInstance(type, true);
            Engine.Fill(s, 0);
            return s;
        }
    }

    public class StateMachineBehaviour : ScriptableObject { }
}
