// Stand-in for Unity's UnityEngine.Events: UnityAction delegates and UnityEvent with listeners added, removed and invoked for real,
// and the persistent calls the inspector sets (a target object and the name of its public method taking no argument).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public abstract class UnityEventBase
    {
        [Serializable]
        class PersistentCall
        {
            public Object target;
            public string methodName;
        }

        // Copied with the object that holds the event, the target pointing at the copy's own object.
        List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        public abstract int GetListenerCount();

        /// <summary>What the inspector sets: a call to the target's public method of that name.</summary>
        public void AddPersistentListener(Object target, string methodName)
        {
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        protected void InvokePersistent()
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
                if (call.target != null) call.target.GetType().GetMethod(call.methodName, Type.EmptyTypes).Invoke(call.target, null);
        }
    }

    // Listeners run in the order they were added; a listener added or removed during Invoke takes effect on the next Invoke.
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_Calls.Add(call); }
        public void RemoveListener(UnityAction call) { m_Calls.Remove(call); }
        public void RemoveAllListeners() { m_Calls.Clear(); }
        public override int GetListenerCount() { return m_Calls.Count; }
        public void Invoke()
        {
            InvokePersistent();
            foreach (UnityAction call in m_Calls.ToArray()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { m_Calls.Remove(call); }
        public void RemoveAllListeners() { m_Calls.Clear(); }
        public override int GetListenerCount() { return m_Calls.Count; }
        public void Invoke(T0 arg0)
        {
            InvokePersistent();
            foreach (UnityAction<T0> call in m_Calls.ToArray()) call(arg0);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        readonly List<UnityAction<T0, T1>> m_Calls = new List<UnityAction<T0, T1>>();

        public void AddListener(UnityAction<T0, T1> call) { m_Calls.Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { m_Calls.Remove(call); }
        public void RemoveAllListeners() { m_Calls.Clear(); }
        public override int GetListenerCount() { return m_Calls.Count; }
        public void Invoke(T0 arg0, T1 arg1)
        {
            InvokePersistent();
            foreach (UnityAction<T0, T1> call in m_Calls.ToArray()) call(arg0, arg1);
        }
    }
}
