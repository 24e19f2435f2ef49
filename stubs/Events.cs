// Stand-in for Unity's events (UnityEngine.Events), its EventSystem (UnityEngine.EventSystems: taps
// reach pointer handlers, EventTrigger entries and Button.onClick) and the editor's wiring of
// persistent listeners (UnityEditor.Events), which the host uses to wire buttons as the editor would.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Unity's PersistentListenerMode also has Void, Float, String and Bool; this stub has only
    /// these three modes.
    /// </summary>
    public enum PersistentListenerMode { EventDefined, Object, Int }

    /// <summary>
    /// A listener wired in the editor: kept through Instantiate, its target remapped to the copy.
    /// It passes the event's argument, or a static argument set in the Inspector.
    /// </summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public PersistentListenerMode mode;
        public Object objectArgument;
        public int intArgument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        public int GetPersistentEventCount() { return m_PersistentCalls.Count; }

        internal void AddPersistentListener(PersistentCall call)
        {
            m_PersistentCalls.Add(call);
        }

        protected void InvokePersistent(object argument, bool hasArgument)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                if (call.target == null) continue;
                object value = call.mode == PersistentListenerMode.Object ? call.objectArgument
                    : call.mode == PersistentListenerMode.Int ? (object)call.intArgument : argument;
                bool withArgument = hasArgument || call.mode != PersistentListenerMode.EventDefined;
                for (Type t = call.target.GetType(); t != null; t = t.BaseType)
                {
                    MethodInfo m = FindMethod(t, call.methodName, withArgument);
                    if (m == null) continue;
                    Engine.Invoke(m, call.target, m.GetParameters().Length == 1 ? new[] { value } : null);
                    break;
                }
            }
        }

        private static MethodInfo FindMethod(Type t, string name, bool hasArgument)
        {
            MethodInfo fallback = null;
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (m.Name != name) continue;
                int count = m.GetParameters().Length;
                if (count == (hasArgument ? 1 : 0)) return m;
                if (count == 0) fallback = m;
            }
            return fallback;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] private List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke()
        {
            InvokePersistent(null, false);
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] private List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0, true);
            foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0);
        }
    }
}

namespace UnityEditor.Events
{
    /// <summary>The editor's wiring of a persistent listener (the Inspector's event list).</summary>
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEventBase unityEvent, UnityAction call)
        {
            unityEvent.AddPersistentListener(Call(call, PersistentListenerMode.EventDefined));
        }

        public static void AddPersistentListener<T0>(UnityEventBase unityEvent, UnityAction<T0> call)
        {
            unityEvent.AddPersistentListener(Call(call, PersistentListenerMode.EventDefined));
        }

        public static void AddObjectPersistentListener<T>(UnityEventBase unityEvent, UnityAction<T> call, T argument) where T : UnityEngine.Object
        {
            PersistentCall persistent = Call(call, PersistentListenerMode.Object);
            persistent.objectArgument = argument;
            unityEvent.AddPersistentListener(persistent);
        }

        public static void AddIntPersistentListener(UnityEventBase unityEvent, UnityAction<int> call, int argument)
        {
            PersistentCall persistent = Call(call, PersistentListenerMode.Int);
            persistent.intArgument = argument;
            unityEvent.AddPersistentListener(persistent);
        }

        private static PersistentCall Call(Delegate call, PersistentListenerMode mode)
        {
            return new PersistentCall { target = (UnityEngine.Object)call.Target, methodName = call.Method.Name, mode = mode };
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class BaseEventData
    {
        public GameObject selectedObject;
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public GameObject pointerPress;
    }

    /// <summary>
    /// Unity's EventTriggerType also has drag, drop, scroll, select, submit and cancel types; this
    /// stub keeps only the pointer ones.
    /// </summary>
    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick }

    public class EventTrigger : MonoBehaviour
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        internal bool Raise(EventTriggerType type, BaseEventData data)
        {
            bool raised = false;
            foreach (Entry entry in triggers.ToArray())
            {
                if (entry.eventID != type) continue;
                entry.callback.Invoke(data);
                raised = true;
            }
            return raised;
        }
    }

    /// <summary>
    /// Taps from the host: pointer-down, pointer-up, then click reach the first object up the
    /// hierarchy that handles each, as Unity's EventSystem sends them. An exception in a handler
    /// is logged and the tap goes on.
    /// </summary>
    public static class EventSystem
    {
        /// <summary>
        /// Unity has no static EventSystem with a Tap method; its EventSystem is a component fed by
        /// input modules. Here down, up and click are all sent in one call to the same target,
        /// whereas Unity sends the click only if the release lands on the pressed object.
        /// </summary>
        public static void Tap(GameObject target, Vector2 screenPosition)
        {
            PointerEventData data = new PointerEventData { position = screenPosition, pointerPress = target, selectedObject = target };
            Send(target, EventTriggerType.PointerDown, data);
            Send(target, EventTriggerType.PointerUp, data);
            Send(target, EventTriggerType.PointerClick, data);
        }

        private static void Send(GameObject target, EventTriggerType type, PointerEventData data)
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                if (t.gameObject.activeInHierarchy && Handle(t.gameObject, type, data)) return;
            }
        }

        private static bool Handle(GameObject go, EventTriggerType type, PointerEventData data)
        {
            bool handled = false;
            foreach (Component c in go.GetComponents<Component>())
            {
                Behaviour behaviour = c as Behaviour;
                if (behaviour != null && !behaviour.enabled) continue;
                try
                {
                    if (type == EventTriggerType.PointerDown && c is IPointerDownHandler) { ((IPointerDownHandler)c).OnPointerDown(data); handled = true; }
                    if (type == EventTriggerType.PointerUp && c is IPointerUpHandler) { ((IPointerUpHandler)c).OnPointerUp(data); handled = true; }
                    if (type == EventTriggerType.PointerClick && c is IPointerClickHandler) { ((IPointerClickHandler)c).OnPointerClick(data); handled = true; }
                    // Unity's EventTrigger implements every pointer handler interface, so an
                    // object carrying one stops the event there even when no entry matches. Here
                    // Raise gives false without a matching entry, and the event goes on up to the
                    // parents.
                    if (c is EventTrigger) handled |= ((EventTrigger)c).Raise(type, data);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    handled = true;
                }
            }
            return handled;
        }
    }
}
