// A stand-in for the Unity engine (UnityEngine.UI): texts, sliders and buttons that hold their values.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Slider : Component
    {
        float current;
        /// <summary>
        /// Always clamps to 0..1; Unity clamps to minValue..maxValue, defaulting to 0..1.
        /// </summary>
        public float value { get => current; set => current = Mathf.Clamp(value, 0, 1); }
    }

    public class Button : Component
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<System.Action> calls = new List<System.Action>();
            public void AddListener(System.Action call) => calls.Add(call);
            public void Invoke() => calls.ForEach(call => call());
        }
    }
}
