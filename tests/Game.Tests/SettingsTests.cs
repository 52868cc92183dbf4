/*
 * Drives the settings panel by tapping named UI paths. Switching the language restarts the game
 * and must keep the music setting. The redeem-code panel cleans its input, lands a code's rewards
 * in the actor on the reply, and shows the server's refusals while staying open.
 */
using Xunit;

// J24 settings and language, J25 redeem code (and its refusals).
public class SettingsTests
{
    [Fact]
    public void AChosenLanguageRestartsTheGameInItsTextTableAndKeepsTheSettings()
    {
        TestGame.Login();
        TestGame.Tap("MainButtonPanel/Setting");
        // Music is turned off first so the restart can be shown to keep it.
        TestGame.Tap("MainSettingPanel/Music");
        Assert.Equal("Off", TestGame.Text("MainSettingPanel/Music/Label"));
        Assert.Equal("English", TestGame.Text("MainSettingPanel/LanguageText"));
        TestGame.Tap("MainSettingPanel/Language");
        Assert.Equal("Português", TestGame.Text("LanguagesPanel/Content/ChooseLanguageCell[1]/Button/Label"));
        TestGame.Tap("LanguagesPanel/Content/ChooseLanguageCell[1]/Button");
        // Confirming the alert restarts the game, and the announcement shown on start marks the
        // restart as done.
        TestGame.Tap("AlertPanel/Buttons/Blue");

        Assert.True(TestGame.RunUntil(() => TestGame.Shows("AnnouncePanel/Button")), TestGame.Screen());
        TestGame.EnterMainCity();
        Assert.Equal("Configurações", TestGame.Text("MainButtonPanel/Setting/Label"));
        TestGame.Tap("MainButtonPanel/Setting");
        Assert.Equal("Português", TestGame.Text("MainSettingPanel/LanguageText"));
        // The music label is now translated but still reads off, and background music stays
        // closed.
        Assert.Equal("Desligado", TestGame.Text("MainSettingPanel/Music/Label"));
        Assert.False(Game.SoundManager.IsBGMOpen);
    }

    [Fact]
    public void ARedeemedCodeLandsItsRewardsInTheActor()
    {
        TestGame.Login();
        // Article 45's amount is read before redeeming so the check below can add the 500 the code
        // gives.
        long article = GameData.actor.GetActorArticle(45).amount;
        TestGame.Tap("MainButtonPanel/Setting");
        TestGame.Tap("MainSettingPanel/Code");
        // Line breaks and emoji are stripped from what is typed or pasted.
        TestGame.Type("RedeemCodePanel/Input", "WEL\r\nCOME\U0001F381");
        Assert.Equal("WELCOME", UiPaths.Find("RedeemCodePanel/Input").GetComponent<UnityEngine.UI.InputField>().text);
        TestGame.Tap("RedeemCodePanel/Confirm");

        Assert.False(TestGame.Shows("RedeemCodePanel"));
        const string LAYOUT = "TaskClaimAllRewardPanel/Bg1/Layout/";
        Assert.Equal("500", TestGame.Text(LAYOUT + "ArticleItem[0]/Amount"));
        Assert.Equal("20", TestGame.Text(LAYOUT + "ArticleItem[1]/Amount"));
        // The actor is credited before the reward panel's Claim is tapped: 120 crystals plus the
        // 20 shown gives 140.
        Assert.Equal(140, GameData.actor.GetMoney(21));
        Assert.Equal(article + 500, GameData.actor.GetActorArticle(45).amount);
        TestGame.Tap("TaskClaimAllRewardPanel/Bg1/Claim");
        Assert.False(TestGame.Shows("TaskClaimAllRewardPanel"));
    }

    [Fact]
    public void AUsedOrUnknownCodeShowsTheServersErrorAndGivesNothing()
    {
        TestGame.Login();
        int heroes = GameData.actor.heroes.Count;
        TestGame.Tap("MainButtonPanel/Setting");
        TestGame.Tap("MainSettingPanel/Code");
        TestGame.Type("RedeemCodePanel/Input", "HEROGIFT");
        TestGame.Tap("RedeemCodePanel/Confirm");
        // The first redemption of HEROGIFT adds one hero; Back closes the reward panel.
        TestGame.Tap("TaskClaimAllRewardPanel/Bg1/Back");
        Assert.Equal(heroes + 1, GameData.actor.heroes.Count);

        TestGame.Tap("MainSettingPanel/Code");
        // The same code typed in lower case is refused as already used.
        TestGame.Type("RedeemCodePanel/Input", "herogift");
        TestGame.Tap("RedeemCodePanel/Confirm");
        Assert.Contains("already used", TestGame.Text("AlertPanel/Content/Text"));
        TestGame.Tap("AlertPanel/Buttons/Blue");
        TestGame.Type("RedeemCodePanel/Input", "NOSUCHCODE");
        TestGame.Tap("RedeemCodePanel/Confirm");
        Assert.Contains("unknown code", TestGame.Text("AlertPanel/Content/Text"));
        TestGame.Tap("AlertPanel/Buttons/Blue");

        // After a refusal the panel stays open for another try and no reward panel appears, and
        // the hero count stays one above the start.
        Assert.True(TestGame.Shows("RedeemCodePanel"));
        Assert.False(TestGame.Shows("TaskClaimAllRewardPanel"));
        Assert.Equal(heroes + 1, GameData.actor.heroes.Count);
    }
}
