using UnityEngine;

/// <summary>
/// Detail of one training-tower floor: the site that TrainingLayerCell drew for the floor, shown
/// in the site detail dialog; attack starts that site's combat against the enemies the cell
/// generated. data is the floor's TrainingSiteDetailVo.
/// uiComponents: the SiteDetailPanel layout read by SiteDetailView.
/// </summary>
public class TrainingDetailView : SiteDetailView
{
    public new const string UI_RES_NAME = "SiteDetailPanel";

    private TrainingSiteDetailVo _trainingSiteVo;

    public override void UpdateView()
    {
        _trainingSiteVo = (TrainingSiteDetailVo)data;
        _siteDetailVo = _viewModel.GetSiteDetailVo(_trainingSiteVo.siteId);
        UpdateHeadInfo();
        UpdatePassLabels();
        UpdateCostLabel();
        UpdateRewardContentText();
    }

    protected override void OnAttackBtnClick(GameObject go)
    {
        Close();
        _viewModel.StartCombat(_siteDetailVo, _trainingSiteVo.enemyForm);
    }
}
