// Stand-in for the Unity UI components (UnityEngine.UI) and the UI-side engine components Canvas,
// CanvasGroup and Animator (headless): plain stored values, with the rules the game relies on
// (Slider clamps its value, InputField limits its text and reports real changes, Text estimates
// its preferred height). Nothing is drawn.

namespace UnityEngine.UI
{
    using System;
    using System.Text.RegularExpressions;
    using System.Collections.Generic;
    using UnityEngine.EventSystems;
    using UnityEngine.Events;

    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] Material m_Material;
        [SerializeField] bool m_RaycastTarget = true;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public virtual Material material
        {
            get { return m_Material; }
            set { m_Material = value; }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        /// <summary>Fades the renderer's alpha (not color) in Unity; nothing is rendered here.</summary>
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
        }

        public virtual void SetMaterialDirty()
        {
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        /// <summary>sizeDelta becomes the sprite's size.</summary>
        public virtual void SetNativeSize()
        {
            var rect = transform as RectTransform;
            if (m_Sprite != null && rect != null)
            {
                rect.sizeDelta = m_Sprite.rect.size;
            }
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        [SerializeField] Font m_Font;
        [SerializeField] int m_FontSize = 14;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public Font font
        {
            get { return m_Font; }
            set { m_Font = value; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }

        /// <summary>
        /// An estimate: each line is 1.2 x fontSize high; a character is 0.5 x fontSize wide, and
        /// lines wrap at the rect's width; rich-text tags do not count. 0 for empty text.
        /// </summary>
        public virtual float preferredHeight
        {
            get
            {
                if (string.IsNullOrEmpty(m_Text))
                {
                    return 0f;
                }
                var rect = transform as RectTransform;
                float width = rect != null ? rect.rect.width : 0f;
                float charWidth = m_FontSize * 0.5f;
                int lines = 0;
                foreach (var line in Regex.Replace(m_Text, "<[^>]*>", "").Split('\n'))
                {
                    int perLine = width > charWidth ? (int)(width / charWidth) : int.MaxValue;
                    lines += Math.Max(1, (line.Length + perLine - 1) / perLine);
                }
                return lines * m_FontSize * 1.2f;
            }
        }
    }

    [Serializable]
    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
        public Sprite disabledSprite { get; set; }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public enum Transition
        {
            None,
            ColorTint,
            SpriteSwap,
            Animation
        }

        [SerializeField] bool m_Interactable = true;
        [SerializeField] Transition m_Transition = Transition.ColorTint;
        [SerializeField] SpriteState m_SpriteState;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public Transition transition
        {
            get { return m_Transition; }
            set { m_Transition = value; }
        }

        public SpriteState spriteState
        {
            get { return m_SpriteState; }
            set { m_SpriteState = value; }
        }

        /// <summary>
        /// These handlers are empty here, so pressing changes no state. Unity's Selectable tracks
        /// its pressed state and plays its transition.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }
    }

    public class Button : Selectable
    {
    }

    public class Toggle : Selectable
    {
    }

    public class Slider : Selectable
    {
        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] float m_Value;

        /// <summary>Clamped to [minValue, maxValue].</summary>
        public virtual float value
        {
            get { return m_Value; }
            // No change event is raised and the value is never rounded here. Unity's Slider
            // invokes onValueChanged on a change and rounds when wholeNumbers is set.
            set { m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue); }
        }

        public float minValue
        {
            get { return m_MinValue; }
            set
            {
                m_MinValue = value;
                this.value = m_Value;
            }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set
            {
                m_MaxValue = value;
                this.value = m_Value;
            }
        }
    }

    public class ScrollRect : UIBehaviour
    {
        [SerializeField] RectTransform m_Content;
        [SerializeField] float m_VerticalNormalizedPosition = 1f;
        [SerializeField] float m_HorizontalNormalizedPosition;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        /// <summary>1 is the top.</summary>
        public float verticalNormalizedPosition
        {
            // Both positions are only stored values. In Unity they are read from the content's
            // position against the viewport, and setting one moves the content.
            get { return m_VerticalNormalizedPosition; }
            set { m_VerticalNormalizedPosition = value; }
        }

        /// <summary>0 is the left end.</summary>
        public float horizontalNormalizedPosition
        {
            get { return m_HorizontalNormalizedPosition; }
            set { m_HorizontalNormalizedPosition = value; }
        }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField] string m_Text = "";
        [SerializeField] int m_CharacterLimit;
        OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        /// <summary>Cut to characterLimit (when above 0); onValueChanged is raised only on a real change.</summary>
        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? "";
                if (m_CharacterLimit > 0 && v.Length > m_CharacterLimit)
                {
                    v = v.Substring(0, m_CharacterLimit);
                }
                if (v == m_Text)
                {
                    return;
                }
                m_Text = v;
                m_OnValueChanged.Invoke(v);
            }
        }

        public int characterLimit
        {
            get { return m_CharacterLimit; }
            set
            {
                m_CharacterLimit = value;
                text = m_Text;
            }
        }

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
    }

    public class Shadow : BaseMeshEffect
    {
        [SerializeField] Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        [SerializeField] Vector2 m_EffectDistance = new Vector2(1f, -1f);

        public Color effectColor
        {
            get { return m_EffectColor; }
            set { m_EffectColor = value; }
        }

        public Vector2 effectDistance
        {
            get { return m_EffectDistance; }
            set { m_EffectDistance = value; }
        }
    }

    public class Outline : Shadow
    {
    }

    public class CanvasScaler : UIBehaviour
    {
        [SerializeField] float m_MatchWidthOrHeight;
        [SerializeField] Vector2 m_ReferenceResolution = new Vector2(800f, 600f);

        public float matchWidthOrHeight
        {
            get { return m_MatchWidthOrHeight; }
            set { m_MatchWidthOrHeight = value; }
        }

        public Vector2 referenceResolution
        {
            get { return m_ReferenceResolution; }
            set { m_ReferenceResolution = value; }
        }
    }
}

namespace UnityEngine
{
    using System;
    using System.Text.RegularExpressions;
    using System.Collections.Generic;
    using UnityEngine.EventSystems;
    using UnityEngine.Events;

    public sealed class Canvas : Behaviour
    {
        [SerializeField] int m_SortingOrder;
        [SerializeField] bool m_OverrideSorting;

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        public bool overrideSorting
        {
            get { return m_OverrideSorting; }
            set { m_OverrideSorting = value; }
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }
    }

    /// <summary>
    /// No state machine: parameters are stored, the animator is always initialized, and the
    /// current state answers to any name (so code waiting for a state goes on) with a 0.5 s length.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        readonly HashSet<string> _triggers = new HashSet<string>();

        public bool isInitialized
        {
            get { return true; }
        }

        public void SetBool(string name, bool value)
        {
            _bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            // A parameter that was never set reads as false without any message. Unity logs a
            // warning for a parameter that does not exist.
            return _bools.TryGetValue(name, out value) && value;
        }

        public void SetTrigger(string name)
        {
            // A trigger stays set until ResetTrigger is called, because no transition consumes it.
            // In Unity, a transition that uses a trigger resets it.
            _triggers.Add(name);
        }

        public void ResetTrigger(string name)
        {
            _triggers.Remove(name);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(0.5f);
        }
    }

    public struct AnimatorStateInfo
    {
        readonly float _length;

        internal AnimatorStateInfo(float length)
        {
            _length = length;
        }

        public bool IsName(string name)
        {
            return true;
        }

        public float length
        {
            get { return _length; }
        }
    }
}
