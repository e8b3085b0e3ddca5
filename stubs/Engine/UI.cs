// Stands in for Unity's UI: texts, images, sliders, buttons with click events, the event system,
// pointer triggers and the canvas; state holders, nothing drawn. Engine.Click is the host's click.
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public int targetDisplay;
    }

    public static partial class Engine
    {
        // Like a tap: a button that is inactive, disabled or under a disabled canvas takes no click.
        public static void Click(GameObject button)
        {
            var b = button.GetComponent<Button>();
            if (!Reachable(button, b.enabled))
                return;
            EventSystem.current.currentSelectedGameObject = button;
            b.onClick.Invoke();
        }

        // A touch pressed on (down) or lifted from a button's pointer triggers.
        public static void Press(GameObject button, bool down)
        {
            if (!Reachable(button))
                return;
            foreach (var t in button.GetComponents<EventTrigger>())
                if (down) t.OnPointerDown(new PointerEventData(EventSystem.current));
                else t.OnPointerUp(new PointerEventData(EventSystem.current));
        }

        static bool Reachable(GameObject button, bool enabled = true)
        {
            var canvas = button.GetComponentInParent<Canvas>();
            if (enabled && button.activeInHierarchy && (canvas == null || canvas.enabled))
                return true;
            Debug.LogWarning($"{button.name} can't be clicked now");
            return false;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke()
        {
            foreach (var c in calls.ToArray()) c();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Slider : MonoBehaviour
    {
        public float value;
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new();
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        static EventSystem cur;
        public static EventSystem current => cur ? cur : cur = new EventSystem();
        public GameObject currentSelectedGameObject { get; set; }
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }

    public enum EventTriggerType { PointerDown, PointerUp }

    // Runs the handlers a scene wires to each pointer event.
    public class EventTrigger : MonoBehaviour
    {
        public class Entry
        {
            public EventTriggerType eventID;
            public Events.UnityEvent callback = new();
        }

        public List<Entry> triggers = new();
        public virtual void OnPointerDown(PointerEventData eventData) => Run(EventTriggerType.PointerDown);
        public virtual void OnPointerUp(PointerEventData eventData) => Run(EventTriggerType.PointerUp);

        void Run(EventTriggerType id)
        {
            foreach (var e in triggers)
                if (e.eventID == id) e.callback.Invoke();
        }
    }
}
