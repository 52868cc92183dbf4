/*
 * Reuses the claim-all reward panel for redeem code rewards, always reading the data as a list of
 * AwardVO. After the base OnEnter, it merges and lays out that list again. All four buttons just
 * close the view.
 */
using System.Collections.Generic;
using UnityEngine;

public class RedeemCodeAwardView : ClaimAllRewardView
{
    public const string UI_RES_NAME = "TaskClaimAllRewardPanel";

    public override void OnEnter()
    {
        base.OnEnter();
        List<AwardVO> awardVos = this.data as List<AwardVO>;
        GroupedAwards(awardVos);
        RefreshAwards();
    }

    public override void AddListener()
    {
        base.AddListener();
        // These assignments replace the handlers set by the base AddListener, so the claim buttons
        // close the view and no callback runs.
        UIEventTrigger.Get(_claimButton).onClick = CloseView;
        UIEventTrigger.Get(_claimButton_2).onClick = CloseView;

        UIEventTrigger.Get(_backButton).onClick = CloseView;
        UIEventTrigger.Get(_backButton_2).onClick = CloseView;
    }

    private void CloseView(GameObject go)
    {
        this.Close();
    }
}
