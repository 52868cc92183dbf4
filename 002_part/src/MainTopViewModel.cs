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
    public event Action ArenaDuelingChanceChangeCallBack;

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
                if (ArenaDuelingChanceChangeCallBack != null)
                    ArenaDuelingChanceChangeCallBack();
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
    /// Buys stamina with money. The new stamina comes in the answer's changes, which
    /// GameUtil.CheckResponse applies (Result.Apply posts STAMINA_CHANGED).
    /// </summary>
    public void BuyStamina(Action callback)
    {
        RefillStamina(GameService.BuyStamina, callback);
    }

    /// <summary>
    /// Refills stamina with the stamina article; applied as in BuyStamina.
    /// </summary>
    public void ExchangeStaminaByArticle(Action callback)
    {
        RefillStamina(GameService.ExchangeStamina, callback);
    }

    private static void RefillStamina(Action<ServiceResponseHandler> send, Action callback)
    {
        HUDView.Show();
        send((response) =>
        {
            HUDView.Remove();
            if (GameUtil.CheckResponse(response))
            {
                callback();
            }
        });
    }
}
