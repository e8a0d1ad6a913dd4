/*
 * Scales the event system's drag threshold by screen density, never lowering it below the default.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragThresholdUtil : MonoBehaviour
{
    void Start()
    {
        int defaultThreshold = EventSystem.current.pixelDragThreshold;

        EventSystem.current.pixelDragThreshold = Mathf.Max(defaultThreshold, (int)(defaultThreshold * Screen.dpi / 160f));
    }
}
