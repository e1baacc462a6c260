/*
 * Scales the EventSystem pixel drag threshold by Screen.dpi over basePPI, never lowering it: 10 px
 * at 288 dpi becomes 30.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragThresholdUtil : MonoBehaviour
{
    public float basePPI = 96f;

    // Use this for initialization
    void Start()
    {
        int normalThreshold = EventSystem.current.pixelDragThreshold;
        EventSystem.current.pixelDragThreshold = Mathf.Max(normalThreshold, (int)((normalThreshold * Screen.dpi) / basePPI));
    }
}
