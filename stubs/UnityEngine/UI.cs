// A plain stand-in for the Unity engine's UI components and event system: only what the scripts
// in src/ call, holding their values for the host to show and to set as a user would.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.black;
        public int fontSize = 14;
    }

    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Shadow : Behaviour
    {
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call)
            {
                listeners.Add(call);
            }

            public void Invoke()
            {
                foreach (Action call in listeners.ToList())
                    call();
            }
        }

        /// <summary>A clone gets its own onClick, with no listeners.</summary>
        internal override Component Copy()
        {
            Button copy = (Button)base.Copy();
            copy.onClick = new ButtonClickedEvent();
            return copy;
        }
    }

    public class InputField : Behaviour
    {
        public string text = "";

        /// <summary>Selects the field.</summary>
        public void ActivateInputField()
        {
            EventSystem.current.currentSelectedGameObject = gameObject;
        }
    }

    public class Dropdown : Behaviour
    {
        public List<OptionData> options = new List<OptionData>();
        /// <summary>
        /// A plain field in this stub, unlike Unity, whose setter clamps the value to the options
        /// and raises onValueChanged.
        /// </summary>
        public int value;

        public class OptionData
        {
            public string text;

            public OptionData(string text)
            {
                this.text = text;
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        /// <summary>
        /// This stub always has one shared instance, unlike Unity, where current is the scene's
        /// active EventSystem and is null when there is none.
        /// </summary>
        public static EventSystem current = new EventSystem();

        public GameObject currentSelectedGameObject;
    }

    public class PointerEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
