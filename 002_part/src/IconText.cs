using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A label with inline icons: each &lt;img src=NAME scale=F /&gt; tag in the text is shown as an
/// Image child (icon_0, icon_1, ... in tag order) with sprite NAME at scale F, and its place in
/// the text is left blank; the rest of the text (with its rich-text tags) shows as usual.
/// </summary>
public class IconText : UIText
{
    private static readonly Regex IMG_TAG = new Regex(@"<img\s+src=([^\s/>]+)(?:\s+scale=([0-9.]+))?\s*/>");

    private readonly List<Image> _icons = new List<Image>();

    public override string text
    {
        get { return base.text; }
        set
        {
            string source = value ?? string.Empty;
            MatchCollection tags = IMG_TAG.Matches(source);
            base.text = IMG_TAG.Replace(source, " ");
            ShowIcons(tags);
        }
    }

    private void ShowIcons(MatchCollection tags)
    {
        for (int i = 0; i < tags.Count; i++)
        {
            if (i == _icons.Count)
            {
                GameObject go = new GameObject("icon_" + i);
                go.transform.SetParent(transform, false);
                _icons.Add(go.AddComponent<Image>());
            }
            Image icon = _icons[i];
            float scale;
            if (!float.TryParse(tags[i].Groups[2].Value, System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture, out scale))
            {
                scale = 1f;
            }
            icon.transform.localScale = Vector3.one * scale;
            icon.gameObject.SetActive(true);
            UIUtils.SetSprite(icon, tags[i].Groups[1].Value, true);
        }
        for (int i = tags.Count; i < _icons.Count; i++)
        {
            _icons[i].gameObject.SetActive(false);
        }
    }
}
