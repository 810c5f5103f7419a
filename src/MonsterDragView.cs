/*
 * Provides a base drag handler that only tracks whether a drag is in progress. Subclasses can
 * override the virtual hooks. The empty pointer handlers exist to satisfy their interfaces.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class MonsterDragView : MonoBehaviour, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler
{
    private GameObject draggingObject;
    private List<GameObject> draggingList;

    private bool isDrag = false;

    public void OnPointerUp(PointerEventData e)
    {

    }

    public void OnPointerDown(PointerEventData e)
    {

    }

    public virtual void OnBeginDrag(PointerEventData e)
    {
        this.isDrag = true;
    }

    public virtual void OnDrag(PointerEventData e)
    {

    }

    public virtual void OnEndDrag(PointerEventData e)
    {
        this.isDrag = false;
    }
}
