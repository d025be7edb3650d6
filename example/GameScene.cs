/*
 * Builds the gameplay scene in one pass and wires each component's fields to the objects made just
 * before it. The camera gets both shake components, and the hero gets its controller, equipment
 * and blood effect. A Managers tree holds the game-wide controllers, and an arena holds the spawn
 * points. Mob, Particles and Results return ready objects for Build to assign, so an object must
 * exist before any field that points at it. The kill keys come from MenuScene.killKeys, so the
 * game's kill counters and the menu's missions share one set of keys.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

/// <summary>
/// The game scene (build index 1) as Unity would load it: the hero at the origin, four spawn points
/// around it, two king points, the prefabs, world 1's settings and the HUD.
/// </summary>
public static class GameScene
{
    public static void Build()
    {
        // Looking 55 degrees down from (0, 10, -7) aims the view at the origin where Hero sits,
        // since atan(10 / 7) is about 55 degrees.
        GameObject camera = At("Main Camera", null, 0, 10, -7);
        camera.transform.eulerAngles = new Vector3(55, 0, 0);
        camera.AddComponent<Camera>();
        // CamShaker.Shake finds Chaker1 with GetComponent, so both components must live on this
        // same camera object.
        Chaker1 chaker = camera.AddComponent<Chaker1>();
        CamShaker shaker = camera.AddComponent<CamShaker>();
        // CamShaker passes these values to Chaker1.DoShake, so each shake jitters x and y by up to
        // ±0.1 for 0.15 s.
        shaker.duration = 0.15f;
        shaker.power = 0.1f;

        Transform canvas = Obj("Canvas").transform;
        GameObject hero = Obj("Hero");
        PlayerCtr player = hero.AddComponent<PlayerCtr>();
        player.hpText = Text("HP", canvas);
        player.scoreText = Text("Score", canvas);
        // The chained On calls pair clip names with method names at times. A hit on "attack" fires
        // damage, sound and shake together at 0.15 s and re-enables attacks at 0.3 s. A miss on
        // "fattack" does its sound and shake at 0.1 s and re-enables at 0.25 s.
        player.combatAnims = Anim(hero, new RuntimeAnimatorController()
            .On("attack", 0.15f, "TryToDoDamage").On("attack", 0.15f, "DamageSound").On("attack", 0.15f, "shakeCam").On("attack", 0.3f, "EnableAttacks")
            .On("fattack", 0.1f, "MissDamageSound").On("fattack", 0.1f, "missAttackCamShake").On("fattack", 0.25f, "EnableAttacks"));
        player.damageDistance = 2.5f;
        player.minDamageDistance = 0.5f;
        player.camShaker1 = chaker;
        player.fadeTime = 0.5f;
        // The black fader starts inactive under the canvas.
        player.blackFaderImg = Obj("Black Fader", canvas, false).AddComponent<Image>();
        player.canAttack = true;
        // The two sword sounds become bypass sources, which SoundsCtr.HeroAttack plays in place of
        // a plain clip.
        player.meleAudiosA = new[] { "sword 1", "sword 2" }.Select(n => new AndroidAudioBypass.BypassAudioSource { clip = Clip(n) }).ToArray();
        HeroEquipCtr equip = hero.AddComponent<HeroEquipCtr>();
        equip.weaponKey = "weapon";
        equip.armorKey = "armor";
        // Range(1, 3) yields 1, 2 and 3, and only item 1 starts active, so the hero begins with
        // the first weapon and the first armor showing.
        equip.weapons = Enumerable.Range(1, 3).Select(i => Obj("Weapon " + i, hero.transform, i == 1)).ToArray();
        equip.armors = Enumerable.Range(1, 3).Select(i => Obj("Armor " + i, hero.transform, i == 1)).ToArray();
        hero.AddComponent<BloodSpawner>().blood = Obj("Blood", hero.transform).AddComponent<ParticleSystem>();

        Transform managers = Obj("Managers").transform;
        GameObject game = Obj("Game", managers);
        GameController controller = game.AddComponent<GameController>();
        controller.coinsText = Text("Coins", canvas);
        controller.coinsBarAnims = Anim(controller.coinsText.gameObject);
        // The loader and results menus start hidden.
        controller.loaderMenu = Text("Loading", canvas, "LOADING", false).gameObject;
        controller.resultsMenu = Results(canvas);
        GameMissionsCtr kills = game.AddComponent<GameMissionsCtr>();
        // The keys go in mob-kind order, the same indices MenuScene.Missions uses, so a kill
        // counted here matches a mission's key there.
        kills.catersKey = MenuScene.killKeys[0];
        kills.skelsKey = MenuScene.killKeys[1];
        kills.skellWarrKey = MenuScene.killKeys[2];
        kills.batKey = MenuScene.killKeys[3];
        kills.fatDragKey = MenuScene.killKeys[4];

        // All five mobs share this one material for their death particles.
        Material blood = new Material { name = "blood" };
        // The Mob arguments are level, health, speed and worth, and worth sets both damage and
        // coin drop. For example, Fat Dragon is level 5 with 3 health, speed 1.2, and deals and
        // drops 3.
        LevelBuilder.LevelSettings world1 = new LevelBuilder.LevelSettings
        {
            mobs = new[]
            {
                Mob<mob1>("Caterpillar", 1, 1, 1.5f, 1, blood),
                Mob<mob1>("Skeleton", 2, 1, 1.8f, 1, blood),
                Mob<mob1>("Elite Skeleton", 3, 2, 1.6f, 2, blood),
                Mob<mob1>("Bat", 4, 1, 2.5f, 2, blood),
                Mob<mob1>("Fat Dragon", 5, 3, 1.2f, 3, blood)
            },
            mobsSpawnDelay = Range(1.5f, 4),
            spawnMinDelPS = 0.02f,
            spawnMaxDelPS = 0.05f,
            percToNextMob = 0.2f,
            timeForAllMobs = 120,
            mobsSpawnChance = new AnimationCurve(new Keyframe(0, 0.2f), new Keyframe(1, 1)),
            mobsSpeedFactor = Range(1, 1.8f),
            speedFactorPerSec = 0.005f
        };
        game.AddComponent<LevelBuilder>().lvlSettingsList.Add(world1);
        LingSkelCtr kingCtr = game.AddComponent<LingSkelCtr>();
        kingCtr.firstSpawnScore = 5;
        kingCtr.otherSpawnScore = 10;
        kingCtr.startCoinsCount = 3;
        kingCtr.maxCoinsCount = 6;
        kingCtr.increaseCoinsCount = 1;
        // Freeze pickups come after 10 to 20 s and bombs after 20 to 40 s; each freeze holds
        // isFreezing true for 5 s.
        SpellsCtr spells = game.AddComponent<SpellsCtr>();
        spells.freezeDelay = Range(10, 20);
        spells.bombDelay = Range(20, 40);
        spells.freezeTime = 5;
        SkillsData skills = game.AddComponent<SkillsData>();
        // Both skill levels sit at 50, the middle of their 0 to 100 range, and a killed mob drops
        // coins 30 percent of the time.
        skills.freezePerc = skills.bombPerc = 50;
        skills.coinsChance = 30;
        TutorialCtr tutorial = game.AddComponent<TutorialCtr>();
        // All four hints share the name "Hint" and start hidden; only their text and field tell
        // them apart.
        tutorial.leftHint = Text("Hint", canvas, "Swipe left to strike!", false).gameObject;
        tutorial.rightHint = Text("Hint", canvas, "Swipe right to strike!", false).gameObject;
        tutorial.upHint = Text("Hint", canvas, "Swipe up to strike!", false).gameObject;
        tutorial.downHint = Text("Hint", canvas, "Swipe down to strike!", false).gameObject;
        SoundsCtr sounds = game.AddComponent<SoundsCtr>();
        // Effects play as one-shots on source, while music carries the background track, so the
        // two don't replace each other.
        sounds.source = game.AddComponent<AudioSource>();
        sounds.music = game.AddComponent<AudioSource>();
        sounds.heroSpawn = Clip("hero spawn");
        sounds.heroMiss = Clip("miss");
        sounds.heroDie = Clip("hero dies");
        sounds.heroGetDamage = Clip("hero hurt");
        sounds.gameBGM = Clip("game music");
        game.AddComponent<AdsGame>();
        MobDeathPartyclesSpawner particles = game.AddComponent<MobDeathPartyclesSpawner>();
        particles.particle = Particles("Death Particles");
        particles.bombParticle = Particles("Bomb Particles");
        CoinsSpawner coins = game.AddComponent<CoinsSpawner>();
        // The coin popup is the template that CoinsSpawner clones when its pool has no inactive
        // popup. DropCoin and its count Text share this object.
        coins.coinPrefab = Obj("Coin Popup");
        coins.coinPrefab.AddComponent<DropCoin>().countText = coins.coinPrefab.AddComponent<Text>();
        Engine.Prefab(coins.coinPrefab);

        GameObject spawnerObj = Obj("Spawner", managers);
        // The controller gets the Spawner object itself, not its EnemiesSpawner component.
        controller.spawner = spawnerObj;
        EnemiesSpawner spawner = spawnerObj.AddComponent<EnemiesSpawner>();
        Transform arena = Obj("Arena").transform;
        // The four spawn points lie 9 units from the hero along ±x and ±z, which surrounds it on
        // all sides.
        spawner.spawnPoints = new List<Transform>
        {
            At("Spawn Left", arena, -9, 0, 0).transform,
            At("Spawn Right", arena, 9, 0, 0).transform,
            At("Spawn Up", arena, 0, 0, 9).transform,
            At("Spawn Down", arena, 0, 0, -9).transform
        };
        // The king has only two points, 6 units out on +x and +z, closer than the mob spawns.
        spawner.kingSkelSpawnPoints = new List<Transform> { At("King Point Right", arena, 6, 0, 0).transform, At("King Point Up", arena, 0, 0, 6).transform };
        // Pickups reuse Mob. Because T is not mob1 itself, they get no attack events, and level
        // and worth 0 leave them with no damage and no coins. The king coin instead has worth 5.
        spawner.freezeSpell = Mob<FreezeSpell>("Freeze Pickup", 0, 1, 1.5f, 0, null);
        spawner.massKillSpell = Mob<MassKillSpell>("Bomb Pickup", 0, 1, 1.5f, 0, new Material { name = "bomb" });
        spawner.coin = Mob<CoinPickup>("King Coin", 0, 1, 2, 5, null);
        GameObject king = Obj("King Skeleton");
        KingSkeleton kingSkel = king.AddComponent<KingSkeleton>();
        // The king's 3 to 6 coin range matches kingCtr's start count of 3 and maximum of 6.
        kingSkel.coinsRange = Range(3, 6);
        kingSkel.spwanDelay = 0.3f;
        kingSkel.anims = Anim(king);
        kingSkel.particles = Obj("King Particles", king.transform).AddComponent<ParticleSystem>();
        kingSkel.mobsKillDist = 3;
        spawner.kingSkel = Engine.Prefab(king);
    }

    /// <summary>
    /// A mob prefab: its Animator's "attack" clip hits the hero, then reloads; an HP bar over it.
    /// </summary>
    static GameObject Mob<T>(string name, int level, float health, float speed, int worth, Material material) where T : mob1
    {
        GameObject g = Obj(name);
        T mob = g.AddComponent<T>();
        mob.mobLvl = level;
        // Only plain mob1 prefabs get attack events: damage to the hero at 0.4 s, then a reload at
        // 0.6 s. Pickup subclasses get an Animator with no controller.
        mob.anims = Anim(g, typeof(T) == typeof(mob1) ? new RuntimeAnimatorController().On("attack", 0.4f, "TryToDoDamageToHero").On("attack", 0.6f, "ReloadAttack") : null);
        mob.health = health;
        mob.speed = speed;
        // Push-back, attack delay and reach are the same for every mob, and level, health, speed
        // and worth are what vary.
        mob.pushBackPower = 3;
        mob.atkDelay = 1;
        mob.damageDistance = 1.5f;
        mob.deathParticlesMaterisl = material;
        mob.damage = mob.coinsDrop = worth;
        // The HP holder sits 2 units above the mob and carries hpFaceCam.
        GameObject hp = At(name + " HP", g.transform, 0, 2, 0);
        hp.AddComponent<hpFaceCam>();
        // Creating the object with typeof(RectTransform) gives it a RectTransform for GetComponent
        // to find. Passing false to SetParent keeps the bar's local values under the holder.
        mob.hpBar = new GameObject(name + " HP Bar", typeof(RectTransform)).GetComponent<RectTransform>();
        mob.hpBar.SetParent(hp.transform, false);
        return Engine.Prefab(g);
    }

    /// <summary>
    /// A particle prefab needs both a Renderer and a ParticleSystem on the same object.
    /// </summary>
    static GameObject Particles(string name)
    {
        GameObject g = Obj(name);
        g.AddComponent<Renderer>();
        g.AddComponent<ParticleSystem>();
        return Engine.Prefab(g);
    }

    /// <summary>
    /// The results menu is an inactive "RESULTS" text whose children hold score, coins and buttons.
    /// The x2 count text is nested inside its own bar object, so hiding the bar hides the count
    /// too.
    /// </summary>
    static GameObject Results(Transform canvas)
    {
        GameObject menu = Text("Results", canvas, "RESULTS", false).gameObject;
        Transform t = menu.transform;
        ResultsMenuCtr results = menu.AddComponent<ResultsMenuCtr>();
        results.resultScoreText = Text("Result Score", t);
        results.earnedCoinsText = Text("Earned Coins", t);
        results.x2CoinsBar = Obj("x2 Bar", t);
        results.x2CoinsCountText = Text("x2 Coins", results.x2CoinsBar.transform);
        results.newRecordBar = Text("New Record", t, "NEW RECORD!").gameObject;
        results.newMissionButt = Text("New Mission Button", t, "NEW MISSION").gameObject;
        results.newUpgradeButt = Text("Upgrade Button", t, "UPGRADE").gameObject;
        return menu;
    }
}
