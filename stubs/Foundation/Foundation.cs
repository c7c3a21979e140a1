// Stand-in for the Foundation library: data-binding notifications (Foundation.Databinding) and coroutine tasks (Foundation.Tasks).
using System;
using System.Collections;
using UnityEngine;

namespace Foundation.Databinding
{
    public class ObservableMessage
    {
        public string Name;
        public object Value;
    }

    public abstract class ObservableBehaviour : MonoBehaviour
    {
        public event Action<ObservableMessage> OnBindingUpdate;

        protected virtual void Awake() { }

        public virtual void NotifyProperty(string memberName, object paramater) =>
            OnBindingUpdate?.Invoke(new ObservableMessage { Name = memberName, Value = paramater });
    }

    public abstract class ObservableScriptableObject : ScriptableObject
    {
        public event Action<ObservableMessage> OnBindingUpdate;

        public virtual void NotifyProperty(string memberName, object paramater) =>
            OnBindingUpdate?.Invoke(new ObservableMessage { Name = memberName, Value = paramater });
    }
}

namespace Foundation.Tasks
{
    public class UnityTask
    {
        class Runner : MonoBehaviour { }

        static Runner runner;

        public static void RunCoroutine(Func<IEnumerator> function) => RunCoroutine(function());

        /// <summary>
        /// RunCoroutine returns nothing in this stub, while Foundation's UnityTask.RunCoroutine
        /// returns a UnityTask for the running coroutine.
        /// </summary>
        public static void RunCoroutine(IEnumerator routine)
        {
            if (runner == null)
            {
                var host = new GameObject("UnityTask", typeof(Runner));
                GameObject.DontDestroyOnLoad(host);
                runner = host.GetComponent<Runner>();
            }
            runner.StartCoroutine(routine);
        }
    }
}

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
public class ExposeAttribute : Attribute
{
    public ExposeAttribute() { }
    public ExposeAttribute(bool value) { }
}
