/*
 * Shows a tier-change panel whose texts, image and effect anchor are only looked up here, and
 * closes it through the view manager when the panel itself is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArenaStepChangeView : BaseView
{
    public const string UI_RES_NAME = "ArenaStepChangePanel";

    private UIText _seasonStepText;
    private UIText _seasonText;
    private Image _seasonStepImage;

    private GameObject _effectPos;

    public ArenaStepChangeView()
    {
        
    }

    /// 初始化
    public override void Init()
    {
        base.Init();
        InitComponent();
    }

    private void InitComponent()
    {
        _seasonStepText = uiComponents.texts[0] as UIText;
        _seasonText = uiComponents.texts[1] as UIText;
        _seasonStepImage = uiComponents.images[0];

        _effectPos = uiComponents.objs[0];
    }

    public override void OnEnter()
    {
        base.OnEnter();

        // Bound on every entry; because onClick is assigned rather than added to, repeated entries
        // do not stack handlers.
        UIEventTrigger.Get(this).onClick = OnClickPanel;
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    public override void AddListener()
    {
        base.AddListener();
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
    }

    private void OnClickPanel(GameObject go)
    {
        Game.ViewManager.CloseView<ArenaStepChangeView>();
    }
}
