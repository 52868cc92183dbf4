// Part of the Player (the host's side of the Unity stand-in): names the on-screen objects by short
// paths and reads, taps and types on them. The tests use the same code.
//
// A path runs from a view's root (a child of FrontUICanvas or BackUICanvas, "(Clone)" left off)
// down by object names: "AlertPanel/Buttons/Blue". Where siblings share a name, each of them gets
// its index among those siblings: "List/Item[0]", "List/Item[1]". Only active objects are on
// screen. Views are listed bottom to top: by their canvas sorting order, then sibling order.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class UiPaths
{
    private static readonly string[] CANVASES = { GameConstant.BACK_UI_CANVAS, GameConstant.FRONT_UI_CANVAS };
    private const string MODAL_LAYER = "ModalLayer";

    /// <summary>
    /// The active view roots, bottom to top.
    /// </summary>
    public static List<GameObject> Views()
    {
        List<GameObject> views = new List<GameObject>();
        foreach (string canvasName in CANVASES)
        {
            GameObject canvas = GameObject.Find(canvasName);
            if (canvas == null)
            {
                continue;
            }
            views.AddRange(Children(canvas.transform).OrderBy(SortingOrder).ThenBy(c => c.GetSiblingIndex()).Select(c => c.gameObject));
        }
        return views;
    }

    /// <summary>
    /// The active object at path, or null.
    /// </summary>
    public static GameObject Find(string path)
    {
        string[] parts = path.Trim().Trim('/').Split('/');
        GameObject current = Views().FirstOrDefault(v => Segment(v.transform) == parts[0]);
        for (int i = 1; i < parts.Length && current != null; i++)
        {
            Transform child = Children(current.transform).FirstOrDefault(c => Segment(c) == parts[i]);
            current = child == null ? null : child.gameObject;
        }
        return current;
    }

    /// <summary>
    /// The path of an active object on screen.
    /// </summary>
    public static string PathOf(GameObject go)
    {
        List<string> parts = new List<string>();
        for (Transform t = go.transform; t != null && !CANVASES.Contains(t.name); t = t.parent)
        {
            parts.Insert(0, Segment(t));
        }
        return string.Join("/", parts);
    }

    /// <summary>
    /// The text of the Text at path ("" when it has none), or null when nothing is there.
    /// </summary>
    public static string Text(string path)
    {
        GameObject go = Find(path);
        if (go == null)
        {
            return null;
        }
        Text text = go.GetComponent<Text>();
        return text == null ? "" : text.text;
    }

    /// <summary>
    /// Taps the object at path; returns why it could not (nothing there, under a modal layer), or
    /// null when the tap was sent.
    /// </summary>
    public static string Tap(string path)
    {
        return Touch(path, Host.Tap);
    }

    /// <summary>
    /// Holds the object at path pressed for that many seconds (Host.Press); returns why it could
    /// not, or null.
    /// </summary>
    public static string Press(string path, float seconds)
    {
        return Touch(path, go => Host.Press(go, seconds));
    }

    /// <summary>
    /// Hands the object at path to touch; returns why it could not (nothing there, under a modal
    /// layer), or null.
    /// </summary>
    private static string Touch(string path, Action<GameObject> touch)
    {
        GameObject go = Find(path);
        if (go == null)
        {
            return "nothing at " + path;
        }
        if (UnderModalLayer(go))
        {
            return path + " is under the ModalLayer";
        }
        touch(go);
        return null;
    }

    /// <summary>
    /// Sets the text of the InputField at path; returns why it could not, or null.
    /// </summary>
    public static string Type(string path, string text)
    {
        GameObject go = Find(path);
        InputField input = go == null ? null : go.GetComponent<InputField>();
        if (input == null)
        {
            return "no input field at " + path;
        }
        if (UnderModalLayer(go))
        {
            return path + " is under the ModalLayer";
        }
        input.text = text;
        return null;
    }

    /// <summary>
    /// Every active object that shows something or takes input, with the view roots, bottom to top:
    /// path -> "path  "text"  &lt;sprite&gt; or #color  spine=skeleton:animation  slider=v/max  input="text"  [tap]".
    /// </summary>
    public static List<KeyValuePair<string, string>> Snapshot()
    {
        List<KeyValuePair<string, string>> lines = new List<KeyValuePair<string, string>>();
        foreach (GameObject view in Views())
        {
            HashSet<GameObject> taps = new HashSet<GameObject>();
            foreach (IPointerClickHandler handler in view.GetComponentsInChildren<IPointerClickHandler>())
            {
                Behaviour b = handler as Behaviour;
                UIEventTrigger trigger = handler as UIEventTrigger;
                if ((b == null || b.isActiveAndEnabled) && (trigger == null || trigger.onClick != null || trigger.onLongClick != null))
                {
                    taps.Add(((Component)handler).gameObject);
                }
            }
            Describe(view.transform, PathOf(view), true, taps, lines);
        }
        return lines;
    }

    /// <summary>
    /// The snapshot as text, one object a line.
    /// </summary>
    public static string Format(List<KeyValuePair<string, string>> lines)
    {
        StringBuilder text = new StringBuilder();
        foreach (KeyValuePair<string, string> line in lines)
        {
            text.Append(line.Value).Append('\n');
        }
        return text.ToString();
    }

    /// <summary>
    /// What changed between two snapshots: "+ line" for a new or changed object, "- path" for one
    /// gone; empty when nothing changed.
    /// </summary>
    public static string Diff(List<KeyValuePair<string, string>> before, List<KeyValuePair<string, string>> after)
    {
        Dictionary<string, string> old = new Dictionary<string, string>();
        foreach (KeyValuePair<string, string> line in before)
        {
            old[line.Key] = line.Value;
        }
        HashSet<string> now = new HashSet<string>(after.Select(l => l.Key));
        StringBuilder text = new StringBuilder();
        string gone = null;
        foreach (KeyValuePair<string, string> line in before.Where(l => !now.Contains(l.Key)))
        {
            // An object under one already listed as gone is not listed again.
            if (gone == null || !line.Key.StartsWith(gone + "/"))
            {
                gone = line.Key;
                text.Append("- ").Append(line.Key).Append('\n');
            }
        }
        foreach (KeyValuePair<string, string> line in after)
        {
            string was;
            if (!old.TryGetValue(line.Key, out was) || was != line.Value)
            {
                text.Append("+ ").Append(line.Value).Append('\n');
            }
        }
        return text.ToString();
    }

    private static void Describe(Transform t, string path, bool isRoot, HashSet<GameObject> taps, List<KeyValuePair<string, string>> lines)
    {
        GameObject go = t.gameObject;
        StringBuilder line = new StringBuilder(path);
        Text text = go.GetComponent<Text>();
        if (text != null && text.text.Length > 0)
        {
            line.Append("  \"").Append(text.text.Replace("\n", "\\n")).Append('"');
        }
        Image image = go.GetComponent<Image>();
        if (image != null && image.sprite != null)
        {
            line.Append("  <").Append(image.sprite.name).Append('>');
        }
        else if (image != null && image.color != Color.white)
        {
            // A plain coloured image, such as a button's red point.
            Color32 c = image.color;
            line.Append(string.Format("  #{0:X2}{1:X2}{2:X2}{3:X2}", c.r, c.g, c.b, c.a));
        }
        Spine.Unity.SkeletonGraphic skeleton = go.GetComponent<Spine.Unity.SkeletonGraphic>();
        if (skeleton != null && skeleton.skeletonDataAsset != null)
        {
            // A Spine figure (a battle role): its skeleton and the animation it plays.
            Spine.TrackEntry entry = skeleton.AnimationState.GetCurrent(0);
            line.Append("  spine=").Append(skeleton.skeletonDataAsset.name.Replace("_SkeletonData", ""));
            line.Append(entry != null && entry.animation != null ? ":" + entry.animation.name : "");
        }
        Slider slider = go.GetComponent<Slider>();
        if (slider != null)
        {
            line.Append("  slider=").Append(slider.value).Append('/').Append(slider.maxValue);
        }
        InputField input = go.GetComponent<InputField>();
        if (input != null)
        {
            line.Append("  input=\"").Append(input.text).Append('"');
        }
        if (taps.Contains(go))
        {
            line.Append("  [tap]");
        }
        if (isRoot && go.name == MODAL_LAYER)
        {
            line.Append("  (blocks taps below)");
        }
        if (isRoot || line.Length > path.Length)
        {
            lines.Add(new KeyValuePair<string, string>(path, line.ToString()));
        }
        foreach (Transform child in Children(t))
        {
            Describe(child, path + "/" + Segment(child), false, taps, lines);
        }
    }

    private static IEnumerable<Transform> Children(Transform t)
    {
        List<Transform> children = new List<Transform>();
        foreach (Transform child in t)
        {
            if (child.gameObject.activeSelf)
            {
                children.Add(child);
            }
        }
        return children;
    }

    /// <summary>
    /// The object's name without "(Clone)", with its index among same-named siblings when it has any.
    /// </summary>
    private static string Segment(Transform t)
    {
        string name = Name(t);
        if (t.parent == null)
        {
            return name;
        }
        int index = 0;
        int count = 0;
        foreach (Transform sibling in t.parent)
        {
            if (Name(sibling) == name)
            {
                if (sibling == t)
                {
                    index = count;
                }
                count++;
            }
        }
        return count > 1 ? name + "[" + index + "]" : name;
    }

    private static string Name(Transform t)
    {
        return t.name.EndsWith("(Clone)") ? t.name.Substring(0, t.name.Length - "(Clone)".Length) : t.name;
    }

    private static int SortingOrder(Transform view)
    {
        Canvas canvas = view.GetComponent<Canvas>();
        return canvas != null && canvas.overrideSorting ? canvas.sortingOrder : 0;
    }

    /// <summary>
    /// True when the object's view is drawn below the active modal layer, which takes the taps.
    /// </summary>
    private static bool UnderModalLayer(GameObject go)
    {
        List<GameObject> views = Views();
        int layer = views.FindIndex(v => v.name == MODAL_LAYER);
        Transform root = go.transform;
        while (root.parent != null && !CANVASES.Contains(root.parent.name))
        {
            root = root.parent;
        }
        return layer >= 0 && views.IndexOf(root.gameObject) < layer;
    }
}
