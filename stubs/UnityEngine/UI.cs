// Stand-in for the Unity engine (not Unity's code): the UI components and events that the game
// calls. A disabled button or toggle ignores a press; sliders clamp; toggles of a group exclude
// each other.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// A call wired in a view: a method of an object by name, as the inspector stores it, so a copy
    /// made by Instantiate calls the copied object.
    /// </summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;

        internal void Invoke(object[] args)
        {
            var method = target.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
                .First(m => m.Name == methodName && m.GetParameters().Length <= args.Length);
            method.Invoke(target, args.Take(method.GetParameters().Length).ToArray());
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        List<PersistentCall> persistentCalls = new List<PersistentCall>();

        public void AddPersistentListener(Object target, string methodName)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        protected void InvokePersistent(params object[] args)
        {
            foreach (var call in persistentCalls.ToArray())
            {
                if (call.target != null) call.Invoke(args);
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke()
        {
            InvokePersistent();
            foreach (var call in listeners.ToArray()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            foreach (var call in listeners.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public string sortingLayerName;
        public int sortingOrder;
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
        public float fillAmount = 1f;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        public SliderEvent onValueChanged = new SliderEvent();
        float min;
        float max = 1f;
        float current;

        public float minValue
        {
            get { return min; }
            set { min = value; Set(current); }
        }

        public float maxValue
        {
            get { return max; }
            set { max = value; Set(current); }
        }

        /// <summary>
        /// Clamped to minValue..maxValue; onValueChanged fires only on a change.
        /// </summary>
        public float value
        {
            get { return current; }
            set { Set(value); }
        }

        void Set(float v)
        {
            v = Math.Clamp(v, min, Math.Max(min, max));
            if (v == current) return;
            current = v;
            onValueChanged.Invoke(v);
        }
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();
        ToggleGroup toggleGroup;
        bool on;

        public ToggleGroup group
        {
            get { return toggleGroup; }
            // Unlike Unity, which unregisters a toggle from its old group, a toggle moved to
            // another group stays in the old group's list. Assigning the same group twice also
            // adds it twice.
            set
            {
                toggleGroup = value;
                if (value != null)
                {
                    value.toggles.Add(this);
                    if (on) value.NotifyToggleOn(this);
                }
            }
        }

        /// <summary>
        /// Turning one on turns the others of its group off first; the same value fires nothing.
        /// </summary>
        public bool isOn
        {
            get { return on; }
            // Unlike Unity, whose group by default refuses to switch off its last toggle that is
            // on, setting isOn to false here always leaves the toggle off, even in a group.
            set
            {
                if (on == value) return;
                on = value;
                if (on && toggleGroup != null) toggleGroup.NotifyToggleOn(this);
                onValueChanged.Invoke(on);
            }
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (var other in toggles.ToArray())
            {
                if (other != toggle && other != null) other.isOn = false;
            }
        }
    }
}
