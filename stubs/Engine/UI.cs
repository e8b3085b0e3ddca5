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
        // Like a tap: a button that is inactive or disabled takes no click.
        public static void Click(GameObject button)
        {
            var b = button.GetComponent<Button>();
            if (!button.activeInHierarchy || !b.enabled)
            {
                Debug.LogWarning($"{button.name} can't be clicked now");
                return;
            }
            EventSystem.current.currentSelectedGameObject = button;
            b.onClick.Invoke();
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

    public class EventTrigger : MonoBehaviour
    {
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
    }
}
