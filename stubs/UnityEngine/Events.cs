// Stand-in for UnityEngine.Events (engine not available here): UnityAction delegates and UnityEvent listener lists (plain and with one argument).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // [Serializable] so Instantiate gives a copy its own event (listeners on the copied objects rebound).
    [Serializable]
    public class UnityEvent
    {
        List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_Calls.Add(call); }
        public void Invoke() { foreach (UnityAction a in m_Calls.ToArray()) a(); }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in m_Calls.ToArray()) a(arg0); }
    }
}
