// The scenes and assets the game's scene files would hold, built in code (assets are blank placeholders).
using System.Collections.Generic;
using System.Linq;
using dalritec;
using MoreMountains.CorgiEngine;
using Ricimi;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using zendator;
using zendator.anim;
using zendator.items;
using zendator.ui;

public static partial class Program {
    /// <summary>
    /// Written by Assets and read by Menu, Map and Platformer, so Assets must run before any of
    /// those scenes is built.
    /// </summary>
    static Transform assets;
    static AllGatchaItems gatcha;
    static GameObject row, pushWeapon, levelPopup;
    static Adventure adventure;

    /// <summary>
    /// Makes a new object with the given name and optional parent, then returns an existing T or
    /// adds one; the lookup matters for T = Transform, which every GameObject already has and which
    /// Prefab asks for.
    /// </summary>
    static T C<T>(string name, Transform parent = null) where T : Component {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }
    /// <summary>
    /// The listener is added only when one is given; callers that pass none attach behaviour
    /// afterwards, such as a MenuFlowButton or a SelectLevel.
    /// </summary>
    static Button Btn(string name, UnityAction click = null, Transform parent = null) {
        var b = C<Button>(name, parent);
        if (click != null) b.onClick.AddListener(click);
        return b;
    }
    /// <summary>
    /// Prefabs are parented under the inactive assets holder, so they stay inactive in the
    /// hierarchy and their Awake and Update do not run until a copy is made.
    /// </summary>
    static GameObject Prefab(string name) => C<Transform>(name, assets).gameObject;

    // Project assets: prefabs (kept under an inactive holder), item definitions and the Resources settings.
    static void Assets() {
        assets = new GameObject("Assets").transform;
        assets.gameObject.SetActive(false);
        // The holder and its prefabs outlive the loads from Menu to Map to Level1, which still use
        // them.
        Object.DontDestroyOnLoad(assets);

        var db = ScriptableObject.CreateInstance<ItemDb>();
        // The item name "cart" ties the ItemDb entry to its price below and to the shop listing's
        // myName in Menu.
        var cart = Prefab("cart").AddComponent<PwrCart>();
        cart.myName = "cart"; cart.myTitle = "Mine cart"; cart.myDescr = "Ride over everything"; cart.Icon = new Sprite();
        db.items.Add(cart);
        var prices = ScriptableObject.CreateInstance<EconomySettings>();
        prices.prices["cart"] = new Purchaseable { coin = 100, gems = 2 };
        var levels = ScriptableObject.CreateInstance<LevelObjects>();
        // Zone "A" with levels "1" and "2" matches the zone and lvl set on the LevelSelectButtons
        // in Menu.
        levels.zones["A"] = new LevelZone { bgThemeName = "desert", levels = new[] { "1", "2" }.Select(n => new dalritec.Level { levelName = n }).ToList() };
        // Registered under the names the Instance getters pass to GetInstance, such as "ItemDb"
        // and "EconomySettings".
        Host.AddResource("ItemDb", db);
        Host.AddResource("EconomySettings", prices);
        Host.AddResource("LevelObjects", levels);
        Host.AddResource("Options", ScriptableObject.CreateInstance<Options>());

        gatcha = ScriptableObject.CreateInstance<AllGatchaItems>();
        // Nine items: items[0] is "hat", which the HatIcon tint tracks, and the last, "crown", is
        // the spin's grand prize.
        foreach (var n in new[] { "hat", "scarf", "boots", "cap", "tie", "sneakers", "beanie", "bowtie", "crown" }) {
            var item = ScriptableObject.CreateInstance<ItemBase>();
            item.name = item.title = n;
            item.icon = new Sprite();
            gatcha.items.Add(item);
        }

        row = Prefab("InventoryRow");
        var drag = row.AddComponent<InventoryDragMe>();
        drag.myImg = row.AddComponent<Image>();
        drag.titleTxt = C<Text>("Title", row.transform);
        drag.descrTxt = C<Text>("Descr", row.transform);

        var shot = Prefab("PushShot");
        shot.AddComponent<Projectile>().LifeTime = 1f;
        shot.AddComponent<PushProjectile>();
        shot.AddComponent<BoxCollider2D>().isTrigger = true;
        pushWeapon = Prefab("PushWeapon");
        var push = pushWeapon.AddComponent<ForceShoot>();
        // Uses are at least 0.5 seconds apart, at most 2 charges are held, and regenRate is 2; the
        // pooler hands out copies of the PushShot prefab, whose Projectile lives 1 second.
        push.TimeBetweenUses = 0.5f; push.regenRate = 2f; push.maxCharges = 2;
        pushWeapon.AddComponent<MoreMountains.Tools.SimpleObjectPooler>().GameObjectToPool = shot;

        adventure = ScriptableObject.CreateInstance<Adventure>();
        // The name feeds Adventure.saveId, giving "adventure?tag=Forest" as the save key.
        adventure.name = "Forest";
        // Only Level1 starts accessible; Level2 keeps the default.
        adventure.levels.Add(new zendator.Level { levelName = "Level1", canBeAccessed = true });
        adventure.levels.Add(new zendator.Level { levelName = "Level2" });
        // Level1 gets three star requirements: money and saves with value 5, and time with value
        // 60.
        foreach (var goal in new[] { StarRequrementManager.Reqirement.money, StarRequrementManager.Reqirement.saves, StarRequrementManager.Reqirement.time })
            adventure.levels[0].levelScene.requirements.Add(new StarRequrementManager.ReqData { type = goal, value = goal == StarRequrementManager.Reqirement.time ? 60 : 5 });
        levelPopup = Prefab("LevelPopup");
        var check = levelPopup.AddComponent<LevelPopupCheck>();
        check.title = C<Text>("LevelTitle", levelPopup.transform);
        var info = C<LevelPopupInformation>("MoneyGoal", levelPopup.transform);
        info.requirement = StarRequrementManager.Reqirement.money;
        var goalText = info.gameObject.AddComponent<PopupReplace.PopupReplace>();
        (goalText.text = info.gameObject.AddComponent<Text>()).text = "Collect {0} coins";
        Btn("PlayLevel", check.LoadScene, levelPopup.transform);
    }

