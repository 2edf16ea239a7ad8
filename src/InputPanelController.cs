/*
 * Forwards pointer input on this UI panel to static events: the press as a world position, and
 * each drag step and the drag's end as DragData.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InputPanelController : BaseMonoBehaviour, IPointerDownHandler, IDragHandler, IEndDragHandler
{
    public delegate void PointerDownEventHandler(Vector2 position);
    public delegate void DragHandlerEventHandler(DragData dragData);
    public delegate void EndDragHandlerEventHandler(DragData dragData);

    /// <summary>
    /// Starting with empty delegates lets the events be raised with no null check; being static,
    /// they are shared by all panels, so subscribers should unsubscribe.
    /// </summary>
    public static event PointerDownEventHandler PointerDownEvent = delegate { };
    public static event DragHandlerEventHandler DragHandlerEvent = delegate { };
    public static event EndDragHandlerEventHandler EndDragHandlerEvent = delegate { };

    public void OnPointerDown(PointerEventData pointerEventData)
    {
        // ScreenToWorldPoint uses the main camera, and the result is narrowed to two dimensions.
        PointerDownEvent(Camera.main.ScreenToWorldPoint(pointerEventData.position));
    }
    public void OnDrag(PointerEventData eventData)
    {
        // pressPosition is where the press began, so each DragData spans the whole drag so far,
        // not the last frame's movement.
        DragData dragData = new DragData(eventData.pressPosition, eventData.position);

        DragHandlerEvent(dragData);
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        DragData dragData = new DragData(eventData.pressPosition, eventData.position);

        EndDragHandlerEvent(dragData);
    }
}
