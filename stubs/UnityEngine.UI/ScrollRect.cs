// Stand-in for UnityEngine.UI.ScrollRect (Unity UI): a vertical position and its change event; nothing scrolls on screen.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : MonoBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField] private RectTransform contentValue;
        [SerializeField] private float verticalPosition = 1f;
        [SerializeField] private ScrollRectEvent onValueChangedValue = new ScrollRectEvent();

        public RectTransform content
        {
            get { return contentValue; }
            set { contentValue = value; }
        }

        public ScrollRectEvent onValueChanged
        {
            get { return onValueChangedValue; }
            set { onValueChangedValue = value; }
        }

        public float verticalNormalizedPosition
        {
            get { return verticalPosition; }
            set
            {
                if (verticalPosition != value)
                {
                    verticalPosition = value;
                    onValueChangedValue.Invoke(new Vector2(0f, value));
                }
            }
        }
    }
}
