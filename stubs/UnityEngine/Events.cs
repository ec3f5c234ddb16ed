// Stand-in for Unity's UnityEngine.Events: UnityEvent<T0>, whose Invoke runs the persistent calls that
// the inspector sets (a target object and the name of its public method taking no argument).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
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

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 arg0)
        {
            InvokePersistent();
        }
    }
}
