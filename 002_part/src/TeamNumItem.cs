/*
 * Shows a team number in a text label. Setting TeamNum updates both the stored number and the
 * label, so it must be set only after InitComponent has assigned the text.
 */
using UnityEngine;

public class TeamNumItem : CustomComponent
{

    /// <summary>
    /// The field starts at 0, but the label is not written until TeamNum is first assigned.
    /// </summary>
    private int _teamNum = 0;
    public int TeamNum
    {
        get
        {
            return _teamNum;
        }
        set
        {
            _teamNum = value;
            this._teamNumText.text = _teamNum.ToString();
        }
    }

    private UIText _teamNumText;
    public UnityEngine.UI.Image BGImage;

    protected override void InitComponent()
    {
        base.InitComponent();
        _teamNumText = uiComponents.texts[0] as UIText;
        BGImage = uiComponents.images[0];
    }
}
