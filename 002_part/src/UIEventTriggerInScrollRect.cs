using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// UIEventTrigger for items inside a ScrollRect: drags also go on to the ScrollRect above the
/// item (to its drag handlers, if it has any), so the list still scrolls when a drag starts on an
/// item.
/// </summary>
public class UIEventTriggerInScrollRect : UIEventTrigger
{
    public static new UIEventTriggerInScrollRect Get(GameObject go)
    {
        UIEventTriggerInScrollRect trigger = go.GetComponent<UIEventTriggerInScrollRect>();
        if (trigger == null)
        {
            trigger = go.AddComponent<UIEventTriggerInScrollRect>();
        }
        return trigger;
    }

    public static new UIEventTriggerInScrollRect Get(Component component)
    {
        return Get(component.gameObject);
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        IBeginDragHandler handler = ParentScrollRect() as IBeginDragHandler;
        if (handler != null)
        {
            handler.OnBeginDrag(eventData);
        }
    }

    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
        IDragHandler handler = ParentScrollRect() as IDragHandler;
        if (handler != null)
        {
            handler.OnDrag(eventData);
        }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        IEndDragHandler handler = ParentScrollRect() as IEndDragHandler;
        if (handler != null)
        {
            handler.OnEndDrag(eventData);
        }
    }

    private ScrollRect ParentScrollRect()
    {
        Transform parent = transform.parent;
        return parent == null ? null : parent.gameObject.GetComponentInParent<ScrollRect>();
    }
}
