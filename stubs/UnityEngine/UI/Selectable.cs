// Stand-in for uGUI's Selectable, Button and ScrollRect (engine not available here): interactable state, onClick listeners, a host hook that presses the button, horizontal scrolling by drag.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : Behaviour
    {
        bool m_Interactable = true;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

        // As a pointer would find it: active and enabled, interactable, and every enclosing enabled
        // CanvasGroup (up to one that ignores parent groups) both interactable and blocking raycasts.
        public bool HostCanPress()
        {
            if (!isActiveAndEnabled || !m_Interactable) return false;
            for (Transform t = transform; (object)t != null; t = t.parent)
            {
                bool stop = false;
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled) continue;
                    if (!g.interactable || !g.blocksRaycasts) return false;
                    if (g.ignoreParentGroups) stop = true;
                }
                if (stop) break;
            }
            return true;
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        // Host hook: a player's click. Fires onClick only when HostCanPress() (a listener's exception is logged,
        // as the event system does); returns whether it fired.
        public bool HostClick()
        {
            if (!HostCanPress()) return false;
            try { m_OnClick.Invoke(); } catch (Exception ex) { Debug.LogException(ex, this); }
            return true;
        }
    }

    public class ScrollRect : Behaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        float m_HorizontalNormalizedPosition;

        public ScrollRectEvent onValueChanged = new ScrollRectEvent();

        public float horizontalNormalizedPosition { get { return m_HorizontalNormalizedPosition; } set { m_HorizontalNormalizedPosition = value; } }

        // A drag moves the content with the pointer: across the view's width is the whole scroll range, and the
        // content stays within its bounds (0..1).
        public void OnDrag(EventSystems.PointerEventData data)
        {
            float width = ((RectTransform)transform).sizeDelta.x;
            m_HorizontalNormalizedPosition = Mathf.Clamp01(m_HorizontalNormalizedPosition - data.delta.x / (width > 0f ? width : 1f));
            onValueChanged.Invoke(new Vector2(m_HorizontalNormalizedPosition, 0f));
        }
    }
}
