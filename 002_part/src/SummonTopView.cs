/*
 * Reuses the main top bar but hides the arena count each time, after the base refresh has run.
 */
using UnityEngine;
using DG.Tweening;

public class SummonTopView : MainTopView
{

    public new const string UI_RES_NAME = "MainTopPanel";

    protected override void RefreshArenaCount()
    {
        base.RefreshArenaCount();
        _arenaCountObj.gameObject.SetActive(false);
    }

}
