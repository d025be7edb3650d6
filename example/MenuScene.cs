/*
 * Builds the menu scene: a camera, a plane on layer 8, a draggable hero model, canvas menus and a
 * Managers tree of controllers. Each menu is a text object titled in upper case, and only the main
 * menu starts active. killKeys and packIds are shared by index with GameScene's kill counters,
 * Program's price list and the store's product fields. Missions fills MissionsData's parallel
 * lists with one entry per mission id, so every list must gain exactly one item per id.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

/// <summary>
/// The menu scene (build index 0) as Unity would load it: the objects, texts and buttons that the
/// menu scripts point at.
/// </summary>
public static class MenuScene
{
    /// <summary>
    /// Index k here is mob kind k in Missions and in GameScene's kill counters.
    /// </summary>
    public static readonly string[] killKeys = { "killedCaterpillars", "killedSkeletons", "killedEliteSkeletons", "killedBats", "killedFatDragons" };
    /// <summary>
    /// By index these are the consumable product ids, the prices registered in Program, and the
    /// store's four pack fields.
    /// </summary>
    public static readonly string[] packIds = { "coins1000", "coins5000", "coins10000", "coins20000" };

    public static void Build()
    {
        Obj("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        // Program registers layer 8 under the name "plane".
        Obj("Plane").layer = 8;
        ObjectRotator model = Obj("Hero Model").AddComponent<ObjectRotator>();
        Anim(model.gameObject);
        model.xDragLimit = model.yDragLimit = 2;
        model.minRotation = new Vector3(-20, -45, 0);
        model.maxRotation = new Vector3(20, 45, 0);

        Transform canvas = Obj("Canvas").transform;
        Transform managers = Obj("Managers").transform;
        MenuSceneUICTR ui = Obj("UI", managers).AddComponent<MenuSceneUICTR>();
        ui.coinsText = Text("Coins", canvas);
        ui.coinsAnimator = Anim(ui.coinsText.gameObject);
        // Only the main menu starts visible.
        ui.mainMenu = Menu("Main Menu", canvas, true);
        ui.worldsMenu = Menu("Worlds", canvas);
        ui.upgradeMenu = Menu("Upgrades", canvas);
        ui.missionsMenu = Menu("Missions", canvas);
        ui.creditsMenu = Menu("Credits", canvas);
        ui.dailyQuestMenu = Menu("Daily Quest", canvas);
        ui.dailyQuestAnims = Anim(ui.dailyQuestMenu);
        ui.storeMenu = Menu("Store", canvas);
        ui.storeMenuAnims = Anim(ui.storeMenu);
        ui.CollectMenu = Menu("Collect", canvas);
        // CollectMenu is the menu object, and collectMenu is the CollectCoinsMenu component on
        // that same object.
        ui.collectMenu = ui.CollectMenu.AddComponent<CollectCoinsMenu>();
        ui.collectMenuCoinsText = Text("Collect Coins", ui.CollectMenu.transform);
        ui.loaderMenu = Menu("Loading", canvas);
        ui.comingSoonMenu = Menu("Coming Soon", canvas);
        ui.remindSilverChestMenu = Menu("Silver Chest", canvas);
        Transform main = ui.mainMenu.transform;

        MissionsCtr missions = Obj("Missions Controller", managers).AddComponent<MissionsCtr>();
        missions.gameObject.AddComponent<MenuMissionsCtr>();
        Missions(missions.gameObject.AddComponent<MissionsData>());
        // The "!" reminder starts hidden on the main menu.
        missions.reminder = Text("Missions Reminder", main, "!", false).gameObject;
        missions.starsText = Text("Stars", ui.missionsMenu.transform);
        // All three bars send their stars to this one target, 8 units up in the missions menu.
        RectTransform starTarget = new GameObject("Stars Target", typeof(RectTransform)).GetComponent<RectTransform>();
        starTarget.SetParent(ui.missionsMenu.transform);
        starTarget.position = new Vector3(0, 8, 0);
        Animator missionsAnims = Anim(ui.missionsMenu);
        // All three bars share one controller, whose "getNew" clip calls UpdateNewData at 0.3 s.
        RuntimeAnimatorController barAnims = new RuntimeAnimatorController().On("getNew", 0.3f, "UpdateNewData");
        missions.bars = Enumerable.Range(0, 3).Select(i =>
        {
            // 4 - 2 * i stacks the bars at y 4, 2 and 0 for i 0, 1 and 2.
            MissionBar bar = At("Bar" + i, ui.missionsMenu.transform, 0, 4 - 2 * i, 0).AddComponent<MissionBar>();
            bar.keyName = "bar" + i;
            bar.animator = Anim(bar.gameObject, barAnims);
            bar.descriptionText = Text("Bar" + i + " Description", bar.transform);
            bar.logoImg = Obj("Bar" + i + " Logo", bar.transform).AddComponent<Image>();
            bar.adsButt = Obj("Bar" + i + " Ads Button", bar.transform);
            bar.adsText = Text("Bar" + i + " Ads", bar.adsButt.transform);
            bar.collectButt = Text("Bar" + i + " Collect Button", bar.transform, "COLLECT").gameObject;
            bar.statusText = Text("Bar" + i + " Status", bar.transform);
            bar.StarImg = Obj("Bar" + i + " Star", bar.transform);
            bar.StarFinishPosTransform = starTarget;
            bar.starTransTime = 1;
            // The curve from (0, 0) to (1, 1) moves the star evenly over its 1 s trip.
            bar.starTransCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
            bar.menuAnims = missionsAnims;
            return bar;
        }).ToArray();

        GameObject shop = Obj("Shop", managers);
        ShopController store = shop.AddComponent<ShopController>();
        // The same four ids become the store's consumable products.
        shop.AddComponent<PurchaseManager>().consumableIds = packIds;
        shop.AddComponent<TapdaqController>();
        store.noAds5kGold = packIds[0];
        store.noAds25kGold = packIds[1];
        store.noAds50kGold = packIds[2];
        store.noAds200kGold = packIds[3];
        Transform storeMenu = ui.storeMenu.transform;
        store.noAds5kGoldText = Text("Price 1000", storeMenu);
        store.noAds25kGoldText = Text("Price 5000", storeMenu);
        store.noAds50kGoldText = Text("Price 10000", storeMenu);
        store.noAds200kGoldText = Text("Price 20000", storeMenu);

        RateUsController rate = Obj("Rate Us", managers).AddComponent<RateUsController>();
        rate.title = "Rate us";
        rate.message = "Enjoying the game?";
        rate.rateus = "Rate";
        rate.decline = "No, thanks";
        rate.remind = "Later";
        rate.timesPlayedDelay = 3;

        UpgradesReminderCtr upgrades = Obj("Upgrades Reminder", managers).AddComponent<UpgradesReminderCtr>();
        upgrades.reminder = Text("Upgrade Reminder", main, "!", false).gameObject;

        DailyQuestCtr quest = Obj("Daily Quest Controller", managers).AddComponent<DailyQuestCtr>();
        quest.readyMark = Text("Daily Ready", ui.dailyQuestMenu.transform, "READY", false).gameObject;
        // The timer sits on the main menu's Daily Timer text and writes into that same Text.
        quest.timer = Text("Daily Timer", main).gameObject.AddComponent<daysTimer>();
        quest.timer.keyName = "dailyQuest";
        quest.timer.timerText = quest.timer.GetComponent<Text>();
        quest.timer.completeText = "READY";
        // When the timer completes, UpdateBars shows the ready mark once daysGone() is 0 or more.
        quest.timer.OnComplete.AddListener(quest.UpdateBars);

        SoundsCtr sounds = Obj("Sounds", managers).AddComponent<SoundsCtr>();
        sounds.source = sounds.gameObject.AddComponent<AudioSource>();
        sounds.music = sounds.gameObject.AddComponent<AudioSource>();
        sounds.menuBGM = Clip("menu music");

        // Only the first CrossSceneData survives later loads, because a new copy destroys itself
        // in Awake.
        Obj("Cross Scene Data").AddComponent<CrossSceneData>().minUpgradePrice = 150;
    }

    /// <summary>
    /// The menu's text is its title in upper case, and the menu is hidden unless active is true.
    /// </summary>
    static GameObject Menu(string title, Transform canvas, bool active = false)
    {
        return Text(title, canvas, title.ToUpper(), active).gameObject;
    }

    /// <summary>
    /// The 18 missions, by id: three tiers of kills for each of the five mob kinds and three of
    /// coins earned; the first tier of each kind carries its achievement.
    /// </summary>
    static void Missions(MissionsData data)
    {
        // Kinds 0 to 4 are the mob kinds of killKeys and names, and 5 means coins. Each kind
        // appears exactly three times.
        int[] kind = { 0, 1, 5, 2, 3, 5, 4, 0, 1, 2, 3, 5, 4, 0, 1, 2, 3, 4 };
        string[] names = { "caterpillars", "skeletons", "elite skeletons", "bats", "fat dragons" };
        string[] achievements = { GPGSIds.achievement_50_caterpillars, GPGSIds.achievement_50_skeletons, GPGSIds.achievement_50_elite_skeletons, GPGSIds.achievement_50_bats, GPGSIds.achievement_50_fat_dragons, GPGSIds.achievement_50_gold };
        int[][] amounts = { new[] { 50, 100, 200 }, new[] { 50, 500, 2000 } };
        for (int id = 0; id < kind.Length; id++)
        {
            int k = kind[id];
            // The tier is the number of earlier ids with the same kind. For example, id 5 is kind
            // 5, and id 2 came before it, so id 5 is tier 1.
            int tier = kind.Take(id).Count(x => x == k);
            // Kinds 0 to 4 divide to row 0 (50, 100, 200 kills), and kind 5 to row 1 (50, 500,
            // 2000 coins). Id 5 therefore asks for 500 coins.
            int amount = amounts[k / 5][tier];
            data.description.Add(k == 5 ? "Earn " + amount + " coins" : "Kill " + amount + " " + names[k]);
            data.amountNeeded.Add(amount);
            // Kill missions of one kind share a single key across all tiers, while coin missions
            // get totalCoins1 to totalCoins3.
            data.key.Add(k == 5 ? "totalCoins" + (tier + 1) : killKeys[k]);
            // Only tier 0 carries an achievement, and achievements[5] is the gold one.
            data.googlePlayID.Add(tier == 0 ? achievements[k] : string.Empty);
            // 3 + 2 * tier needs 3, 5 or 7 ads.
            data.adsRequaired.Add(3 + 2 * tier);
            data.activeLogo.Add(new Sprite { name = "open " + id });
            data.inactiveLogo.Add(new Sprite { name = "closed " + id });
        }
    }
}
