using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The dimmed full-screen layer ViewManager keeps right behind the topmost modal dialog, over the
/// views under it. Made on first use.
/// </summary>
public class ModalLayer : Container
{
    private static ModalLayer _instance;

    public static ModalLayer Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("ModalLayer");
                Image image = go.AddComponent<Image>();
                image.color = new Color(0f, 0f, 0f, 0.6f);
                RectTransform rect = go.GetComponent<RectTransform>();
                rect.anchorMin = Vector2.zero;
                rect.anchorMax = Vector2.one;
                rect.offsetMin = Vector2.zero;
                rect.offsetMax = Vector2.zero;
                go.SetActive(false);
                _instance = InstantiateWithGameObject<ModalLayer>(go);
            }
            return _instance;
        }
    }
}
