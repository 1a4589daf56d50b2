using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Look pad: x and y are the finger's movement in this frame, 0 once it stops or lifts.
/// </summary>
public class TouchPad : MonoBehaviour, IDragHandler, IEndDragHandler {

    public float x;
    public float y;

    public void OnDrag(PointerEventData eventData)
    {
        x = eventData.delta.x;
        y = eventData.delta.y;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        x = 0;
        y = 0;
    }

    // Runs after every Update has read this frame's movement.
    void LateUpdate()
    {
        x = 0;
        y = 0;
    }
}
