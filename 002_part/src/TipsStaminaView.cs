using System;

/// <summary>
/// Stamina tooltip of the top bars: the current/max line and the recovery line that MainTopView
/// builds. data is the TipsManager.TipsData whose payload is a Tuple&lt;string,string&gt;.
/// uiComponents: texts[0] title, texts[1] current/max stamina, texts[2] recovery line.
/// </summary>
public class TipsStaminaView : BaseView
{
    public const string UI_RES_NAME = "TipsStaminaPanel";

    private UIText _titleText;
    private UIText _amountText;
    private UIText _recoverText;

    public override void Init()
    {
        base.Init();
        _titleText = uiComponents.texts[0] as UIText;
        _amountText = uiComponents.texts[1] as UIText;
        _recoverText = uiComponents.texts[2] as UIText;
        _titleText.text = Game.LOC_TEXT("TIPS_STAMINA_VIEW_01");
    }

    public override void OnEnter()
    {
        base.OnEnter();
        var lines = (Tuple<string, string>)((TipsManager.TipsData)data).data;
        _amountText.text = lines.First;
        _recoverText.text = lines.Second;
    }
}