    // The runner's menu scene: vault, menus, shop row, inventory, level select and the daily spin.
    static void Menu() {
        C<PlayerVault>("PlayerVault");
        C<VaultManager>("VaultManager").allItems = gatcha;
        var canvas = C<Canvas>("Canvas").transform;
        (flow = C<MenuFlow>("MenuFlow", canvas)).firstScene = "Main";
        flow.lockedSprite = new Sprite(); flow.unlockedSprite = new Sprite();
        flow.menuStates = new[] { "Main", "Shop", "Inventory", "Spin" }.ToDictionary(n => n, n => C<CanvasGroup>(n, canvas));
        flow.popupStates = new[] { "NotEnoughCoin", "NotEnoughGem" }.ToDictionary(n => n, n => C<CanvasGroup>(n, canvas));
        foreach (var p in flow.popupStates.Values) p.gameObject.SetActive(false);
        // Builds ToMain, ToShop, ToInventory and ToSpin, each with a MenuFlowButton showing the
        // menu of its key; they are not parented to the canvas.
        var to = flow.menuStates.Keys.ToDictionary(m => m, m => Btn("To" + m));
        foreach (var m in to.Keys) to[m].gameObject.AddComponent<MenuFlowButton>().menuToShow = m;
        total = C<ShowTotal>("Total", canvas);
        total.coinTxt = C<Text>("Coins", canvas); total.gemTxt = C<Text>("Gems", canvas);

        var shop = flow.menuStates["Shop"].transform;
        (listing = C<PurchaseListing>("CartListing", shop)).myName = "cart";
        listing.icon = C<Image>("Icon", shop);
        listing.title = C<Text>("Title", shop); listing.descr = C<Text>("Descr", shop);
        listing.coinPrice = C<Text>("CoinPrice", shop); listing.GemPrice = C<Text>("GemPrice", shop);
        // Opening the shop also calls DoUpdate, so the listing's texts are filled when the shop is
        // shown.
        to["Shop"].onClick.AddListener(listing.DoUpdate);
        Btn("BuyCoin", listing.BuyCoin);
        // GetCoins sits under the NotEnoughCoin popup and adds 100 coins, the cart's coin price.
        Btn("GetCoins", () => PlayerVault.Instance.AddCoin(100), flow.popupStates["NotEnoughCoin"].transform);

        var inv = flow.menuStates["Inventory"].transform;
        (invList = C<VerticalLayoutGroup>("InventoryList", inv).gameObject.AddComponent<InventoryInitList>()).prefab = row;
        slot = C<Image>("EquipSlot", inv).gameObject.AddComponent<InventoryDropMe>();
        slot.receivingImage = slot.GetComponent<Image>();
        (slot.btn = slot.gameObject.AddComponent<Button>()).enabled = false;
        var tint = C<Image>("HatIcon", inv).gameObject.AddComponent<EnableWhenUnlocked>();
        // Tints the HatIcon with the hat item, black while it is locked.
        tint.myData = gatcha.items[0]; tint.lockedColor = Color.black;
        var play = C<NextScene>("PlayScene"); play.sceneToLoad = "Map";
        Btn("Play", play.Load);

        // Two buttons, LevelA1 and LevelA2, in zone "A"; only level "1" is discovered by default.
        foreach (var lvl in new[] { "1", "2" }) {
            var b = Btn("LevelA" + lvl).gameObject.AddComponent<LevelSelectButton>();
            b.zone = "A"; b.lvl = lvl; b.isDiscoverdByDefault = lvl == "1";
            b.bgImage = C<Image>("Bg", b.transform);
            b.displayText = C<Transform>("Text", b.transform).gameObject;
        }

        var wheel = C<SpinWheel>("Wheel", canvas);
        // Eight segment images; SpinWheel fills them from the first eight sprites of
        // UpdateIconsEvent's list.
        wheel.icons = Enumerable.Range(0, 8).Select(i => C<Image>("Segment" + i, wheel.transform)).ToList();
        spin = C<SpinManager>("SpinManager", canvas);
        spin.allItems = gatcha; spin.grandPrize = gatcha.items.Last();
        // SpinButton starts the wheel; when it stops, SpinWheel hands the landed segment to
        // SpinManager.ApplyResult.
        spin.spinButton = Btn("SpinButton", wheel.Spin).gameObject;
        spin.buyButton = Btn("BuySpin", spin.Purchase).gameObject;
        spin.popup = C<Popup>("SpinPopup", canvas);
        spin.prizeOpen = C<PopupOpener>("PrizeOpener", canvas); spin.prizeOpen.popupPrefab = Prefab("PrizePopup");
        spin.noCoinPopup = C<PopupOpener>("NoCoinOpener", canvas); spin.noCoinPopup.popupPrefab = Prefab("NoCoinPopup");
        spin.SpinComplete = new UnityEvent();
    }

