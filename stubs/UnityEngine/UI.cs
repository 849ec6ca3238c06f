// Stand-in for the Unity engine: UI controls, events and pointer events (nothing is drawn).
using System;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        Action itsListeners;
        public void AddListener(Action theCall) { itsListeners += theCall; }
        public void Invoke() { itsListeners?.Invoke(); }
    }

    public class UnityEvent<T>
    {
        Action<T> itsListeners;
        public void AddListener(Action<T> theCall) { itsListeners += theCall; }
        public void Invoke(T theValue) { itsListeners?.Invoke(theValue); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData theData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData theData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData theData); }
}

namespace UnityEngine.Audio
{
    // The scripts import this namespace and call nothing in it.
    internal class AudioMixer { }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        protected bool IsClickable => interactable && gameObject.activeInHierarchy;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public readonly UnityEvent onClick = new UnityEvent();
        public void OnPointerClick(PointerEventData theData) { if (IsClickable) onClick.Invoke(); }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public readonly UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        bool itsValue;
        public bool isOn
        {
            get => itsValue;
            set { if (itsValue != value){ itsValue = value; onValueChanged.Invoke(value); } }
        }
        public void SetIsOnWithoutNotify(bool theValue) { itsValue = theValue; }
        public void OnPointerClick(PointerEventData theData) { if (IsClickable) isOn = !isOn; }
    }

    public class Slider : Selectable
    {
        public readonly UnityEvent<float> onValueChanged = new UnityEvent<float>();
        /// <summary>
        /// These are plain fields, so changing them does not re-clamp the current value, unlike
        /// Unity, whose setters clamp value to the new range.
        /// </summary>
        public float minValue = 0.0f, maxValue = 1.0f;
        float itsValue;
        public float value
        {
            get => itsValue;
            set { float v = Math.Clamp(value, minValue, maxValue); if (itsValue != v){ itsValue = v; onValueChanged.Invoke(v); } }
        }
        public void SetValueWithoutNotify(float theValue) { itsValue = Math.Clamp(theValue, minValue, maxValue); }
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    }
}
