// Stand-in for UnityEngine.Events (engine not available here): UnityAction delegates and UnityEvent listener lists.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    // [Serializable] so Instantiate gives a copy its own event (listeners on the copied objects rebound).
    [Serializable]
    public class UnityEvent
    {
        List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_Calls.Add(call); }
        public void Invoke() { foreach (UnityAction a in m_Calls.ToArray()) a(); }
    }
}