    // The platformer's map: the adventure's card, and per level its card (stars) and the button opening its popup.
    static void Map() {
        var canvas = C<Canvas>("MapCanvas").transform;
        var card = C<Button>("Forest", canvas).gameObject.AddComponent<AdventureCard>();
        card.adventure = adventure;
        card.text = C<TMPro.TextMeshProUGUI>("Progress", card.transform);
        PopupOpener opener = null;
        // Per level, a "<name>Card" LevelCard with three Star children and a "Select<name>" button
        // whose PopupOpener uses the level popup prefab.
        foreach (var level in adventure.levels) {
            var stars = Btn(level.levelName + "Card", null, canvas).gameObject.AddComponent<LevelCard>();
            stars.currentAdventure = adventure; stars.level = level;
            stars.stars = Enumerable.Range(1, 3).Select(i => C<Transform>("Star" + i, stars.transform).gameObject).ToList();
            var select = Btn("Select" + level.levelName, null, canvas).gameObject.AddComponent<SelectLevel>();
            select.adventure = adventure; select.levelName = level.levelName;
            (opener = select.popup = select.gameObject.AddComponent<PopupOpener>()).popupPrefab = levelPopup;
        }
        // opener is replaced on each pass, so AutoLoadPopup gets the last level's opener,
        // Level2's.
        C<AutoLoadPopup>("AutoPopup", canvas).popup = opener;
    }

