using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Passes the drags on its UI node to OnDragEvent.
/// </summary>
public class UiDragListener : MonoBehaviour, IDragHandler
{
    public delegate void OnDragEventHandle(Vector2 delta);
    public event OnDragEventHandle OnDragEvent;

    /// <summary>
    /// Returns the listener already on the object if there is one.
    /// </summary>
    public static UiDragListener BuildBind(GameObject obj)
    {
        UiDragListener listener = obj.GetComponent<UiDragListener>();
        if (listener != null)
        {
            return listener;
        }
        return obj.AddComponent<UiDragListener>();
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (OnDragEvent != null)
        {
            OnDragEvent(eventData.delta);
        }
    }
}
