/*
 * Extends the UGUI Button with a press-scale effect and a red dot badge. On pointer down, if
 * scaling is not ignored and the button is interactable, the current scale is stored once and the
 * pressed scale is applied. Pointer up restores the stored scale. The redPoint property shows or
 * hides a child named "redPointImage". It creates that child as a small red square the first time
 * it is shown.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class UIButton : Button
{
    //按钮是否禁用点击缩放
    public bool ignoreTouchedScale { get; set; }

    //按下的缩放值
    float _touchScale = 0;
    public float touchedScale
    {
        get
        {
            return _touchScale;
        }

        set
        {
            _touchScale = value;
        }
    }

    /// <summary>
    /// -Vector3.one means "not captured yet". A button whose real scale is (-1,-1,-1) is therefore
    /// captured again on every press.
    /// </summary>
    Vector3 _presetScale = -Vector3.one;
    Vector3 _downScale = Vector3.one;


    protected override void Awake()
    {
        base.Awake();
        touchedScale = 1.1f;
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);

        if (!ignoreTouchedScale && interactable)
        {
            // Captured only on the first press. For example, scale 2 gives a pressed scale of 2 ×
            // 1.1 = 2.2, and later scale changes made elsewhere are not picked up.
            if (_presetScale == -Vector3.one)
            {
                _presetScale = gameObject.transform.localScale;
                _downScale = _presetScale * touchedScale;
            }
            gameObject.transform.localScale = _downScale;
        }
    }



    /// <summary>
    /// 鼠标释放响应
    /// </summary>
    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        if (!ignoreTouchedScale && interactable)
        {
            // Restores only if nothing else changed the scale while it was pressed.
            if (gameObject.transform.localScale == _downScale)
            {
                gameObject.transform.localScale = _presetScale;
            }
        }

    }

    public void SetSpriteSwapTransition(Sprite highlightedSprite, Sprite pressedSprite, Sprite disabledSprite)
    {
        // A fresh SpriteState replaces the old one, so any sprite not passed here is null.
        this.transition = Transition.SpriteSwap;
        SpriteState state = new SpriteState();
        state.highlightedSprite = highlightedSprite;
        state.pressedSprite = pressedSprite;
        state.disabledSprite = disabledSprite;
        this.spriteState = state; 
    }
    [SerializeField]
    public Text buttonText;

    /// <summary>
    /// The getter returns the field as is. Only the setter syncs the child, so writing _isRedPoint
    /// directly does not change what is shown.
    /// </summary>
    public bool redPoint
    {
        get
        {
            return _isRedPoint;
        }

        set
        {
            _isRedPoint = value;
            if (_isRedPoint)
            {
                SetRedPointVisible();
            }
            else
            {
                SetRedPointInvisible();
            }
        }

    }

    [SerializeField]
    public bool _isRedPoint = false;

    Transform _redPointImage;
    private void SetRedPointVisible()
    {
        // The child is looked up by name each time, so one added in the editor is reused instead
        // of duplicated.
        _redPointImage = transform.Find("redPointImage");
        if (_redPointImage == null)
        {
            GameObject go = new GameObject("redPointImage");
            go.transform.SetParent(transform, false);
            var redImage = go.AddComponent<Image>();
            redImage.color = Color.red;
            
            // Adding the Image gives the object a RectTransform, which is fetched here.
            _redPointImage = go.GetComponent<RectTransform>();
            RectTransform rect = _redPointImage.GetComponent<RectTransform>();
            // Both anchors sit at the top-right corner with a centred pivot, so the 20-unit dot is
            // centred on that corner.
            rect.anchorMax = Vector2.one;
            rect.anchorMin = Vector2.one;
            rect.pivot = Vector2.one * 0.5f;
            rect.anchoredPosition = Vector3.zero;
            rect.sizeDelta = Vector2.one * 20.0f;
            _redPointImage.gameObject.SetActive(true);
        }
        else
        {
            _redPointImage.gameObject.SetActive(true);
        }
    }

    private void SetRedPointInvisible()
    {
        // If no child exists, there is nothing to hide.
        _redPointImage = transform.Find("redPointImage");
        if(_redPointImage==null)
        {
            return;
        }
        else
        {
            _redPointImage.gameObject.SetActive(false);
        }
    }
}
