/*
 * Sets the cursor to itsTargetType when the pointer enters this object, and back to index 0 when
 * it leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MouseClickReceiver : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public int  itsTargetType = 0;

    public void OnPointerEnter(PointerEventData theData)
    {
        MouseClickDispatcher.ShowCursor(itsTargetType);
    }
    public void OnPointerExit(PointerEventData theData)
    {
        MouseClickDispatcher.ShowCursor(0);
    }
}
