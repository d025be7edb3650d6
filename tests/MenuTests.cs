/*
 * Checks the menu scene by scripted clicks on named handlers, back presses, pointer drags and
 * waits, then reads screen texts, PlayerPrefs and static instances. Some tests pass through the
 * game scene or call Play.Reload to check what carries across loads, and day-based states are
 * reached by writing DateTime.Now minus one day into PlayerPrefs instead of waiting.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Reads MissionsCtr.instance on each use, so it follows the controller of the current menu
    /// load.
    /// </summary>
    static MissionBar[] Bars => MissionsCtr.instance.bars;

    [Fact]
    public void ScreensOpenAndCloseThroughTheBackStack()
    {
        Play.Menu();
        Play.Do("click MenuSceneUICTR.EnableWorldsMenu");
        Assert.True(Play.Shown("Worlds"));
        Assert.False(Play.Shown("Main Menu"));
        // Screens opened on top of each other stay shown together; each back is expected to close
        // only the latest one.
        Play.Do("click MenuSceneUICTR.EnableUpgradeMenu", "click MenuSceneUICTR.EnableMissionsMenu", "click MenuSceneUICTR.EnableCreditsMenu", "click MenuSceneUICTR.EnableStoreMenu");
        Assert.True(Play.Shown("Store") && Play.Shown("Credits"));
        Play.Do("back", "wait 0.7");
        Assert.False(Play.Shown("Store"));
        Assert.True(Play.Shown("Credits"));
        // EnableLastMenu is expected to reopen Upgrades rather than Missions, which was open just
        // before.
        Play.Do("back", "click MenuSceneUICTR.EnableLastMenu");
        Assert.True(Play.Shown("Upgrades"));
        Assert.False(Play.Shown("Missions"));
        Play.Do("back", "back", "click MenuSceneUICTR.EnableComingSoonMenu", "click MenuSceneUICTR.EnableRemindSilverChestMenu");
        Assert.True(Play.Shown("Main Menu") && Play.Shown("Coming Soon") && Play.Shown("Silver Chest"));
        Play.Do("back", "back");
        Assert.False(Play.Shown("Coming Soon") || Play.Shown("Silver Chest"));
        Assert.False(Engine.quit);
        // With every screen closed, one more back sets Engine.quit.
        Play.Do("back");
        Assert.True(Engine.quit);

        Play.Menu();
        PlayerPrefs.SetInt("coins", 500);
        Play.Do("click MenuSceneUICTR.ResetData", "wait 0.1");
        Assert.False(PlayerPrefs.HasKey("coins"));
        Assert.Equal("0", Play.Text("Coins"));
        Play.Do("click MenuSceneUICTR.LoadGameScene");
        Assert.Equal(1, Engine.scene);
    }

    [Fact]
    public void MissionsBoardOpensCollectsAndHandsOutTheNextMission()
    {
        Play.Menu();
        Play.Do("click MenuSceneUICTR.EnableMissionsMenu");
        // A fresh save hands out mission ids 0, 1 and 2, with the first bar's counters at zero.
        Assert.Equal(new[] { 0, 1, 2 }, new[] { "bar0ID", "bar1ID", "bar2ID" }.Select(k => PlayerPrefs.GetInt(k)));
        Assert.Equal("Kill 50 caterpillars", Play.Text("Bar0 Description"));
        Assert.Equal("0/50", Play.Text("Bar0 Status"));
        Assert.Equal("0/3", Play.Text("Bar0 Ads"));
        Assert.False(MissionsCtr.instance.reminder.activeSelf);

        Play.Do("click MissionBar.WatchAd", "click MissionBar.WatchAd");
        Assert.Equal("2/3", Play.Text("Bar2 Ads"));
        Play.Do("click MissionBar.WatchAd");
        // Three ad views are expected to leave every bar offering Collect instead of ads and
        // switch the reminder on.
        Assert.All(Bars, b => Assert.True(b.collectButt.activeSelf && !b.adsButt.activeSelf));
        Assert.True(MissionsCtr.instance.reminder.activeSelf);

        // Collecting the first bar earns a star, posts its achievement and moves 0mission to 2;
        // after a wait of 1.2 that bar holds the next id, 3, with its ad count reset.
        Play.Do("click MissionBar.Collect");
        Assert.Equal("1/18", Play.Text("Stars"));
        Assert.Equal(new[] { "achievement " + GPGSIds.achievement_50_caterpillars }, PlayGamesScript.posted);
        Assert.True(Play.Shown("Bar0 Star"));
        Assert.Equal(2, PlayerPrefs.GetInt("0mission"));
        Play.Do("wait 1.2");
        Assert.False(Play.Shown("Bar0 Star"));
        Assert.Equal("Kill 50 elite skeletons", Play.Text("Bar0 Description"));
        Assert.Equal("0/3", Play.Text("Bar0 Ads"));
        Assert.Equal(3, PlayerPrefs.GetInt("bar0ID"));
        Assert.True(MissionsCtr.instance.reminder.activeSelf);
    }

    [Fact]
    public void PaidPackAddsItsCoinsOnceEvenAfterTheMenuWasLoadedTwice()
    {
        Play.Menu();
        Play.Do("click MenuSceneUICTR.EnableStoreMenu");
        Assert.Equal("$2.99", Play.Text("Price 5000"));
        // Before payResult is set to true this buy is expected to change nothing.
        Play.Do("click PurchaseManager.BuyConsumable coins5000");
        Assert.Equal(0, PlayerPrefs.GetInt("coins"));
        Assert.False(Play.Shown("Collect"));
        Assert.False(PlayerPrefs.HasKey("noAds"));

        UnityPurchasing.payResult = true;
        Play.Do("click MenuSceneUICTR.LoadGameScene", "wait 0.1", "click GameController.GoToMainMenu", "wait 0.1");
        Play.Do("click MenuSceneUICTR.EnableStoreMenu", "click PurchaseManager.BuyConsumable coins5000");
        // The first buy failed and the menu has loaded again since; the coins must still rise by
        // 5000 only, not once per load, and noAds is set.
        Assert.Equal(5000, PlayerPrefs.GetInt("coins"));
        Assert.Equal("5000", Play.Text("Collect Coins"));
        Assert.False(Play.Shown("Store"));
        Assert.Equal(1, PlayerPrefs.GetInt("noAds"));
        Play.Do("click CollectCoinsMenu.Collect");
        Assert.Equal("5000", Play.Text("Coins"));
        Assert.False(Play.Shown("Collect"));
        Assert.True(Play.Shown("Main Menu"));
    }

    [Fact]
    public void RateUsShowsAfterSomeGamesAndOnceMoreOnALaterDay()
    {
        Play.Menu();
        // Three round trips through the game are expected to bring the popup and zero timesPlayed;
        // choosing remind counts one accept.
        for (int i = 0; i < 3; i++)
        {
            Assert.Null(MNRateUsPopup.current);
            Play.Do("click MenuSceneUICTR.LoadGameScene", "wait 0.1", "click GameController.GoToMainMenu", "wait 0.1");
        }
        Assert.NotNull(MNRateUsPopup.current);
        Assert.Equal(0, PlayerPrefs.GetInt("timesPlayed"));
        Play.Do("popup remind");
        Assert.Equal(1, PlayerPrefs.GetInt("rateAccepts"));

        // On the same day a reload shows no popup; moving lastRateUsDate a day back brings it once
        // more, and dismiss adds no accept.
        Play.Reload();
        Assert.Null(MNRateUsPopup.current);
        // Stored with DateTime.ToString, in the current culture's format.
        PlayerPrefs.SetString("lastRateUsDate", DateTime.Now.AddDays(-1).ToString());
        Play.Reload();
        Assert.NotNull(MNRateUsPopup.current);
        Assert.Equal(2, PlayerPrefs.GetInt("rateAccepts"));
        Play.Do("popup dismiss");
        Assert.Equal(2, PlayerPrefs.GetInt("rateAccepts"));
        Play.Reload();
        Assert.Null(MNRateUsPopup.current);
    }

    [Fact]
    public void DailyTimerCountsToMidnightThenShowsReady()
    {
        Play.Menu();
        // The timer text parses as a TimeSpan and must match the time left to midnight within 5
        // either way.
        TimeSpan left = TimeSpan.Parse(Play.Text("Daily Timer"));
        Assert.InRange((DateTime.Today.AddDays(1) - DateTime.Now - left).TotalSeconds, -5, 5);
        Play.Do("click MenuSceneUICTR.EnableDailyQuestMenu");
        Assert.False(Play.Shown("Daily Ready"));

        PlayerPrefs.SetString("dailyQuest", DateTime.Now.AddDays(-1).ToString());
        Play.Reload();
        Assert.Equal("READY", Play.Text("Daily Timer"));
        Assert.True(DailyQuestCtr.instance.readyMark.activeSelf);
        Play.Do("click MenuSceneUICTR.EnableDailyQuestMenu");
        Assert.True(Play.Shown("Daily Ready"));

        Play.Do("click daysTimer.resetTimer", "wait 1.1");
        Assert.Matches(@"^\d\d:\d\d:\d\d$", Play.Text("Daily Timer"));
    }

    [Fact]
    public void DraggedModelTiltsSpringsBackAndAutoRotates()
    {
        Play.Menu();
        Transform model = Engine.Live.Single(g => g.name == "Hero Model").transform;
        Animator anims = model.GetComponent<Animator>();
        // A 200-pixel drag right sets the yaw to 315, 45 degrees short of a full turn after
        // eulerAngles wraps it, and disables the animator; dragging on to 500 pixels keeps 315, so
        // the tilt is capped.
        Play.Do("press 540 960", "move 740 960");
        Assert.Equal(315, model.eulerAngles.y, 1);
        Assert.False(anims.enabled);
        Play.Do("move 1040 960");
        Assert.Equal(315, model.eulerAngles.y, 1);

        Play.Do("release 740 960", "wait 1");
        // LerpAngle with t 0 returns its first argument unchanged, so the first check reads yaw <
        // 1; the second covers a yaw just under 360.
        Assert.True(Mathf.LerpAngle(model.eulerAngles.y, 0, 0) < 1 || model.eulerAngles.y > 359);
        Assert.DoesNotContain("autoRotate", anims.triggers);
        // The autoRotate trigger fires only after a wait of 2.1 in all from release, and the
        // animator is on again.
        Play.Do("wait 1.1");
        Assert.Equal(new[] { "autoRotate" }, anims.triggers);
        Assert.True(anims.enabled);
    }

    [Fact]
    public void UpgradeReminderShowsOnceTheCoinsReachTheCheapestUpgrade()
    {
        Play.Menu();
        PlayerPrefs.SetInt("coins", 149);
        // The reminder is checked on returning with back: 149 coins keep it hidden, 150 show it.
        Play.Do("click MenuSceneUICTR.EnableWorldsMenu", "back");
        Assert.False(Play.Shown("Upgrade Reminder"));
        PlayerPrefs.SetInt("coins", 150);
        Play.Do("click MenuSceneUICTR.EnableWorldsMenu", "back");
        Assert.True(Play.Shown("Upgrade Reminder"));

        PlayerPrefs.SetInt("coins", 149);
        Play.Do("click MenuSceneUICTR.LoadGameScene", "wait 0.1");
        GameController.instance.StopSpawn();
        // 149 stored plus the run's one coin makes 150, enough for the results screen to show the
        // Upgrade Button.
        Play.DieWithOneCoin();
        Assert.True(Play.Shown("Upgrade Button"));
    }
}
