/*
 * Adapts the story header with the map button hidden, only the first image shown and the second
 * background used, while refresh and back handling stay inherited.
 */
using UnityEngine;

public class TrainingTowerHeadView : StoryHeadView
{

    public new const string UI_RES_NAME = "HeadPanel";

    public override void InitComponent()
    {
        base.InitComponent();

        _mapBtn.gameObject.SetActive(false);
        _bImage.gameObject.SetActive(false);
        _aImage.gameObject.SetActive(true);

        _bg_1.gameObject.SetActive(false);
        _bg_2.gameObject.SetActive(true);
    }

}
