/*
 * Plays whole runs through the Play helper with scripted steps (waits, swipes, clicks on named
 * handlers) and checks the outcome through the game's static instances, screen texts and
 * PlayerPrefs. Every test starts with Play.Game or Play.Menu, and those starting in the menu write
 * PlayerPrefs before the click that loads the game scene so the run reads them. Several tests then
 * stop the spawner or change its delays and chances so only what they place takes part.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Each use reads the static instance afresh, so after a scene load these follow the current
    /// run's objects.
    /// </summary>
    static EnemiesSpawner Spawner => EnemiesSpawner.instance;
    static PlayerCtr Hero => PlayerCtr.instance;

    [Fact]
    public void SwipePicksTheSideByQuadrantAndStrikesTheMobThere()
    {
        Play.Game();
        Spawner.SpawnMob(2);
        GameObject mob = Spawner.mobs[0];
        // The short (10, -5) swipe is expected to turn the hero DOWN while adding no combat
        // trigger; the larger one, away from the mob's side, plays "fattack" and leaves the mob
        // standing.
        Play.Do("wait 4.2", "swipe 10 -5", "wait 0.1");
        Assert.Equal(PlayerCtr.Dir.DOWN, Hero.direction);
        Assert.Empty(Hero.combatAnims.triggers);

        Play.Do("swipe 50 -40", "wait 0.3");
        Assert.Equal(new[] { "fattack" }, Hero.combatAnims.triggers);
        Assert.True(mob.activeInHierarchy);

        Play.Do("swipe -50 40", "wait 0.3");
        Assert.Equal(PlayerCtr.Dir.UP, Hero.direction);
        Assert.Equal("attack", Hero.combatAnims.triggers.Last());
        Assert.False(mob.activeInHierarchy);
        Assert.Equal("1", Play.Text("Score"));
        // eulerAngles wraps into 0 to 360, so facing UP is checked as a yaw within ten degrees of
        // 180.
        Assert.InRange(Hero.transform.eulerAngles.y, 170, 190);
        Assert.True(Hero.canAttack);
    }

    [Fact]
    public void WavesComeFasterAndBringPickupsOnTheirTimers()
    {
        Play.Menu();
        // With armoramount 3 the next test's HP text reads 2 after one hit, so this large value
        // keeps the hero alive through the long waits.
        PlayerPrefs.SetInt("armoramount", 100000);
        Play.Do("click MenuSceneUICTR.LoadGameScene", "wait 3.9");
        Assert.Empty(Spawner.mobs);
        Assert.Equal(4, Spawner.mobsMaxSpawnDelay);

        Play.Do("wait 25");
        Assert.InRange(Spawner.mobs.Count, 6, 20);
        Assert.All(Spawner.mobs, m => Assert.InRange(m.GetComponent<mob1>().mobLvl, 1, 2));
        Assert.InRange(Spawner.mobsMaxSpawnDelay, 1.5f, 3.5f);
        Assert.Single(Spawner.freezes);
        Assert.Empty(Spawner.massKills);

        // By a total wait of 198.9 both delays sit at 1.5; the exact counts of 13 freezes and 6
        // mass kills tie the pickup timers to that total.
        Play.Do("wait 170");
        Assert.Equal(1.5f, Spawner.mobsMinSpawnDelay);
        Assert.Equal(1.5f, Spawner.mobsMaxSpawnDelay);
        Assert.NotEmpty(Spawner.mobsT[4]);
        Assert.Equal(13, Spawner.freezes.Count);
        Assert.Equal(6, Spawner.massKills.Count);
    }

    [Fact]
    public void MobWalksInHitsIsPushedBackAndDiesWithRewards()
    {
        Play.Menu();
        PlayerPrefs.SetInt("armoramount", 3);
        Play.Do("click MenuSceneUICTR.LoadGameScene", "wait 0.1");
        GameController.instance.StopSpawn();
        SkillsData.instance.coinsChance = 100;
        // Set on LevelBuilder's first mob before SpawnMob(0); the spawned mob is then expected to
        // survive one strike and die on the second.
        LevelBuilder.instance.mobs[0].GetComponent<mob1>().health = 2;
        Spawner.SpawnMob(0);
        GameObject mob = Spawner.mobs[0];
        // By now the mob stands at x -1.5 and has struck the hero, whose HP text fell from the
        // stored 3 to 2.
        Play.Do("wait 5.6");
        Assert.Equal(new Vector3(-1.5f, 0, 0), mob.transform.position);
        Assert.Equal("2", Play.Text("HP"));

        Play.Do(Play.swipes[PlayerCtr.Dir.LEFT], "wait 0.3");
        Assert.True(mob.transform.position.x < -1.5f);
        Assert.True(Play.Shown("Caterpillar HP Bar"));
        Assert.Equal("0", Play.Text("Score"));

        Play.Do("wait 2", Play.swipes[PlayerCtr.Dir.LEFT], "wait 0.3");
        Assert.False(mob.activeInHierarchy);
        Assert.Equal("1", Play.Text("Score"));
        Assert.Equal(1, GameMissionsCtr.instance.CaterpilsKilled);
        Assert.Equal(1, GameController.instance.coinsFromGame);
        Assert.Equal("+1", Play.Active(CoinsSpawner.instance.coins).Single().GetComponent<DropCoin>().countText.text);
        Assert.Single(Play.Active(MobDeathPartyclesSpawner.instance.pars));

        // Reading the killed mob's object again expects this spawn to bring that same object back;
        // with the freeze on it should be at x 7.5 (9 - 1.5) to one decimal.
        SpellsCtr.instance.Freeze();
        Spawner.SpawnMob(1);
        Play.Do("wait 2");
        Assert.Equal(9 - 1.5f, mob.transform.position.x, 1);
    }

    [Fact]
    public void StrikingPickupsFreezesKillsAllOrCollectsCoins()
    {
        Play.Game();
        // Short pickup delays and mob delays of 100 leave exactly one freeze and one mass-kill
        // pickup after the 1.1 of spawning, as the Single calls require.
        Spawner.freezeDelay = 0.6f;
        Spawner.bombDelay = 1;
        Spawner.mobsMinSpawnDelay = Spawner.mobsMaxSpawnDelay = 100;
        GameController.instance.BeginSpawn();
        Play.Do("wait 1.1");
        GameController.instance.StopSpawn();
        GameObject freeze = Spawner.freezes.Single(), bomb = Spawner.massKills.Single();
        // Only spawn points on a side other than the bomb's are used, so the bomb swipe is not
        // aimed at either mob and both deaths come from the mass kill.
        int[] free = Enumerable.Range(0, 4).Where(i => Play.Side(Spawner.spawnPoints[i].position) != Play.Side(bomb.transform.position)).ToArray();
        Spawner.SpawnMob(free[0]);
        Spawner.SpawnMob(free[1]);
        SkillsData.instance.coinsChance = 100;

        Play.Do("wait 3.9", Play.swipes[Play.Side(freeze.transform.position)], "wait 0.3");
        Assert.True(SpellsCtr.instance.isFreezing);
        Assert.False(freeze.activeInHierarchy);

        // Mass-kill deaths count toward score and the caterpillar tally but, even with coinsChance
        // 100, add no coins to the run.
        Play.Do("wait 0.5", Play.swipes[Play.Side(bomb.transform.position)], "wait 0.3");
        Assert.Empty(Play.Active(Spawner.mobs));
        Assert.False(bomb.activeInHierarchy);
        Assert.Equal("2", Play.Text("Score"));
        Assert.Equal(2, GameMissionsCtr.instance.CaterpilsKilled);
        Assert.Equal(0, GameController.instance.coinsFromGame);
        Assert.Single(Play.Active(MobDeathPartyclesSpawner.instance.bpars));

        Spawner.SpawnCoin(new Vector3(6, 0, 0));
        Play.Do("wait 3.7", Play.swipes[PlayerCtr.Dir.RIGHT], "wait 0.3");
        Assert.Equal(5, GameController.instance.coinsFromGame);
        Assert.Contains(Play.Active(CoinsSpawner.instance.coins), c => c.GetComponent<DropCoin>().countText.text == "+5");
    }

    [Fact]
    public void KingComesAtTheScoreKillsNearMobsDropsCoinsAndLeaves()
    {
        Play.Game(quiet: false);
        string[] order = Spawner.spawnPoints.Select(p => p.name).ToArray();
        // A score of 5 is expected to bring the king, who takes one spawn point while present; the
        // list shrinks to 3 and later returns to the saved order.
        Hero.score = 5;
        Play.Do("wait 3.8");
        Spawner.SpawnMob(1);
        Spawner.SpawnMob(2);
        Play.Do("wait 0.3");
        KingSkeleton king = KingSkeleton.instance;
        Assert.NotNull(king);
        Assert.Equal(3, Spawner.spawnPoints.Count);
        Assert.Equal(2, Spawner.mobs.Count);

        Play.Do("wait 0.3");
        Assert.Single(Play.Active(Spawner.mobs));
        Assert.Equal(5, Hero.score);

        Play.Do("wait 2");
        // Assert.Null would test the reference the test still holds; == goes through the engine's
        // Object operator, where a destroyed object equals null.
        Assert.True(king == null);
        Assert.Equal(3, Spawner.coins.Count);
        Assert.Equal(order, Spawner.spawnPoints.Select(p => p.name));
        Assert.False(Spawner.spawnedKing);
        Assert.Equal(4, LingSkelCtr.instance.coinsCount);
        Assert.Equal(15, LingSkelCtr.instance.nextSpawnScore);
    }

    [Fact]
    public void HeroDiesAndTheResultsShowTheRun()
    {
        Play.Game();
        // DieWithOneCoin ends a run with one kill and one coin, so score, kill tally, best1,
        // earned and stored coins all read 1 and the doubled offer reads 2.
        Play.DieWithOneCoin();
        Assert.Equal("0", Play.Text("HP"));
        Assert.True(Hero.died);
        Assert.True(Hero.GetComponent<BloodSpawner>().blood.isPlaying);
        Assert.False(GameController.instance.spawner.activeSelf);
        Assert.Single(Spawner.mobs);
        Assert.Equal(1, AdsGame.instance.interstitialsShown);
        Assert.Equal(1, PlayerPrefs.GetInt("killedCaterpillars"));
        Assert.Contains("score 1 to LEADERBOARD_ID_PLACEHOLDER", PlayGamesScript.posted);
        Assert.Equal("1", Play.Text("Result Score"));
        Assert.Equal(1, PlayerPrefs.GetInt("best1"));
        Assert.True(Play.Shown("New Record"));
        Assert.Equal("1", Play.Text("Earned Coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("coins"));
        Assert.Equal("1", Play.Text("Coins"));
        Assert.Equal("2", Play.Text("x2 Coins"));
        // One coin is below the 150 that the menu test shows the cheapest upgrade needs, and no
        // mission was completed.
        Assert.False(Play.Shown("Upgrade Button"));
        Assert.False(Play.Shown("New Mission Button"));
    }

    [Fact]
    public void DoubleCoinsBanksTheRunsCoinsOnceMore()
    {
        Play.Game();
        Play.DieWithOneCoin();
        Play.Do("click ResultsMenuCtr.x2CoinsFromGame");
        Assert.Equal(2, PlayerPrefs.GetInt("coins"));
        Assert.Equal("2", Play.Text("Earned Coins"));
        Assert.Equal("2", Play.Text("Coins"));
        Assert.False(Play.Shown("x2 Bar"));
    }

    [Fact]
    public void ResurrectFadesRestoresHpAndClearsTheField()
    {
        Play.Game();
        Play.DieWithOneCoin();
        Spawner.SpawnMob(2);
        Play.Do("click PlayerCtr.Resurrect", "wait 0.3");
        Assert.True(Play.Shown("Black Fader"));
        Play.Do("wait 0.8");
        Assert.False(Play.Shown("Black Fader"));
        Assert.False(Hero.died);
        Assert.Equal("1", Play.Text("HP"));
        Assert.False(Play.Shown("Results"));
        Assert.Empty(Play.Active(Spawner.allObjs));
        Play.Do("wait 4");
        Assert.Single(Play.Active(Spawner.mobs));
    }

    [Fact]
    public void LeavingARunGoesHomeRestartsOrOpensATab()
    {
        Play.Game();
        Play.Do("click GameController.GoToMissions", "wait 0.1");
        Assert.Equal(0, Engine.scene);
        Assert.True(Play.Shown("Missions"));
        Assert.False(Play.Shown("Main Menu"));

        Play.Do("click MenuSceneUICTR.LoadGameScene", "wait 0.1", "click GameController.GoToUpgrades", "wait 0.1");
        Assert.True(Play.Shown("Upgrades"));

        Play.Do("click MenuSceneUICTR.LoadGameScene", "wait 0.1", "click GameController.RestartScene", "wait 0.1");
        Assert.Equal(1, Engine.scene);
        Assert.Equal("1", Play.Text("HP"));

        Play.Do("click GameController.GoToMainMenu", "wait 0.1");
        Assert.True(Play.Shown("Main Menu"));
    }

    [Fact]
    public void RunsUnlockTheWaitingMissionsAndResetTheirProgress()
    {
        Play.Menu();
        PlayerPrefs.SetInt("killedCaterpillars", 49);
        PlayerPrefs.SetInt("totalCoins1", 49);
        PlayerPrefs.SetInt("killedBats", 7);
        Play.Do("click MenuSceneUICTR.LoadGameScene", "wait 0.1");
        GameController.instance.StopSpawn();
        Assert.Equal(0, PlayerPrefs.GetInt("killedBats"));
        Assert.Equal(49, PlayerPrefs.GetInt("killedCaterpillars"));

        // The run's one kill and one coin take killedCaterpillars and totalCoins1 from 49 to 50,
        // completing waiting missions and resetting both counters to 0.
        Play.DieWithOneCoin();
        Assert.Equal(1, PlayerPrefs.GetInt("0mission"));
        Assert.Equal(1, PlayerPrefs.GetInt("2mission"));
        Assert.Equal(3, PlayerPrefs.GetInt("1mission"));
        Assert.Equal(0, PlayerPrefs.GetInt("killedCaterpillars"));
        Assert.Equal(0, PlayerPrefs.GetInt("totalCoins1"));
        Assert.True(Play.Shown("New Mission Button"));
    }

    [Fact]
    public void TutorialSendsOneMobASideWithHintsThenStartsTheWaves()
    {
        Play.Game(firstRun: true, quiet: false);
        Assert.True(TutorialCtr.instance.tutor);
        for (int point = 0; point < 4; point++)
        {
            GameObject mob = Play.Active(Spawner.mobs).Single();
            Assert.Equal(Play.sides[point], Play.Side(mob.transform.position));
            // The tutorial mob stops with animator speed 0, a hint naming its side in lower case
            // appears, and HP stays 1, so it does not hurt the hero.
            Play.Do("wait 6");
            Assert.Equal(0, mob.GetComponent<mob1>().anims.speed);
            Assert.Contains(Engine.Live, g => g.name == "Hint" && g.GetComponent<UnityEngine.UI.Text>().text.Contains(Play.sides[point].ToString().ToLower()));
            Assert.Equal("1", Play.Text("HP"));
            Play.Do(Play.swipes[Play.sides[point]], "wait 0.3");
            Assert.Equal(point + 1, TutorialCtr.instance.spawnPoint);
            Assert.Equal(point + 1, MobDeathPartyclesSpawner.instance.pars.Count);
            Assert.False(Play.Shown("Hint"));
        }
        // Tutorial kills leave the score at 0; after the fourth the waves begin and one mob
        // appears within a wait of 4.1.
        Assert.False(TutorialCtr.instance.tutor);
        Assert.Equal("0", Play.Text("Score"));
        Assert.Empty(Play.Active(Spawner.mobs));
        Play.Do("wait 4.1");
        Assert.Single(Play.Active(Spawner.mobs));
    }

    [Fact]
    public void SavedWeaponAndArmourShow()
    {
        Play.Menu();
        PlayerPrefs.SetInt("weapon", 2);
        PlayerPrefs.SetInt("armor", 3);
        Play.Do("click MenuSceneUICTR.LoadGameScene", "wait 0.1");
        // Assert.Equal compares sequences, so the weapon object must also come before the armour
        // one in Engine.Live.
        Assert.Equal(new[] { "Weapon 2", "Armor 3" }, Engine.Live.Where(g => g.name.StartsWith("Weapon") || g.name.StartsWith("Armor")).Select(g => g.name));
    }
}
