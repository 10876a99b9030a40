// Stand-in for Unity's UI components and events, with the members the scripts use.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> mListeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { mListeners.Add(call); }
        public void RemoveAllListeners() { mListeners.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction call in mListeners.ToArray())
                call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic { }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Image image;
        public UnityEvent onClick = new UnityEvent();
    }

    /// <summary>
    /// The value is kept within minValue..maxValue.
    /// </summary>
    public class Slider : Behaviour
    {
        public float minValue = 0, maxValue = 1;
        [SerializeField] float mValue;

        public float value { get { return mValue; } set { mValue = Mathf.Clamp(value, minValue, maxValue); } }
    }

    /// <summary>
    /// verticalNormalizedPosition is 1 at the top and 0 at the bottom.
    /// </summary>
    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition = 1;
    }
}
