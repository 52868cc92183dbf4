// Stand-in for DOTween (DG.Tweening): the UI shortcuts of its Unity 4.6 module, under the class
// name ShortcutExtensions46 that the game calls directly (DOFade, DOAnchorPosX/Y,
// DOHorizontal/VerticalNormalizedPos, DOValue, DOText).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions46
    {
        private static Tweener FloatTween(object target, System.Func<float> get, System.Action<float> set, float endValue, float duration, bool snapping)
        {
            float from = 0;
            return DOTween.Add(new Tweener(target, duration,
                () => from = get(),
                p =>
                {
                    float v = from + (endValue - from) * p;
                    set(snapping ? Mathf.Round(v) : v);
                }));
        }

        /// <summary>
        /// Fades the graphic's colour alpha (Image, Text, SkeletonGraphic, ...).
        /// </summary>
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return FloatTween(target, () => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration, false);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return FloatTween(target, () => target.alpha, a => target.alpha = a, endValue, duration, false);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(target, () => target.anchoredPosition.x, x =>
            {
                Vector2 pos = target.anchoredPosition;
                pos.x = x;
                target.anchoredPosition = pos;
            }, endValue, duration, snapping);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(target, () => target.anchoredPosition.y, y =>
            {
                Vector2 pos = target.anchoredPosition;
                pos.y = y;
                target.anchoredPosition = pos;
            }, endValue, duration, snapping);
        }

        public static Tweener DOHorizontalNormalizedPos(this ScrollRect target, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(target, () => target.horizontalNormalizedPosition, v => target.horizontalNormalizedPosition = v, endValue, duration, snapping);
        }

        public static Tweener DOVerticalNormalizedPos(this ScrollRect target, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(target, () => target.verticalNormalizedPosition, v => target.verticalNormalizedPosition = v, endValue, duration, snapping);
        }

        public static Tweener DOValue(this Slider target, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(target, () => target.value, v => target.value = v, endValue, duration, snapping);
        }

        /// <summary>
        /// Types endValue into the text: the shown part grows with the progress.
        /// </summary>
        public static Tweener DOText(this Text target, string endValue, float duration)
        {
            string text = endValue ?? "";
            // This DOText has no richTextEnabled or scramble options and cuts endValue by plain
            // character count, so a rich-text tag can show half typed; DOTween's DOText skips
            // rich-text tags by default.
            return DOTween.Add(new Tweener(target, duration,
                () => { },
                p => target.text = text.Substring(0, (int)Mathf.Round(text.Length * p))));
        }
    }
}
