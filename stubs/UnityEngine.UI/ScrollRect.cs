// Stand-in for UnityEngine.UI.ScrollRect (Unity UI): a vertical position and its change event, kept in place as content grows below; nothing scrolls on screen.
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
        private int contentSize;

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

        /// <summary>The content's height is taken as its count of active children: as it grows, the distance scrolled from the top stays.</summary>
        private void LateUpdate()
        {
            int size = 0;
            if (contentValue != null)
            {
                foreach (Transform child in contentValue)
                {
                    size += child.gameObject.activeSelf ? 1 : 0;
                }
            }
            if (contentSize > 0 && size > contentSize)
            {
                verticalNormalizedPosition = Mathf.Clamp01(1f - (1f - verticalPosition) * contentSize / size);
            }
            contentSize = size;
        }
    }
}
