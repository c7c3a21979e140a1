// Stand-in for the Unity player around the scripts: frames, input, platform, scene loading, contacts. The start and the tests call it; the game never does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Host
    {
        public static readonly List<string> log = new List<string>();
        public static bool isMobilePlatform, isConsolePlatform;

        public static void Reset()
        {
            Engine.Reset();
            Resources.cache.Clear();
            PlayerPrefs.DeleteAll();
            Time.timeScale = 1;
            Time.time = Time.unscaledTime = Time.m_DeltaTime = Time.unscaledDeltaTime = 0;
            Time.frameCount = 0;
            Input.held.Clear();
            Input.down.Clear();
            Input.up.Clear();
            Input.mousePosition = Input.acceleration = Vector3.zero;
            isMobilePlatform = isConsolePlatform = false;
            AudioListener.volume = 1;
            SetScreen(1920, 1080);
            log.Clear();
        }

        public static void RegisterScene(string name, int buildIndex, Action build) => Engine.scenes[name] = (buildIndex, build);
        public static void LoadScene(string name) => Engine.Load(name);
        public static void Build(Action build) => Engine.Defer(build);
        public static void Step(float dt = 0.02f) => Engine.Frame(dt);

        public static GameObject Asset(GameObject prefab)
        {
            prefab.isAsset = true;
            foreach (var c in prefab.comps) if (c is MonoBehaviour m) m.live = false;
            foreach (var t in prefab.transform.children) Asset(t.go);
            return prefab;
        }

        public static void Run(float seconds, float dt = 0.02f)
        {
            for (int i = (int)Math.Ceiling(seconds / dt - 1e-4); i > 0; i--) Step(dt);
        }

        public static void Press(KeyCode key) { if (Input.held.Add(key)) Input.down.Add(key); }
        public static void Release(KeyCode key) { if (Input.held.Remove(key)) Input.up.Add(key); }
        public static void MoveMouse(Vector3 position) => Input.mousePosition = position;
        public static void SetAcceleration(Vector3 a) => Input.acceleration = a;
        public static void SetScreen(int width, int height) => (Screen.width, Screen.height) = (width, height);

        public static void Set(object target, string field, object value)
        {
            var f = Engine.Field(target.GetType(), field);
            f.SetValue(target, Engine.To(value, f.FieldType));
        }

        public static T Get<T>(object target, string field) => (T)Engine.To(Engine.Field(target.GetType(), field).GetValue(target), typeof(T));

        public static void TriggerEnter(Collider trigger, Collider other) => Contact("OnTriggerEnter", trigger, other, other, trigger);
        public static void TriggerExit(Collider trigger, Collider other) => Contact("OnTriggerExit", trigger, other, other, trigger);
        public static void CollisionEnter(Collider a, Collider b, Vector3 relativeVelocity) =>
            Contact("OnCollisionEnter", a, b, new Collision(b, relativeVelocity), new Collision(a, relativeVelocity));

        static void Contact(string message, Collider a, Collider b, object toA, object toB)
        {
            // Only the two colliders' own GameObjects get the message here, and no Rigidbody is
            // required; Unity sends contact messages only when a Rigidbody is involved, and also
            // to the Rigidbody's GameObject.
            if (!a.enabled || !b.enabled || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) return;
            Send(a, message, toA);
            Send(b, message, toB);
        }

        static void Send(Component to, string message, object arg)
        {
            foreach (var c in to.gameObject.comps.ToArray()) if (c is MonoBehaviour m && m.awoken) Engine.Call(m, message, arg);
        }
    }
}
