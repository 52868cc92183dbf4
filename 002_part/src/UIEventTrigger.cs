using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Pointer events of one GameObject as delegates: onClick on a tap (not after a long press),
/// onLongClick once the pointer has been held LONG_CLICK_TIME seconds, onUp on release, and the
/// drag begin and end. A disabled trigger receives nothing. A click also plays the object's click
/// sound (SoundManager.Binder).
/// </summary>
public class UIEventTrigger : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public delegate void VoidDelegate(GameObject go);

    public delegate void PointerDelegate(GameObject go, PointerEventData eventData);

    public const float LONG_CLICK_TIME = 0.5f;

    public VoidDelegate onClick;
    public VoidDelegate onLongClick;
    public VoidDelegate onUp;
    public PointerDelegate onBeginDrag;
    public PointerDelegate onEndDrag;

    private bool _pressed;
    private float _pressTime;
    private bool _longClicked;

    /// <summary>
    /// The trigger of go, added when it has none.
    /// </summary>
    public static UIEventTrigger Get(GameObject go)
    {
        UIEventTrigger trigger = go.GetComponent<UIEventTrigger>();
        if (trigger == null)
        {
            trigger = go.AddComponent<UIEventTrigger>();
        }
        return trigger;
    }

    public static UIEventTrigger Get(Component component)
    {
        return Get(component.gameObject);
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        _pressed = true;
        _pressTime = Time.time;
        _longClicked = false;
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        _pressed = false;
        if (onUp != null)
        {
            onUp(gameObject);
        }
    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        if (_longClicked)
        {
            return;
        }
        Game.SoundManager.PlaySound(Game.SoundManager.Binder.GetClickSound(gameObject));
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    public virtual void OnBeginDrag(PointerEventData eventData)
    {
        // A drag is not a long press.
        _pressed = false;
        if (onBeginDrag != null)
        {
            onBeginDrag(gameObject, eventData);
        }
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
    }

    public virtual void OnEndDrag(PointerEventData eventData)
    {
        if (onEndDrag != null)
        {
            onEndDrag(gameObject, eventData);
        }
    }

    private void Update()
    {
        if (_pressed && !_longClicked && Time.time - _pressTime >= LONG_CLICK_TIME)
        {
            _longClicked = true;
            if (onLongClick != null)
            {
                onLongClick(gameObject);
            }
        }
    }
}
