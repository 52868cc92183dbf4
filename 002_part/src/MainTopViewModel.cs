using System;

/// <summary>
/// Top resource bar data (stamina, duel chances) and the stamina purchase. Its change events
/// refresh MainTopView and every top bar derived from it.
/// </summary>
public class MainTopViewModel : ViewModel
{
    public MainTopViewModel()
    {

    }

    public event Action MoneyChangeCallBack;
    public event Action ArticleChangeCallBack;
    public event Action ArenaDuelingChanceChangeCakkBack;

    public override string[] InterestedNotifications()
    {
        return new string[] {
        GAME_CONST.STAMINA_CHANGED,
        "MONEY_CHANGED",
        GAME_CONST.ARTICLE_CHANGED,
        GAME_CONST.ARENA_DUEL_CHANCE_CHANGED
        };
    }

    public override void HandleNotification(Notice notice)
    {
        base.HandleNotification(notice);

        switch (notice.Name)
        {
            case GAME_CONST.STAMINA_CHANGED:
                // Stamina refreshes through the general change event (ChangeHandler).
                DispatchChange();
                break;
            case "MONEY_CHANGED":
                if (MoneyChangeCallBack != null)
                    MoneyChangeCallBack();
                break;
            case GAME_CONST.ARTICLE_CHANGED:
                if (ArticleChangeCallBack != null)
                    ArticleChangeCallBack();
                break;
            case GAME_CONST.ARENA_DUEL_CHANCE_CHANGED:
                if (ArenaDuelingChanceChangeCakkBack != null)
                    ArenaDuelingChanceChangeCakkBack();
                break;
        }
    }

    public ActorTimeAttribute GetStamina()
    {
        return GameData.actor.stamina;
    }

    public int GetMaxStamina()
    {
        return ConfigValue.GetMaxStamina();
    }

    /// <summary>
    /// Duels left (the actor's duel chances).
    /// </summary>
    public int GetArenaCount()
    {
        return GameData.actor.duelChance.value;
    }

    /// <summary>
    /// Buys stamina with money; the answer is the new stamina value.
    /// </summary>
    public void BuyStamina(Action callback)
    {
        HUDView.Show();
        GameService.BuyStamina((response) =>
        {
            HUDView.Remove();
            if (GameUtil.CheckResponse(response))
            {
                Result<int> result = response.message as Result<int>;
                GameData.actor.stamina.value = result.result;
                GameData.actor.Notify(GAME_CONST.STAMINA_CHANGED, null);
                callback();
            }
        });
    }

    /// <summary>
    /// Refills stamina with the stamina article; the answer is the new stamina value.
    /// </summary>
    public void ExchangeStaminByArticle(Action callback)
    {
        HUDView.Show();
        GameService.ExchangeStamina((response) =>
        {
            HUDView.Remove();
            if (GameUtil.CheckResponse(response))
            {
                Result<int> result = response.message as Result<int>;
                GameData.actor.stamina.value = result.result;
                GameData.actor.Notify(GAME_CONST.STAMINA_CHANGED, null);
                callback();
            }
        });
    }
}
