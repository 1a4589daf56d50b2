using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// On-screen stick: joydelta is the finger's offset from the control's centre (x sideways, z
/// forward), at most 1 long, and zero once released.
/// </summary>
public class Joystick : MonoBehaviour, IDragHandler, IEndDragHandler {

    public Vector3 joydelta;

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 offset = eventData.position - (Vector2)transform.position;
        joydelta = Vector3.ClampMagnitude(new Vector3(offset.x, 0, offset.y), 1);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        joydelta = Vector3.zero;
    }
}
