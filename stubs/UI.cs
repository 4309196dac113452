// Stand-in for the Unity engine's UI widgets (UnityEngine.UI), pointer-event interfaces
// (UnityEngine.EventSystems) and UnityEvent (UnityEngine.Events), with the behaviour the game's
// scripts rely on. The host delivers the pointer events.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase Copy();
    }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
                call();
        }

        internal override UnityEventBase Copy()
        {
            return new UnityEvent { calls = new List<UnityAction>(calls) };
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            calls.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray())
                call(arg0);
        }

        internal override UnityEventBase Copy()
        {
            return new UnityEvent<T0> { calls = new List<UnityAction<T0>>(calls) };
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        public override string ToString()
        {
            return "enabled=" + enabled + " color=" + color;
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "sprite={0} fill={1:F2} {2}", sprite == null ? "" : sprite.name, fillAmount, base.ToString());
        }
    }

    public class Text : Graphic
    {
        public string text = string.Empty;

        public override string ToString()
        {
            return "\"" + text + "\" " + base.ToString();
        }
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;

        public override string ToString()
        {
            return "interactable=" + interactable;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public UnityEvent onClick = new UnityEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && isActiveAndEnabled)
                onClick.Invoke();
        }
    }

    public class ToggleGroup : Behaviour
    {
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        bool m_IsOn;

        public ToggleGroup group;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        /// <summary>A change fires onValueChanged; turning one on turns the rest of its group off.</summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                    return;
                m_IsOn = value;
                // Group members are found by scanning every object, and turning this toggle off is
                // always allowed. Unity's Toggle keeps a toggle on when its group does not allow
                // switching off and no other toggle is on.
                if (value && group != null)
                    foreach (Toggle other in Engine.objects.SelectMany(o => o.GetComponents<Toggle>()).Where(t => t.group == group && t != this))
                        other.isOn = false;
                onValueChanged.Invoke(value);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // A group keeps one toggle on, so clicking the one that is on changes nothing.
            if (interactable && isActiveAndEnabled && !(m_IsOn && group != null))
                isOn = !isOn;
        }

        public override string ToString()
        {
            return "isOn=" + isOn + " " + base.ToString();
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        int m_Value;

        public List<OptionData> options = new List<OptionData>();
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        public int value
        {
            get { return m_Value; }
            set
            {
                // The value is stored as given. Unity's Dropdown clamps it to the range of
                // options, whereas here an index past the list makes ToString throw.
                if (m_Value == value)
                    return;
                m_Value = value;
                onValueChanged.Invoke(value);
            }
        }

        public override string ToString()
        {
            return "value=" + value + " (" + options[value].text + ")";
        }
    }

    public class InputField : Selectable
    {
        string m_Text = string.Empty;

        public UnityEvent<string> onValueChanged = new UnityEvent<string>();

        public string text
        {
            get { return m_Text; }
            set
            {
                if (m_Text == value)
                    return;
                m_Text = value;
                onValueChanged.Invoke(value);
            }
        }

        public override string ToString()
        {
            return "\"" + text + "\"";
        }
    }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition;
    }
}