    // A level of the platformer: level manager, hero with abilities, push weapon and animation view, HUD, lives,
    // resources, a coin, a crate, a spike, the goal, stars and achievements.
    static void Platformer() {
        C<CheckPoint>("Start");
        // The respawn delay of 1 second is what Program waits for before checking the respawn.
        C<LevelManager>("LevelManager").RespawnDelay = 1f;
        C<StrangeEventManager>("Events");
        C<CharacterAnimationLoader>("AnimationLoader");
        // One achievement with a target of 5 and a reward of 10 points.
        C<AchievementManager>("Achievements").Achievements = new[] { new Achievement { Name = "Money Grubber", target = 5, RewardPoints = 10 } };

        var hudView = new GameObject("HudView");
        (hud = C<HUDManager>("HUD")).firstScene = "Hud";
        // Two HUD states: Hud shows hudView, which holds the HUD widgets, and Lose shows its own
        // view.
        hud.menuStates = new Dictionary<string, List<GameObject>> {
            { "Hud", new List<GameObject> { hudView } }, { "Lose", new List<GameObject> { new GameObject("LoseView") } } };
        (lives = C<LifeManager>("Lives"))._life = 3;
        lives._UiLife = Enumerable.Range(1, 3).Select(i => C<Transform>("Life" + i, hudView.transform).gameObject).ToList();
        C<CollectedCoins>("CoinCounter").text = C<Text>("CoinText", hudView.transform);
        C<UICircleShoot>("PushCooldown", hudView.transform).circle = C<Slider>("Circle", hudView.transform);
        res = C<InLevelResourceManager>("Resources");

        // Tagged "Player" and typed as a player character; the controller starts grounded and
        // health starts at 3.
        var hero = new GameObject("Dustin") { tag = "Player" };
        hero.AddComponent<Character>().CharacterType = Character.CharacterTypes.Player;
        var controller = hero.AddComponent<CorgiController>();
        controller.State.IsGrounded = true;
        hero.AddComponent<Health>().InitialHealth = 3;
        var vn = hero.AddComponent<CharControlVN>();
        vn._controller = controller;
        // The abilities and the weapon handler are wired into CharControlVN by hand.
        vn._horizMove = hero.AddComponent<CharacterHorizontalMovement>();
        vn._jump = hero.AddComponent<CharacterJump>();
        vn._hook = hero.AddComponent<CorgiRemoteHookAbility>();
        vn._weapon = hero.AddComponent<CharacterHandleWeapon>();
        vn._weapon.InitialWeapon = pushWeapon.GetComponent<ForceShoot>();
        hero.AddComponent<SkeletonAnimation>();
        hero.AddComponent<ForceShootEvent>();
        hero.AddComponent<BoxCollider2D>();
        // Spine clip names that CharControlVN plays for each state.
        vn.idle1 = "idle1"; vn.idle2 = "idle2"; vn.run = "run"; vn.push = "push"; vn.victory = "victory"; vn.death = "death";
        vn.jumpStart = "jump_start"; vn.jumpHang = "jump_hang"; vn.jumpEnd = "jump_end";
        vn._isGrounded = true;

        var coin = C<MoneyPickup>("Coin");
        // Each pickup is worth 5, the same as the achievement's target.
        coin.pickValue = 5;
        (C<ActionOnPlayerSpawn>("CoinReset").spawn = new UnityEvent()).AddListener(() => coin.gameObject.SetActive(true));
        C<Rigidbody2D>("Crate").gameObject.AddComponent<BoxCollider2D>();
        C<DamageOnTouch>("Spike");
        C<LevelComplete>("Goal").TimeForVictAnim = 2f;
        C<CountStars>("Stars");
        // Collect calls SaveToVault, and ToMap loads "Map" through ChangeLevel.
        Btn("Collect", res.SaveToVault);
        var toMap = C<ChangeLevel>("MapLoader"); toMap.nextLevel = "Map";
        Btn("ToMap", toMap.LevelChange);
    }

    /// <summary>
    /// Looks the object up by name first, so the name must belong to an active object in the loaded
    /// scene.
    /// </summary>
    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
}
