// Stand-in for Unity's UnityEngine.Events (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Listeners added while a scene is built stand for the ones a scene file stores (persistent):
    /// Instantiate copies them, pointed at the copy when their target is inside the copied
    /// hierarchy. Listeners added at run time are not copied, and RemoveAllListeners removes only
    /// those, as in Unity.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        private readonly List<Delegate> persistent = new List<Delegate>();
        private readonly List<Delegate> runtime = new List<Delegate>();

        public void RemoveAllListeners()
        {
            runtime.Clear();
        }

        internal void Add(Delegate call)
        {
            (EngineCore.building > 0 ? persistent : runtime).Add(call);
        }

        internal Delegate[] Calls()
        {
            // As in Unity, a call whose target is a destroyed Object is skipped.
            var all = new List<Delegate>(persistent);
            all.AddRange(runtime);
            return all.FindAll(c => !(c.Target is Object target) || target != null).ToArray();
        }

        internal UnityEventBase CopyForInstantiate(IDictionary<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (Delegate call in persistent)
            {
                copy.persistent.Add(call.Target != null && map.TryGetValue(call.Target, out object target)
                    ? Delegate.CreateDelegate(call.GetType(), target, call.Method)
                    : call);
            }
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in Calls())
            {
                call();
            }
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in Calls())
            {
                call(arg0);
            }
        }
    }
}
