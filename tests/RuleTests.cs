/*
 * Each test starts from a fresh save through Play, writes PlayerPrefs keys or controller fields
 * directly, then calls controllers or sends scripted commands and checks the saved keys and which
 * objects are live. Mission progress is kept per id under the key "<id>mission", and several tests
 * read or preset it. Play.Menu resets the engine and prefs first, so no test depends on another's
 * state.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that play and the menus rest on.
/// </summary>
public class RuleTests
{
    [Fact]
    public void MissionTiers_UnlockOnlyWaitingMissions_AllTiersInOnePass()
    {
        Play.Game();
        GameMissionsCtr missions = GameMissionsCtr.instance;
        // Ids 7, 13 and 5 are preset to 3; afterwards they read 1, while id 1 reads 3 and id 11
        // stays 0.
        foreach (int id in new[] { 7, 13, 5 })
        {
            PlayerPrefs.SetInt(id + "mission", 3);
        }
        missions.CaterpilsKilled = 200;
        missions.SkeletonsKilled = 49;
        GameController.instance.coinsFromGame = 600;
        missions.CheckKilledMobs();
        missions.CheckEarnedCoins();
        Assert.Equal(new[] { 1, 1, 1 }, new[] { 0, 7, 13 }.Select(id => PlayerPrefs.GetInt(id + "mission")));
        Assert.Equal(3, PlayerPrefs.GetInt("1mission"));
        Assert.Equal(new[] { 1, 1, 0 }, new[] { 2, 5, 11 }.Select(id => PlayerPrefs.GetInt(id + "mission")));
        // CheckEarnedCoins saves the run's 600 coins under "totalCoins3", and UpdateMissions then
        // clears that key back to 0.
        Assert.Equal(600, PlayerPrefs.GetInt("totalCoins3"));
        Assert.True(missions.newMissionUnlocked);

        missions.UpdateMissions();
        Assert.Equal(0, PlayerPrefs.GetInt("totalCoins3"));
    }

    [Fact]
    public void KingLocksOneSpawnPointAndGivesItBackInPlace()
    {
        Play.Game();
        EnemiesSpawner spawner = EnemiesSpawner.instance;
        Transform[] all = spawner.spawnPoints.ToArray();
        // Play.Menu seeds Random with 7, so these 20 spawns give a repeatable set of locked
        // points: only Right and Up.
        var locked = Enumerable.Range(0, 20).Select(_ =>
        {
            spawner.SpawnKingSkel();
            Transform gone = all.Except(spawner.spawnPoints).Single();
            Assert.Equal(3, spawner.spawnPoints.Count);
            spawner.UnlockAllSpawnPoints();
            // Assert.Equal compares sequences in order, so the unlocked point must return to its
            // original index, not be appended.
            Assert.Equal(all, spawner.spawnPoints);
            return gone.name;
        }).Distinct().OrderBy(n => n);
        Assert.Equal(new[] { "Spawn Right", "Spawn Up" }, locked);
    }

    [Fact]
    public void MissionBars_SkipCollectedMissions_OpenByStateOrAds_HideWhenNoneLeft()
    {
        Play.Menu();
        // Removes the firstRun flag Menu wrote, so the reloaded menu sees only the two mission
        // keys below.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("0mission", 2);
        PlayerPrefs.SetInt("2mission", 2);
        Play.Reload();
        MissionBar[] bars = MissionsCtr.instance.bars;
        // With missions 0 and 2 at state 2, the bars take the next ids in order: 1, 3, 4.
        Assert.Equal(new[] { 1, 3, 4 }, bars.Select(b => b.missionID));
        Assert.All(bars, b => Assert.False(b.collectButt.activeSelf));

        PlayerPrefs.SetInt("3mission", 1);
        PlayerPrefs.SetInt("4adsWatched", 3);
        MissionsCtr.instance.UpdateBars();
        // Mission 3 at state 1 and four ads watched at 3 open the second and third buttons;
        // mission 1 stays closed.
        Assert.Equal(new[] { false, true, true }, bars.Select(b => b.collectButt.activeSelf));
        Assert.True(MissionsCtr.instance.reminder.activeSelf);

        // Marking every other mission of the 18 as 2 leaves no mission to refill the bar once
        // mission 3 is collected, so that bar hides and its saved id becomes -1.
        foreach (int id in Enumerable.Range(0, 18).Except(new[] { 1, 3, 4 }))
        {
            PlayerPrefs.SetInt(id + "mission", 2);
        }
        Play.Do("click MenuSceneUICTR.EnableMissionsMenu");
        bars[1].Collect();
        Play.Do("wait 1.2");
        Assert.Equal(new[] { true, false, true }, bars.Select(b => b.gameObject.activeSelf));
        Assert.Equal(-1, PlayerPrefs.GetInt("bar1ID"));
    }

    [Fact]
    public void CoinMissionOpensWhenTheMenuLoadsWithEnoughSavedCoins()
    {
        Play.Menu();
        PlayerPrefs.SetInt("totalCoins1", 50);
        Play.Reload();
        Assert.Equal(1, PlayerPrefs.GetInt("2mission"));
        Assert.True(MissionsCtr.instance.bars[2].collectButt.activeSelf);
    }

    [Fact]
    public void BackStack_OverlayClosesOnce_BlockedWhilePressedOrCollecting()
    {
        Play.Menu();
        // The first back closes the overlay; the second must not quit from the main menu.
        Play.Do("click MenuSceneUICTR.EnableDailyQuestMenu", "back", "back", "wait 0.7");
        Assert.False(Play.Shown("Daily Quest"));
        Assert.True(Play.Shown("Main Menu"));
        Assert.False(Engine.quit);

        Play.Do("click MenuSceneUICTR.EnableWorldsMenu");
        // While a button counts as pressed, back is ignored and Worlds stays shown.
        ClickableButton.pressed = true;
        Play.Do("back");
        Assert.True(Play.Shown("Worlds"));
        ClickableButton.pressed = false;

        Play.Do("click MenuSceneUICTR.EnableStoreMenu");
        // The collect menu replaces Store but keeps Worlds under it; back is ignored until the
        // coins are collected.
        MenuSceneUICTR.instance.EnableCollectMenu(100);
        Assert.False(Play.Shown("Store"));
        Assert.True(Play.Shown("Collect") && Play.Shown("Worlds"));
        Play.Do("back");
        Assert.True(Play.Shown("Collect"));
        Play.Do("click CollectCoinsMenu.Collect", "back");
        Assert.True(Play.Shown("Main Menu"));
        Assert.False(Play.Shown("Collect") || Play.Shown("Worlds"));
    }

    [Fact]
    public void RateUs_WaitsForTheGameCount_RateOrDeclineEndsIt()
    {
        Play.Menu();
        // Two games give no popup and leave the count unchanged; three games show it.
        PlayerPrefs.SetInt("timesPlayed", 2);
        Play.Reload();
        Assert.Null(MNRateUsPopup.current);
        Assert.Equal(2, PlayerPrefs.GetInt("timesPlayed"));

        PlayerPrefs.SetInt("timesPlayed", 3);
        Play.Reload();
        Play.Do("popup decline");
        Assert.Equal(1, PlayerPrefs.GetInt("rateAccepts"));
        Assert.False(PlayerPrefs.HasKey("lastRateUsDate"));
        PlayerPrefs.SetInt("timesPlayed", 9);
        Play.Reload();
        Assert.Null(MNRateUsPopup.current);

        // A past date brings the popup back after declining; rating ends it for good.
        PlayerPrefs.SetString("lastRateUsDate", DateTime.Now.AddDays(-1).ToString());
        Play.Reload();
        Assert.NotNull(MNRateUsPopup.current);
        Play.Do("popup rate");
        Play.Reload();
        Assert.Null(MNRateUsPopup.current);
    }

    [Fact]
    public void DaysGone_IsNegativeBeforeTheFirstMidnightThenCountsWholeDays()
    {
        Play.Menu();
        daysTimer timer = DailyQuestCtr.instance.timer;
        // Without a "dailyQuest" key the result is -1; a date one day back gives 0 and three days
        // back gives 2.
        Assert.Equal(-1, timer.daysGone());
        PlayerPrefs.SetString("dailyQuest", DateTime.Now.AddDays(-1).ToString());
        Assert.Equal(0, timer.daysGone());
        PlayerPrefs.SetString("dailyQuest", DateTime.Now.AddDays(-3).ToString());
        Assert.Equal(2, timer.daysGone());
    }
}
