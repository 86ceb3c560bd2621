// Stand-in for Supyrb.AdaptingEventSystemDragThreshold (Supyrb package).
using UnityEngine.EventSystems;

namespace Supyrb
{
    public static class AdaptingEventSystemDragThreshold
    {
        public static float GetTreshold()
        {
            EventSystem current = EventSystem.current;
            return current != null ? current.pixelDragThreshold : 10f;
        }
    }
}
