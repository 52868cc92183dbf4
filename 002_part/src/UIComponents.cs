using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on a prefab root and lists the widgets its view or component uses, by index. Every array
/// is non-null (empty when the prefab has none of that kind).
/// </summary>
public class UIComponents : MonoBehaviour
{
    public Button[] buttons = new Button[0];
    public Text[] texts = new Text[0];
    public Image[] images = new Image[0];
    public Toggle[] toggles = new Toggle[0];
    public Slider[] sliders = new Slider[0];
    public InputField[] inputs = new InputField[0];
    public ScrollRect[] scrollRects = new ScrollRect[0];
    public GameObject[] objs = new GameObject[0];
}
