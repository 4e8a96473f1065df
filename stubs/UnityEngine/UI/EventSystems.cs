// Stand-in for UnityEngine.EventSystems (engine not available here): EventSystem (a name only), pointer event data, EventTrigger, and a host hook that delivers an event to an object.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    // Only named by the event data's constructor (the host passes null); there is no input module here.
    public class EventSystem : Behaviour
    {
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        // How far the pointer moved since the last event, in the canvas's units.
        public Vector2 delta;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public enum EventTriggerType
    {
        PointerEnter = 0,
        PointerExit = 1,
        PointerDown = 2,
        PointerUp = 3,
        PointerClick = 4,
        Drag = 5,
        BeginDrag = 13,
        EndDrag = 14
    }

    public class EventTrigger : Behaviour
    {
        [Serializable]
        public class TriggerEvent
        {
            // The scene's persistent calls to no-argument methods (e.g. gridPoint.dragStart). A listener
            // whose target is a component is rebound to the copy when the object is instantiated.
            List<UnityAction> m_VoidCalls = new List<UnityAction>();

            public void AddVoidPersistentListener(UnityAction call) { m_VoidCalls.Add(call); }

            public void Invoke(BaseEventData eventData)
            {
                foreach (UnityAction a in m_VoidCalls.ToArray()) a();
            }
        }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        List<Entry> m_Delegates = new List<Entry>();

        public List<Entry> triggers { get { return m_Delegates; } set { m_Delegates = value; } }

        // Host hook: delivers one pointer event to target, as the event system would: each EventTrigger entry
        // of that type on its active and enabled components, and a drag to its ScrollRect. A handler's exception is logged and the rest
        // still run. Returns whether any handler ran.
        public static bool HostSend(GameObject target, EventTriggerType type, PointerEventData data)
        {
            if ((object)target == null || !target) return false;
            if (data == null) data = new PointerEventData(null);
            bool handled = false;
            foreach (Component c in target.GetComponents<Component>())
            {
                if (!c) continue;
                if (c is Behaviour b && !b.isActiveAndEnabled) continue;
                if (c is UI.ScrollRect scroll && type == EventTriggerType.Drag)
                {
                    scroll.OnDrag(data);
                    handled = true;
                }
                if (c is EventTrigger trigger)
                {
                    foreach (Entry e in trigger.m_Delegates.ToArray())
                    {
                        if (e == null || e.eventID != type || e.callback == null) continue;
                        try { e.callback.Invoke(data); } catch (Exception ex) { Debug.LogException(ex, trigger); }
                        handled = true;
                    }
                }
            }
            return handled;
        }
    }
}
