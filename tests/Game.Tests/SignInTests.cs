/*
 * Covers start, sign-in, log out and the announcement by tapping UI paths and overriding single
 * server replies through TestGame.Server.Answer, where null leaves a request to the defaults. Each
 * error test injects a failure for one path, one command or every tokened request, then checks
 * which screen remains. Where a retry is expected, clearing the override or restarting the server
 * must let the next tap reach the main city.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// J1 start and sign in (and its forced update), J2 log out, J4 announcement, and the error
// branches of the sign-in path.
public class SignInTests
{
    [Fact]
    public void ReturningPlayerReadsTheAnnouncementAndReachesTheMainCityWithTheServersValues()
    {
        TestGame.Start();
        Assert.Equal("Welcome", TestGame.Text("AnnouncePanel/Title"));
        TestGame.Tap("AnnouncePanel/Button");
        Assert.False(TestGame.Shows("AnnouncePanel"));

        TestGame.Tap("TapToStartPanel");

        Assert.True(TestGame.RunUntil(() => TestGame.Shows("MainCityPanel")), TestGame.Screen());
        // The top bar shows the seeded actor's values: name 10001, stamina 60 of 99 and 120
        // crystals.
        Assert.Equal("10001", TestGame.Text("MainTopPanel/Name"));
        Assert.Equal("60/99", TestGame.Text("MainTopPanel/Stamina/Text"));
        Assert.Equal("120", TestGame.Text("MainTopPanel/Crystal/Text"));
        Assert.True(TestGame.Shows("MainButtonPanel/Setting"));
    }

    [Fact]
    public void ANewerClientStopsTheLoadingAtTheUpdateAlertWhoseButtonOpensTheStore()
    {
        TestGame.Start();
        // The resource list reports a client entry with its own version and a store address, which
        // the loader treats as an update to install.
        TestGame.Server.Answer = (path, args) => path == "/resourceLoad/load"
            ? "{\"ok\":true,\"message\":[{\"name\":\"client\",\"type\":\"engine\",\"version\":\"1.0.1\",\"uri\":\"https://store.example/app\"}]}"
            : null;
        // Restarting makes the loader fetch the overridden resource list.
        Game.Restart();

        Assert.True(TestGame.RunUntil(() => TestGame.Shows("AlertPanel")), TestGame.Screen());
        Assert.Equal(Game.LOC_TEXT("FOUND_NEW_VERSION"), TestGame.Text("AlertPanel/Content/Text"));
        TestGame.Tap("AlertPanel/Buttons/Blue");
        Assert.Equal("https://store.example/app", Host.OpenedUrls.Last());
        // Loading stops at the alert and the start screen never appears.
        Assert.True(TestGame.Shows("LoadingPanel") && !TestGame.Shows("TapToStartPanel"), TestGame.Screen());
    }

    [Fact]
    public void TheNoticeButtonShowsTheAnnouncementAgainAndALockedOneStaysOpen()
    {
        TestGame.Start();
        TestGame.Tap("AnnouncePanel/Button");
        // The next announcement is locked, so tapping its button does not close it.
        TestGame.Server.Answer = (path, args) => path == "/announce" ? "{\"channel\":\"x;unic_test\",\"title\":\"T\",\"content\":\"C\",\"locked\":true}" : null;

        TestGame.Tap("TapToStartPanel/AnnounceButton");
        TestGame.Tap("AnnouncePanel/Button");

        // The locked announcement is still open and shows the new content.
        Assert.Equal("C", TestGame.Text("AnnouncePanel/Content"));
    }

    [Fact]
    public void ChangeAccountLogsOutToTheStartScreenAndASecondLoginWorks()
    {
        TestGame.Login();
        TestGame.LogOut();

        Assert.True(TestGame.Shows("TapToStartPanel"), TestGame.Screen());
        Assert.False(TestGame.Shows("MainSettingPanel") || TestGame.Shows("MainButtonPanel"));
        TestGame.TapToStart();
        Assert.True(TestGame.RunUntil(() => TestGame.Shows("MainCityPanel")), TestGame.Screen());
    }

    [Fact]
    public void CountdownsStillRunAfterALogOutThatLeftATickRegistered()
    {
        TestGame.Login();
        // The promotions' countdowns stay registered when the shop goes.
        TestGame.Tap("MainButtonPanel/Store");
        TestGame.Tap("ShopAllPromotionPanel/Close");
        TestGame.LogOut();
        TestGame.EnterMainCity();
        TestGame.Tap("MainCityPanel/Task");
        string endTime = TestGame.Text("TaskPanel/EndTime");
        // Moves the game clock forward; the task countdown text must change within 3 s, so a tick
        // still runs after the log out.
        GameData.dtTime += 5000;
        Assert.True(TestGame.RunUntil(() => TestGame.Text("TaskPanel/EndTime") != endTime, 3f), endTime);
    }

    [Fact]
    public void SessionTimeoutShowsTheErrorAndItsOkLogsOut()
    {
        TestGame.Login();
        // Every request that carries a token gets error 9009, and opening the mail sends one.
        TestGame.Server.Answer = (path, args) => args.ContainsKey("token") ? TestGame.Error(9009) : null;
        TestGame.Tap("MainCityPanel/Mail");
        // The alert's OK logs out instead of retrying.
        TestGame.Tap("AlertPanel/Buttons/Blue");

        Assert.True(TestGame.Shows("TapToStartPanel"), TestGame.Screen());
        Assert.False(TestGame.Shows("MainCityPanel"));
    }

    [Fact]
    public void MasterError1008LogsOutInsteadOfSigningIn()
    {
        TestGame.Login();
        // Logging in first shows IsLogout starts false, so the later true comes from the error.
        Assert.False(TPSDK.IsLogout);
        TestGame.Start();
        // Only initData fails, with error 1008.
        TestGame.Server.Answer = (path, args) => args.GetValueOrDefault("cmd") == "initData" ? TestGame.Error(1008) : null;
        TestGame.TapToStart();

        Assert.True(TPSDK.IsLogout);
        Assert.True(TestGame.Shows("TapToStartPanel"));
        // The error logs out quietly: no alert appears and the start screen stays.
        Assert.False(TestGame.Shows("MainCityPanel") || TestGame.Shows("AlertPanel"));
    }

    [Fact]
    public void AMasterOrGameServerErrorEndsTheSignInAndTheNextTapSignsIn()
    {
        TestGame.Start();
        TestGame.Tap("AnnouncePanel/Button");
        foreach (string cmd in new[] { "initData", "initialCall" })
        {
            // Each pass fails one command with error 1001, and the tap ends on the start screen
            // without the HUD.
            TestGame.Server.Answer = (path, args) => args.GetValueOrDefault("cmd") == cmd ? TestGame.Error(1001) : null;
            TestGame.Tap("TapToStartPanel");
            Assert.True(TestGame.Shows("TapToStartPanel") && !TestGame.Shows("HUDPanel"), cmd + "\n" + TestGame.Screen());
        }
        TestGame.Server.Answer = null;
        TestGame.Tap("TapToStartPanel");
        Assert.True(TestGame.RunUntil(() => TestGame.Shows("MainCityPanel")), TestGame.Screen());
    }

    [Fact]
    public void ServerDownShowsTheConnectionAlertAndRetrySignsIn()
    {
        TestGame.Start();
        TestGame.Tap("AnnouncePanel/Button");
        int port = TestGame.Server.Port;
        TestGame.Server.Stop();
        TestGame.Tap("TapToStartPanel");
        // The server comes back on the same port before the alert's button is tapped, so the retry
        // reaches it.
        TestGame.Server.Start(port);

        Assert.Equal(Game.LOC_TEXT("CONNECTION_ERROR_01"), TestGame.Text("AlertPanel/Content/Text"));
        TestGame.Tap("AlertPanel/Buttons/Blue");
        Assert.True(TestGame.RunUntil(() => TestGame.Shows("MainCityPanel")), TestGame.Screen());
    }
}
