// Stand-in for the Unity engine, not the engine: events whose listeners the host wires where the
// inspector would, the event trigger that the event system calls, and a slider.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public abstract class UnityEventBase
    {
    }

    public class UnityEvent : UnityEventBase
    {
        private readonly List<Action> listeners = new List<Action>();

        public void AddListener(Action call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (Action listener in listeners.ToArray())
            {
                listener();
            }
        }
    }

    public class UnityEvent<T> : UnityEventBase
    {
        private readonly List<Action<T>> listeners = new List<Action<T>>();

        public void AddListener(Action<T> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T arg)
        {
            foreach (Action<T> listener in listeners.ToArray())
            {
                listener(arg);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType
    {
        PointerDown,
        PointerUp,
        BeginDrag,
        Drag,
        EndDrag
    }

    public class BaseEventData
    {
    }

    public struct RaycastResult
    {
        public Vector3 worldPosition;
    }

    public class PointerEventData : BaseEventData
    {
        public Vector3 position;
        public GameObject pointerPress;
        public RaycastResult pointerPressRaycast;
    }

    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        public void OnPointerDown(PointerEventData eventData) => Run(EventTriggerType.PointerDown, eventData);

        public void OnBeginDrag(PointerEventData eventData) => Run(EventTriggerType.BeginDrag, eventData);

        public void OnDrag(PointerEventData eventData) => Run(EventTriggerType.Drag, eventData);

        public void OnEndDrag(PointerEventData eventData) => Run(EventTriggerType.EndDrag, eventData);

        public void OnPointerUp(PointerEventData eventData) => Run(EventTriggerType.PointerUp, eventData);

        private void Run(EventTriggerType id, BaseEventData eventData)
        {
            foreach (Entry entry in triggers.ToArray())
            {
                if (entry.eventID == id)
                {
                    entry.callback.Invoke(eventData);
                }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        private float current;

        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        /// <summary>
        /// A new value raises onValueChanged.
        /// </summary>
        public float value
        {
            get => current;
            set
            {
                if (current != value)
                {
                    current = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}
