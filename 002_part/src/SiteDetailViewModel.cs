/// <summary>
/// Site detail data and the start of a site's battle: team and stamina checks, startSiteCombat,
/// then the combat resources, the site prelude and CombatManager (which waits for the prelude).
/// </summary>
public class SiteDetailViewModel : ViewModel
{
    public SiteDetailViewModel()
    {

    }

    public SiteDetailVO GetSiteDetailVo(int siteId)
    {
        return SiteDetailVO.Initialize(siteId);
    }

    /// <summary>
    /// A story or special site: the server builds the defenders itself.
    /// </summary>
    public void StartCombat(SiteDetailVO vo)
    {
        StartCombat(vo, null);
    }

    /// <summary>
    /// Starts the site's battle with the current team. An empty team only gets a notice; too little
    /// stamina opens the stamina purchase, which starts the battle once stamina is bought (or offers
    /// the shop when the player cannot pay).
    /// </summary>
    public void StartCombat(SiteDetailVO vo, CombatEnemyForm enemyForm)
    {
        CombatForm form = LocalTeams.GetLocalTeams().GetCombatActorHeroForm();
        if (form == null || form.form.Count <= 0)
        {
            AlertView view = Game.ViewManager.ShowView<AlertView>();
            view.SetTitle(Game.LOC_TEXT_N("SITE_TEXT_05"))
                .SetBlueLabel(Game.LOC_TEXT_N("BTN_01"));
            return;
        }

        if (GameData.actor.stamina.value < vo.costVo.amount)
        {
            ObjectValue<Article> exchangeCost = ConfigValue.GetExchangeStaminaCost();
            ActorArticle article = GameData.actor.GetActorArticle(exchangeCost.obj.id);
            if (article != null && article.amount >= exchangeCost.value)
            {
                Game.ViewManager.ShowView<BuyStaminaConsumeView>(new object[] { BuyStaminaConsumeView.EXCHANGE_BY_ARTICLE, vo, form, enemyForm });
                return;
            }
            Money moneyCost = ConfigValue.GetStaminaCost();
            if (GameData.actor.GetMoney(moneyCost.currency.id) >= moneyCost.amount)
            {
                Game.ViewManager.ShowView<BuyStaminaConsumeView>(new object[] { BuyStaminaConsumeView.EXCHANGE_BY_MONEY, vo, form, enemyForm });
                return;
            }
            AlertView alertView = Game.ViewManager.ShowView<AlertView>();
            alertView.SetContent(Game.LOC_TEXT_N("TIPS_STAMINA_VIEW_06", moneyCost.currency.name))
                .SetRedLabel(Game.LOC_TEXT("BTN_02"))
                .SetBlueLabel(Game.LOC_TEXT_N("BTN_55"))
                .SetBlueBtnHandler(() =>
                {
                    Game.ViewManager.OpenShopView();
                });
            return;
        }

        StartSiteCombat(vo, form, enemyForm);
    }

    /// <summary>
    /// Sends startSiteCombat (the stamina is paid there), then starts the battle as the tutorial
    /// does: resources, all views removed, the prelude, CombatManager.
    /// </summary>
    public void StartSiteCombat(SiteDetailVO vo, CombatForm form, CombatEnemyForm enemyForm)
    {
        HUDView.Show();
        GameService.StartSiteCombat(vo.chapterId, vo.sn, form, enemyForm, (response) =>
        {
            HUDView.Remove();
            if (GameUtil.CheckResponse(response))
            {
                // The stamina paid comes in the answer's changes, applied by CheckResponse.
                CombatStartResult result = (response.message as Result<CombatStartResult>).result;
                Game.ViewManager.LoadCombatResources(() =>
                {
                    Game.ViewManager.RemoveAllView();
                    Game.ViewManager.ShowView<SitePreludeView>(vo);
                    CombatManager.GetInstance().Initialize(result);
                });
            }
        });
    }
}
