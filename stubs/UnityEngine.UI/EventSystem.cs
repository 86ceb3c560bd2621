// Stand-in for UnityEngine.EventSystems.EventSystem (Unity UI).
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        [SerializeField] private int dragThreshold = 10;

        public static EventSystem current { get; set; }

        public int pixelDragThreshold
        {
            get { return dragThreshold; }
            set { dragThreshold = value; }
        }

        private void OnEnable()
        {
            current = this;
        }

        private void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
        }
    }
}
