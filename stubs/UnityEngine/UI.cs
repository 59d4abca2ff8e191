// Stand-in for the Unity engine: UI components as plain data (UnityEngine.UI) and UnityEvent (UnityEngine.Events).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        float m_FillAmount = 1;

        public Sprite sprite { get; set; }

        // Clamped to 0..1.
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Button : MonoBehaviour
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        // A click is onClick.Invoke().
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    [RequireComponent(typeof(RectTransform))]
    public class Slider : MonoBehaviour
    {
        float m_Value;

        // Clamped to 0..1 (the default minValue..maxValue).
        public float value { get => m_Value; set => m_Value = Mathf.Clamp01(value); }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    // Listeners added at run time; a copy made by Instantiate starts without them.
    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);

        public void Invoke()
        {
            foreach (var call in calls.ToArray())
                call();
        }
    }
}
