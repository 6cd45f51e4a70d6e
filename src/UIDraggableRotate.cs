/*
 * Turns the preview model (target) around its Y axis while the user drags across the preview
 * area: degreesPerPixel degrees for each pixel of horizontal movement, dragging left turns it left.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIDraggableRotate : MonoBehaviour, IBeginDragHandler, IDragHandler
{
    public Transform target;
    public float degreesPerPixel = 0.5f;

    Vector2 _lastPos;

    public void OnBeginDrag(PointerEventData eventData)
    {
        _lastPos = eventData.position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        float dx = eventData.position.x - _lastPos.x;
        _lastPos = eventData.position;
        if (target != null)
        {
            target.Rotate(0f, -dx * degreesPerPixel, 0f);
        }
    }
}
