/*
 * Test panel whose one button asks the SDK to log out; the button is the first UIButton under the
 * panel, and its handler is set in AddListener and cleared in RemoveListener.
 */
using UnityEngine;
using UnityEngine.UI;

public class LogoutTestView : BaseView
{
    public const string UI_RES_NAME = "TestLogoutPanel";

    private UIButton _logoutBtn;

    public override void Init()
    {
        base.Init();
        _logoutBtn = transform.GetComponentInChildren<UIButton>();
    }

    public override void AddListener()
    {
        base.AddListener();
        UIEventTrigger.Get(_logoutBtn).onClick = go => {
            Game.sdk.Logout(null);
        };
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        UIEventTrigger.Get(_logoutBtn).onClick = null;
    }

    public override void OnEnter()
    {
        base.OnEnter();
    }
}
