// Stand-in for UnityEngine.EventSystems (engine not available here): EventSystem (a name only), pointer event data, the handler interfaces, EventTrigger, and a host hook that delivers an event to an object.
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
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position;
        public Vector2 delta;
        public Vector2 pressPosition;
    }

    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }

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
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
            // The scene's persistent calls to no-argument methods (e.g. gridPoint.dragStart). A listener
            // whose target is a component is rebound to the copy when the object is instantiated.
            List<UnityAction> m_VoidCalls = new List<UnityAction>();

            public void AddVoidPersistentListener(UnityAction call) { m_VoidCalls.Add(call); }

            // Persistent calls first, then the runtime listeners, as Unity does.
            public new void Invoke(BaseEventData eventData)
            {
                foreach (UnityAction a in m_VoidCalls.ToArray()) a();
                base.Invoke(eventData);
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

        // Host hook: delivers one pointer event to target, as the event system would: on every active and
        // enabled component of it, the matching handler interface method, and each EventTrigger entry of
        // that type. A handler's exception is logged and the rest still run. Returns whether any handler ran.
        public static bool HostSend(GameObject target, EventTriggerType type, PointerEventData data)
        {
            if ((object)target == null || !target) return false;
            if (data == null) data = new PointerEventData(null);
            bool handled = false;
            foreach (Component c in target.GetComponents<Component>())
            {
                if (!c) continue;
                if (c is Behaviour b && !b.isActiveAndEnabled) continue;
                if (c is EventTrigger trigger)
                {
                    foreach (Entry e in trigger.m_Delegates.ToArray())
                    {
                        if (e == null || e.eventID != type || e.callback == null) continue;
                        try { e.callback.Invoke(data); } catch (Exception ex) { Debug.LogException(ex, trigger); }
                        handled = true;
                    }
                    continue;
                }
                try { if (Deliver(c, type, data)) handled = true; }
                catch (Exception ex) { Debug.LogException(ex, c); handled = true; }
            }
            return handled;
        }

        static bool Deliver(Component c, EventTriggerType type, PointerEventData data)
        {
            switch (type)
            {
                case EventTriggerType.PointerEnter: if (c is IPointerEnterHandler h0) { h0.OnPointerEnter(data); return true; } break;
                case EventTriggerType.PointerExit: if (c is IPointerExitHandler h1) { h1.OnPointerExit(data); return true; } break;
                case EventTriggerType.PointerDown: if (c is IPointerDownHandler h2) { h2.OnPointerDown(data); return true; } break;
                case EventTriggerType.PointerUp: if (c is IPointerUpHandler h3) { h3.OnPointerUp(data); return true; } break;
                case EventTriggerType.PointerClick: if (c is IPointerClickHandler h4) { h4.OnPointerClick(data); return true; } break;
                case EventTriggerType.BeginDrag: if (c is IBeginDragHandler h5) { h5.OnBeginDrag(data); return true; } break;
                case EventTriggerType.Drag: if (c is IDragHandler h6) { h6.OnDrag(data); return true; } break;
                case EventTriggerType.EndDrag: if (c is IEndDragHandler h7) { h7.OnEndDrag(data); return true; } break;
            }
            return false;
        }
    }
}
