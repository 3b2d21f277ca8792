/*
 * Checks the menu and meta game: vault and inventory saves, shop purchases, level buttons and
 * adventure maps, the gatcha wheel and item lists, scene changes, and level starts. Fresh resets
 * the host onto a temp folder, or onto a given one to reopen saved data, and clears
 * helpers.UniqueString's static _usedStrings by reflection. Setting clears a Scriptable<T> cache
 * the same way and registers a new asset under a Resources name, so lookups of that setting get
 * the test's asset. Builders make catalogue components, gatcha items, adventures, goals and a map
 * scene. Scenes given to Host.RegisterScene run their builder when loaded by name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using dalritec;
using MoreMountains.Tools;
using Ricimi;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using zendator;
using zendator.items;
using zendator.remote;
using zendator.ui;

public class MetaGameTests
{
    static string Fresh(string path = null)
    {
        Host.Reset();
        Host.PersistentDataPath = path ?? Directory.CreateTempSubdirectory("meta-tests").FullName;
        // Clears the private static table of used strings, so ids handed out in an earlier test
        // don't count as taken in this one.
        typeof(helpers.UniqueString).GetField("_usedStrings", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        return Host.PersistentDataPath;
    }

    // A settings asset as Resources would give it on a fresh start.
    static T Setting<T>(string name) where T : ScriptableObject
    {
        // Nulls the private static cached instance of Scriptable<T>, so the next lookup finds the
        // asset registered below and not one from an earlier test.
        typeof(Scriptable<T>).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        var asset = ScriptableObject.CreateInstance<T>();
        Host.AddResource(name, asset);
        return asset;
    }

    /// <summary>
    /// Title and description are derived from the name ("cart title", "cart text"), which is what
    /// the asserts compare; each entry gets its own new Sprite so icons can be checked by identity.
    /// </summary>
    static T Comp<T>(string name, int maxStack = 1) where T : MetaComponent
    {
        var c = new GameObject(name).AddComponent<T>();
        c.myName = name;
        c.myTitle = name + " title";
        c.myDescr = name + " text";
        c.Icon = new Sprite();
        c.maxStack = maxStack;
        c.showInActionBar = true;
        return c;
    }

    /// <summary>
    /// Two entries: cart stacks to 3, magnet to 1.
    /// </summary>
    static ItemDb Catalogue()
    {
        var db = Setting<ItemDb>("ItemDb");
        db.items.Add(Comp<PwrCart>("cart", 3));
        db.items.Add(Comp<PwrAttract>("magnet"));
        return db;
    }

    static T UI<T>(string name = "ui") where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    /// <summary>
    /// Price 10 is what the store listing is expected to print.
    /// </summary>
    static ItemBase Gatcha(string name)
    {
        var item = ScriptableObject.CreateInstance<ItemBase>();
        item.name = name;
        item.title = name;
        item.desc = name + " text";
        item.icon = new Sprite();
        item.price = 10;
        return item;
    }

    static AllGatchaItems AllOf(params ItemBase[] items)
    {
        var all = ScriptableObject.CreateInstance<AllGatchaItems>();
        all.items.AddRange(items);
        return all;
    }

    /// <summary>
    /// Invokes onClick directly, so the component's object must carry a Button; the builders add
    /// one before the component.
    /// </summary>
    static void Click(Component c)
    {
        c.GetComponent<Button>().onClick.Invoke();
    }

    /// <summary>
    /// Adds to VaultManager's resources, which the wheel, coin purchases and Balance read.
    /// </summary>
    static void AddMoney(int money)
    {
        var pack = new ResourcePacket();
        pack.money = money;
        VaultManager.Instance.AddResourcesToVault(pack);
    }

    /// <summary>
    /// 50 − 20 = 30 coins and 4 gems are saved with two items; after reopening, the totals show 30
    /// and 4, and items get their icon and title from the catalogue by name.
    /// </summary>
    [Fact]
    public void J1_VaultSavesItemsAndMoneyAndLoadsThemOnTheNextStart()
    {
        string path = Fresh();
        var db = Catalogue();
        var vault = UI<PlayerVault>("vault");
        vault.AddItemToInventory("cart");
        vault.AddItemToInventory("magnet");
        vault.AddCoin(50);
        vault.RemCoin(20);
        vault.AddGem(4);
        // Each item gets its own uId; the cleared used-string table lets this run start from
        // scratch.
        Assert.NotEqual(vault.savedInventory[0].uId, vault.savedInventory[1].uId);

        // Reopens the same folder; Fresh cleared the ItemDb setting, so the catalogue is
        // registered again.
        Fresh(path);
        db = Catalogue();
        ShowTotal total;
        using (Host.Loading())
        {
            total = UI<ShowTotal>("total");
            total.coinTxt = UI<Text>();
            total.gemTxt = UI<Text>();
        }
        Host.Run(0.6f);

        Assert.Equal("30", total.coinTxt.text);
        Assert.Equal("4", total.gemTxt.text);
        total.gameObject.SetActive(false);
        // Hidden and shown again, then 5 coins are added with no run before the assert: the total
        // is expected to update at once to 30 + 5 = 35.
        total.gameObject.SetActive(true);
        Host.Run(0.6f);
        PlayerVault.Instance.AddCoin(5);
        Assert.Equal("35", total.coinTxt.text);
        var loaded = PlayerVault.Instance.savedInventory;
        Assert.Equal(new[] { "cart", "magnet" }, loaded.Select(i => i.name));
        // Same Sprite as the catalogue entry, so the icon comes from the catalogue and not from
        // the save.
        Assert.Same(db.items[0].Icon, loaded[0].icon);
        Assert.Equal("magnet title", loaded[1].title);

        string cartId = loaded[0].uId;
        PlayerVault.Instance.GetItem(cartId);
        PlayerVault.Instance.GetToken(cartId);
        // After GetItem, GetToken and UseItems on the cart's uId, the cart is expected in
        // Inventory and gone from the saved list, while magnet stays saved.
        PlayerVault.Instance.UseItems();
        Assert.Equal("cart", Assert.Single(PlayerVault.Instance.Inventory).myName);
        Assert.Equal("magnet", Assert.Single(PlayerVault.Instance.savedInventory).name);
    }

    /// <summary>
    /// A new cart starts at 1; setting 5 is clamped to maxStack 3; GetItem returns a new object on
    /// each call.
    /// </summary>
    [Fact]
    public void ItemStackIsClampedToItsMaximum()
    {
        Fresh();
        var db = Catalogue();
        Item cart = db.GetItem("cart");
        Assert.Equal(1, cart.Ammount);
        cart.Ammount = 5;
        Assert.Equal(3, cart.Ammount);
        Assert.NotSame(cart, db.GetItem("cart"));
    }

    /// <summary>
    /// Cart costs 100 coins or 2 gems: 99 coins opens NotEnoughCoin and buys nothing, exactly 100
    /// buys and leaves 0, and gems follow the same rule.
    /// </summary>
    [Fact]
    public void J2_ShopBuysWithEnoughMoneyAndOpensTheNotEnoughPopupWithout()
    {
        Fresh();
        Catalogue();
        var price = new Purchaseable();
        price.coin = 100;
        price.gems = 2;
        // Prices are keyed by the item's name.
        Setting<EconomySettings>("EconomySettings").prices["cart"] = price;
        PurchaseListing listing;
        CanvasGroup noCoin, noGem;
        using (Host.Loading())
        {
            var menu = UI<MenuFlow>("menu");
            menu.firstScene = "shop";
            menu.menuStates = new Dictionary<string, CanvasGroup> { { "shop", UI<CanvasGroup>() } };
            noCoin = UI<CanvasGroup>();
            noGem = UI<CanvasGroup>();
            // Popups are keyed by name; the test takes interactable as the sign that one opened.
            menu.popupStates = new Dictionary<string, CanvasGroup> { { "NotEnoughCoin", noCoin }, { "NotEnoughGem", noGem } };
            listing = UI<PurchaseListing>("listing");
            listing.myName = "cart";
            listing.icon = UI<Image>();
            listing.title = UI<Text>();
            listing.descr = UI<Text>();
            listing.coinPrice = UI<Text>();
            listing.GemPrice = UI<Text>();
        }
        Host.Step();
        // Fills the listing from the catalogue entry and its price.
        listing.DoUpdate();
        Assert.Equal("cart title", listing.title.text);
        Assert.Equal("100", listing.coinPrice.text);
        Assert.Equal("2", listing.GemPrice.text);

        var vault = PlayerVault.Instance;
        vault.AddCoin(99);
        listing.BuyCoin();
        Assert.True(noCoin.interactable);
        Assert.Empty(vault.savedInventory);

        vault.AddCoin(1);
        // 100 coins against a price of 100 succeeds, so an equal balance is enough.
        listing.BuyCoin();
        Assert.Equal(0, vault.coins);
        Assert.Equal("cart", Assert.Single(vault.savedInventory).name);

        listing.BuyGem();
        Assert.True(noGem.interactable);
        vault.AddGem(2);
        listing.BuyGem();
        Assert.Equal(0, vault.gems);
        Assert.Equal(2, vault.savedInventory.Count);
    }

    /// <summary>
    /// A menu with locked and unlocked sprites and one level button for zone and lvl, stepped once
    /// so the button has read its unlock state.
    /// </summary>
    static LevelSelectButton LevelButton(string zone, string lvl)
    {
        LevelSelectButton button;
        using (Host.Loading())
        {
            var menu = UI<MenuFlow>("menu");
            menu.menuStates = new Dictionary<string, CanvasGroup> { { "levels", UI<CanvasGroup>() } };
            menu.firstScene = "levels";
            menu.lockedSprite = new Sprite();
            menu.unlockedSprite = new Sprite();
            button = new GameObject("level").AddComponent<Button>().gameObject.AddComponent<LevelSelectButton>();
            button.zone = zone;
            button.lvl = lvl;
            button.bgImage = UI<Image>();
            button.displayText = new GameObject("text");
        }
        Host.Step();
        return button;
    }

    /// <summary>
    /// A level stays locked until its save id is unlocked; a click stores zone, level, id and
    /// number in Options, and the run scene loads the zone's background and fills the spawners from
    /// the level's weighted prefabs.
    /// </summary>
    [Fact]
    public void J5_LevelButtonIsLockedUntilUnlockedAndAClickSetsTheOptions()
    {
        string path = Fresh();
        var zone = new LevelZone();
        zone.bgThemeName = "desert";
        zone.levels = new List<dalritec.Level> { new dalritec.Level(), new dalritec.Level() };
        zone.levels[0].levelName = "1";
        zone.levels[1].levelName = "2";
        var button = LevelButton("A", "2");
        Assert.False(button.GetComponent<Button>().enabled);
        Assert.False(button.displayText.activeSelf);
        Assert.Same(MenuFlow.Instance.lockedSprite, button.bgImage.sprite);

        // The id is the zone followed by the level name, the same "A2" the click is expected to
        // put in lvlSaveId.
        LevelPersist.Unlock("A2");
        // Reopened so a new menu reads the unlock from disk.
        Fresh(path);
        Setting<LevelObjects>("LevelObjects").zones["A"] = zone;
        var options = Setting<Options>("Options");
        button = LevelButton("A", "2");
        Assert.True(button.GetComponent<Button>().enabled);
        Assert.Same(MenuFlow.Instance.unlockedSprite, button.bgImage.sprite);

        Click(button);
        Assert.Same(zone, options.zone);
        // lvl "2" matches levelName "2", which is levels[1] and level number 2.
        Assert.Same(zone.levels[1], options.level);
        Assert.Equal("A2", options.lvlSaveId);
        Assert.Equal(2, options.LvlNum);

        var ground = new SpawnRatio();
        ground.weight = 3;
        ground.prefab = new GameObject("ground");
        zone.levels[1].groundPrefabs = new List<SpawnRatio> { ground };
        zone.levels[1].secondSpawnPrefabs = new List<SpawnRatio> { new SpawnRatio() };
        bool background = false;
        MultipleObjectPooler first = null, sub = null;
        Host.RegisterScene("desert", () => background = true);
        Host.RegisterScene("run", () =>
        {
            var start = UI<OptionsAtStart>("start");
            first = UI<MultipleObjectPooler>("spawner");
            first.gameObject.SetActive(false);
            sub = UI<MultipleObjectPooler>("sub spawner");
            start.spawners = new List<GameObject> { first.gameObject };
            start.subSpawner = sub;
        });
        // Loading "run" is expected to load the "desert" background scene too, turn the first
        // spawner on and hand the prefabs to the poolers.
        UnityEngine.SceneManagement.SceneManager.LoadScene("run");
        Host.Step();
        Assert.True(background);
        Assert.True(first.gameObject.activeSelf);
        Assert.Same(ground.prefab, Assert.Single(first.Pool).GameObjectToPool);
        // The pool size comes from the ground prefab's weight 3; the empty second-spawn entry
        // leaves a null object to pool.
        Assert.Equal(3, first.Pool[0].PoolSize);
        Assert.Null(Assert.Single(sub.Pool).GameObjectToPool);
    }

    /// <summary>
    /// Weights 1 and 3 give the heavy entry 3 in 4 picks, about 3000 of 4000; 2700–3300 is the
    /// tolerance. With all weights 0 nothing is picked and null comes back.
    /// </summary>
    [Fact]
    public void WeightedRandomPicksByWeight()
    {
        var light = new SpawnRatio();
        light.weight = 1;
        var heavy = new SpawnRatio();
        heavy.weight = 3;
        var brokers = new List<SpawnRatio> { light, heavy };
        int heavyPicks = Enumerable.Range(0, 4000).Count(_ => WeightedRandom.GetRandom(brokers) == heavy);
        Assert.InRange(heavyPicks, 2700, 3300);
        heavy.weight = 0;
        light.weight = 0;
        Assert.Null(WeightedRandom.GetRandom(brokers));
    }

    /// <summary>
    /// The wheel shows the eight prizes, one spin unlocks one of them and blocks spinning until
    /// midnight, and an extra spin costs newRollPrice from the vault.
    /// </summary>
    [Fact]
    public void J7_WheelLandsOnAPrizeThatGetsUnlockedAndAnExtraSpinCostsCoins()
    {
        Fresh();
        var prizes = Enumerable.Range(0, 8).Select(i => Gatcha("prize" + i)).ToList();
        var crown = Gatcha("crown");
        SpinWheel wheel;
        SpinManager spin;
        using (Host.Loading())
        {
            UI<Canvas>("canvas");
            wheel = UI<SpinWheel>("wheel");
            wheel.icons = Enumerable.Range(0, 8).Select(i => UI<Image>("slot" + i)).ToList();
            spin = UI<SpinManager>("spin");
            spin.allItems = AllOf(prizes.Concat(new[] { crown }).ToArray());
            spin.grandPrize = crown;
            spin.spinButton = new GameObject("spin button");
            spin.buyButton = new GameObject("buy button");
            spin.popup = UI<Popup>("spin popup");
            spin.prizeOpen = UI<PopupOpener>("prize opener");
            spin.prizeOpen.popupPrefab = new GameObject("prize popup");
            spin.prizeOpen.popupPrefab.SetActive(false);
            spin.noCoinPopup = UI<PopupOpener>("no coin opener");
            spin.noCoinPopup.popupPrefab = new GameObject("no coin popup");
            spin.noCoinPopup.popupPrefab.SetActive(false);
            spin.SpinComplete = new UnityEvent();
        }
        Host.Step();
        // Compared after sorting by instance id, since the slots may be in any order; the crown is
        // not on the wheel.
        Assert.Equal(prizes.Select(p => p.icon).OrderBy(s => s.GetInstanceID()), wheel.icons.Select(i => i.sprite).OrderBy(s => s.GetInstanceID()));
        Assert.True(spin.spinButton.activeSelf);
        // Before any spin there is no countdown.
        Assert.Equal("00:00:00", SpinManager.TimeRemain());

        // An earlier spin day left its countdown target; the wheel was hidden and shown again.
        ES2.Save(new DateData { day = 1, hour = 12 }, "last activef");
        spin.gameObject.SetActive(false);
        spin.gameObject.SetActive(true);
        ItemBase shown = null;
        spin.lastPrize.Subscribe(p => shown = p);
        wheel.Spin();
        Host.Run(wheel.spinTime + 0.1f);
        // Initialize loads each prize's unlock state before purchased is read; exactly one prize
        // must be owned.
        var won = prizes.Where(p => { p.Initialize(); return p._ulock.purchased; }).ToList();
        Assert.Same(SpinManager.lastSprite, Assert.Single(won).icon);
        Assert.Same(won[0], shown);
        Assert.Equal(7, SpinManager.remainUntilGrandPrize);
        Assert.False(spin.spinButton.activeSelf);
        var toMidnight = DateTime.Today.AddDays(1) - DateTime.Now;
        // The text is "Next spin in " plus a time span; it must be within 2 s below the time left
        // until midnight to allow for the test's own run time.
        var wait = TimeSpan.Parse(SpinManager.TimeRemain().Substring("Next spin in ".Length));
        Assert.InRange(wait, toMidnight - TimeSpan.FromSeconds(2), toMidnight);

        // With no money the purchase is refused and spinning stays blocked.
        spin.Purchase();
        Assert.False(spin.spinButton.activeSelf);
        // Exactly newRollPrice is added, so the second purchase leaves 0.
        AddMoney(spin.newRollPrice);
        spin.Purchase();
        Assert.True(spin.spinButton.activeSelf);
        Assert.Equal(0, VaultManager.Instance.resources.money);
    }

    /// <summary>
    /// Three rows and three listings for two items: the spare of each is hidden, the owned hat
    /// shows no lock, and the locked scarf's row opens the locked popup.
    /// </summary>
    [Fact]
    public void J23_ItemListShowsLocksAndTheStoreListsTheCatalogue()
    {
        Fresh();
        var hat = Gatcha("hat");
        var scarf = Gatcha("scarf");
        // Initialize comes before PurchaseForZero so the owned state is stored for the lists to
        // read.
        hat.Initialize();
        hat.PurchaseForZero();
        var all = AllOf(hat, scarf);
        var lockedPopup = new GameObject("locked popup");
        lockedPopup.SetActive(false);
        var rows = new List<UpdateItem>();
        var listings = new List<StoreListing>();
        using (Host.Loading())
        {
            var gen = UI<GenItems>("gen");
            gen._FullList = all;
            gen._container = new GameObject("container").transform;
            var store = UI<GenStoreListing>("store");
            store._FullList = all;
            store._container = new GameObject("store container").transform;
            for (int i = 0; i < 3; i++)
            {
                var row = UI<UpdateItem>("row" + i);
                row.gameObject.AddComponent<PopupOpener>();
                row.icon = UI<Image>();
                row._lock = new GameObject("lock");
                row._lockedPopup = lockedPopup;
                row.transform.SetParent(gen._container);
                rows.Add(row);
                var listing = UI<StoreListing>("listing" + i);
                listing.icon = UI<Image>();
                listing.title = UI<Text>();
                listing.desc = UI<Text>();
                listing.price = UI<Text>();
                listing.transform.SetParent(store._container);
                listings.Add(listing);
            }
        }
        Host.Step();
        Assert.Equal(new[] { true, true, false }, rows.Select(r => r.gameObject.activeSelf));
        Assert.False(rows[0]._lock.activeSelf);
        Assert.True(rows[1]._lock.activeSelf);
        Assert.Same(lockedPopup, rows[1].GetComponent<PopupOpener>().popupPrefab);
        Assert.Equal("scarf", listings[1].title.text);
        Assert.Equal("10", listings[1].price.text);
        Assert.False(listings[2].gameObject.activeSelf);
    }

    /// <summary>
    /// On start each state component reports owned or locked, a selected row fills a popup built
    /// later, choosing a character sets the level's player, and a 5-coin purchase fails then
    /// succeeds once 5 money is added.
    /// </summary>
    [Fact]
    public void J23_ItemStateEventsPopupCharacterChoiceAndCoinPurchase()
    {
        Fresh();
        var hat = Gatcha("hat");
        hat.Initialize();
        hat.PurchaseForZero();
        var scarf = Gatcha("scarf");
        var hero = new GameObject("hero");
        hero.SetActive(false);
        var character = ScriptableObject.CreateInstance<CharacterItem>();
        character.charRef = hero.AddComponent<MoreMountains.CorgiEngine.Character>();
        character.icon = new Sprite();
        var log = new List<string>();
        UpdateItem row;
        SelectItems select;
        PurchaseWithCoins buy;
        using (Host.Loading())
        {
            row = UI<UpdateItem>("row");
            row.gameObject.AddComponent<PopupOpener>();
            row._item = scarf;
            row.icon = UI<Image>();
            row._lock = new GameObject("lock");
            foreach (var item in new[] { hat, scarf })
            {
                var state = UI<ActionOnItemState>(item.name + " state");
                state.itemToCheck = item;
                state.enabledEvt = new UnityEvent();
                state.disabledEvt = new UnityEvent();
                state.enabledEvt.AddListener(() => log.Add(item.name + " owned"));
                state.disabledEvt.AddListener(() => log.Add(item.name + " locked"));
            }
            select = UI<SelectItems>("select");
            select.character = character;
            select.img = UI<Image>();
            buy = UI<PurchaseWithCoins>("buy");
            buy.cost = 5;
            buy.PurchaseSuccess = new UnityEvent();
            buy.PurchaseFailed = new UnityEvent();
            buy.PurchaseSuccess.AddListener(() => log.Add("bought"));
            buy.PurchaseFailed.AddListener(() => log.Add("refused"));
        }
        Host.Step();
        // Selected before any popup exists; the popup built in the next loading block is expected
        // to show the scarf.
        row.Selected();
        GatchaPopupReplace popup;
        using (Host.Loading())
        {
            popup = UI<GatchaPopupReplace>("popup");
            popup.title = UI<Text>();
            popup.desc = UI<Text>();
            popup.icon = UI<Image>();
        }
        Host.Step();
        Assert.Equal("scarf", popup.title.text);
        Assert.Same(scarf.icon, popup.icon.sprite);

        select.Select();
        Assert.Same(character.charRef, MoreMountains.CorgiEngine.LevelManager.playerCharacter);
        Assert.Same(character.icon, select.img.sprite);
        // playerCharacter is static, so it is cleared here to keep this character out of later
        // tests.
        MoreMountains.CorgiEngine.LevelManager.playerCharacter = null;

        buy.Purchase();
        AddMoney(5);
        buy.Purchase();
        // The two state events come from start in creation order, then the refused and the bought
        // purchase.
        Assert.Equal(new[] { "hat owned", "scarf locked", "refused", "bought" }, log);
    }

    static zendator.Level Stage(string name, int stars, bool open)
    {
        var level = new zendator.Level();
        level.levelName = name;
        level.maxStarsRecived = stars;
        level.canBeAccessed = open;
        return level;
    }

    /// <summary>
    /// L1 has 2 stars and is open, L2 has none and is open, L3 has none and is closed.
    /// </summary>
    static Adventure World()
    {
        var adv = ScriptableObject.CreateInstance<Adventure>();
        adv.levels.Add(Stage("L1", 2, true));
        adv.levels.Add(Stage("L2", 0, true));
        adv.levels.Add(Stage("L3", 0, false));
        return adv;
    }

    [Fact]
    public void AdventureLevelsFollowTheirOrder()
    {
        var adv = World();
        Assert.Equal("L2", adv.LevelAfterThis("L1").levelName);
        // The last level returns itself, and an unknown name returns the first.
        Assert.Equal("L3", adv.LevelAfterThis("L3").levelName);
        Assert.Equal("L1", adv.LevelAfterThis("nowhere").levelName);
        Assert.Equal(2, adv.LevelNumber("L2"));
        // Level numbers start at 1; L2 is the first level without stars, and only L1 counts as
        // complete, so 1 of 3.
        Assert.Equal("L2", adv.NextLevelToPlay().levelName);
        Assert.Equal(1, adv.LevelsComplete().Item1);
        Assert.Equal(3, adv.LevelsComplete().Item2);
    }

    /// <summary>
    /// The card shows 1/3, a closed level's card is disabled with its stars hidden, clicking the
    /// card picks the adventure, and the go button loads the first level without stars.
    /// </summary>
    [Fact]
    public void J26_CardsShowProgressAndFirstIncompleteLoadsItsScene()
    {
        Fresh();
        var adv = World();
        bool loaded = false;
        Host.RegisterScene("L2", () => loaded = true);
        AdventureCard card;
        LevelCard locked;
        GoToFirstIncomplete go;
        using (Host.Loading())
        {
            card = new GameObject("card").AddComponent<Button>().gameObject.AddComponent<AdventureCard>();
            card.adventure = adv;
            card.text = UI<TMPro.TextMeshProUGUI>();
            locked = new GameObject("L3 card").AddComponent<Button>().gameObject.AddComponent<LevelCard>();
            locked.currentAdventure = adv;
            locked.level = Stage("L3", 0, false);
            locked.stars = new List<GameObject> { new GameObject("star") };
            go = new GameObject("go").AddComponent<Button>().gameObject.AddComponent<GoToFirstIncomplete>();
            go.adventure = adv;
        }
        Host.Step();
        Assert.Equal("1/3", card.text.text);
        Assert.False(locked.GetComponent<Button>().interactable);
        Assert.False(locked.stars[0].activeSelf);

        Click(card);
        Assert.Same(adv, VaultManager.Instance.adventure);
        Click(go);
        Host.Run(3f);
        Assert.True(loaded);
        Assert.Equal("L2", VaultManager.Instance.levelInPlay);
    }

    static StarRequrementManager.ReqData Goal(StarRequrementManager.Reqirement type, int value)
    {
        var req = new StarRequrementManager.ReqData();
        req.type = type;
        req.value = value;
        return req;
    }

    // The map: a button per level opening the level popup (title, time goal, Play), and the popup
    // that opens by itself.
    static Canvas Map(Adventure adv)
    {
        var assets = new GameObject("assets");
        assets.SetActive(false);
        var popup = new GameObject("level popup");
        popup.transform.SetParent(assets.transform);
        var check = popup.AddComponent<LevelPopupCheck>();
        check.title = UI<Text>("title");
        check.title.transform.SetParent(popup.transform);
        var info = UI<LevelPopupInformation>("time goal");
        info.transform.SetParent(popup.transform);
        info.requirement = StarRequrementManager.Reqirement.time;
        var replace = info.gameObject.AddComponent<PopupReplace.PopupReplace>();
        replace.text = info.gameObject.AddComponent<Text>();
        // {0} is filled with the time goal's value, so 60 gives "Finish in 60 s".
        replace.text.text = "Finish in {0} s";
        var play = new GameObject("Play").AddComponent<Button>();
        play.transform.SetParent(popup.transform);
        play.onClick.AddListener(check.LoadScene);

        var canvas = UI<Canvas>("map");
        var card = new GameObject("card").AddComponent<Button>().gameObject.AddComponent<AdventureCard>();
        card.adventure = adv;
        card.text = UI<TMPro.TextMeshProUGUI>();
        PopupOpener opener = null;
        foreach (var level in adv.levels)
        {
            var select = new GameObject(level.levelName).AddComponent<Button>().gameObject.AddComponent<SelectLevel>();
            select.adventure = adv;
            select.levelName = level.levelName;
            // opener is reassigned on each pass, so AutoLoadPopup gets the last level's opener.
            select.popup = opener = select.gameObject.AddComponent<PopupOpener>();
            opener.popupPrefab = popup;
            var levelCard = new GameObject(level.levelName + " card").AddComponent<Button>().gameObject.AddComponent<LevelCard>();
            levelCard.currentAdventure = adv;
            levelCard.level = level;
            levelCard.stars = new List<GameObject> { new GameObject("star 1"), new GameObject("star 2"), new GameObject("star 3") };
        }
        UI<AutoLoadPopup>("auto").popup = opener;
        return canvas;
    }

    /// <summary>
    /// The most recently opened popup is the map canvas's last child.
    /// </summary>
    static GameObject Popup(Canvas canvas)
    {
        return canvas.transform.GetChild(canvas.transform.childCount - 1).gameObject;
    }

    /// <summary>
    /// L2 has money 300 and time 60 goals; its button opens the popup titled "Level 2" with the
    /// time goal only, records the level in play, and Play loads the L2 scene.
    /// </summary>
    [Fact]
    public void J26_ALevelButtonOpensItsPopupWithTitleAndGoalAndPlayLoadsIt()
    {
        Fresh();
        var adv = World();
        adv.levels[1].levelScene.requirements.Add(Goal(StarRequrementManager.Reqirement.money, 300));
        adv.levels[1].levelScene.requirements.Add(Goal(StarRequrementManager.Reqirement.time, 60));
        bool loaded = false;
        Host.RegisterScene("L2", () => loaded = true);
        Canvas map;
        using (Host.Loading())
            map = Map(adv);
        Host.Run(0.6f);
        // Nothing has been finished yet, so no popup opens on its own.
        Assert.Equal(0, map.transform.childCount);

        Click(GameObject.Find("L2").GetComponent<SelectLevel>());
        Host.Step();
        var popup = Popup(map);
        Assert.Equal("Level 2", popup.GetComponentInChildren<LevelPopupCheck>().title.text);
        // info.requirement is time, so 60 fills the text and 300 does not.
        Assert.Equal("Finish in 60 s", popup.GetComponentInChildren<PopupReplace.PopupReplace>().text.text);
        Assert.Same(adv, VaultManager.Instance.adventure);
        Assert.Equal("L2", VaultManager.Instance.levelInPlay);

        Click(popup.GetComponentInChildren<Button>());
        Host.Run(3f);
        Assert.True(loaded);
    }

    /// <summary>
    /// Finishing L2 with 2 of 3 goals gives 2 stars, opens L3 and makes the map show L3's popup; a
    /// worse second run keeps the 2 stars.
    /// </summary>
    [Fact]
    public void J26_AFinishedLevelKeepsItsBestStarsOpensTheNextLevelAndTheMapShowsItsPopup()
    {
        string path = Fresh();
        Adventure adv = null;
        Canvas map = null;
        // Each call reopens the same folder and rebuilds the adventure and scenes, so the second
        // run reads what the first saved.
        void Start()
        {
            Fresh(path);
            adv = World();
            adv.name = "world";
            foreach (var goal in new[] { Goal(StarRequrementManager.Reqirement.money, 5), Goal(StarRequrementManager.Reqirement.saves, 1), Goal(StarRequrementManager.Reqirement.time, 60) })
                adv.levels[1].levelScene.requirements.Add(goal);
            Host.RegisterScene("map", () => map = Map(adv));
            Host.RegisterScene("L2", () =>
            {
                UI<MoreMountains.CorgiEngine.CheckPoint>("start");
                UI<MoreMountains.CorgiEngine.LevelManager>("level");
                UI<StrangeEventManager>("events");
                UI<InLevelResourceManager>("resources");
                UI<CutsceneManager>("cutscene");
                UI<LevelComplete>("goal").TimeForVictAnim = 1f;
                UI<CountStars>("stars");
                var player = new GameObject("player") { tag = "Player" };
                player.AddComponent<BoxCollider2D>();
                player.AddComponent<MoreMountains.CorgiEngine.Character>().CharacterType = MoreMountains.CorgiEngine.Character.CharacterTypes.Player;
            });
        }
        void OpenMap()
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("map");
            Host.Run(0.6f);
        }
        void Play(int money, float seconds)
        {
            OpenMap();
            Click(GameObject.Find("L2").GetComponent<SelectLevel>());
            Host.Step();
            Click(Popup(map).GetComponentInChildren<Button>());
            Host.Step();
            InLevelResourceManager.Instance.resources.money = money;
            Host.Run(seconds);
            Host.TriggerEnter(GameObject.Find("goal"), GameObject.Find("player").GetComponent<Collider2D>());
            // 1.1 s covers the 1 s victory animation.
            Host.Run(1.1f);
        }

        Start();
        Play(5, 10f);
        // Money 5 meets 5 and 10 s is under 60, but no save was made: 2 stars.
        Assert.Equal(2, adv.levels[1].maxStarsRecived);
        ES2Web.ServerFolder = Path.Combine(path, "server");
        UI<RemoteManager>("remote");
        AddMoney(120);
        VaultManager.Instance.Upload();
        Host.Run(0.2f);
        // Taken after the upload; the map is expected to keep 120 − 25 = 95.
        VaultManager.Instance.resources.money -= 25;
        OpenMap();
        Assert.Equal("Level 3", Popup(map).GetComponentInChildren<LevelPopupCheck>().title.text);
        Assert.True(GameObject.Find("L3 card").GetComponent<Button>().interactable);
        Assert.Equal(95, VaultManager.Instance.resources.money);

        Start();
        // 0 money and 61 s meet no goal, yet the stored best of 2 stars is expected to stay.
        Play(0, 61f);
        Assert.Equal(2, adv.levels[1].maxStarsRecived);
        OpenMap();
        Assert.Equal(2, GameObject.Find("L2 card").GetComponent<LevelCard>().stars.Count(star => star.activeSelf));
    }

    /// <summary>
    /// Once stored as purchased, a later SetData without it must not lock the item; items share a
    /// file id when their names match and differ otherwise.
    /// </summary>
    [Fact]
    public void UnlockRoundTripsAndABackupNeverLocksAnOwnedItem()
    {
        Fresh();
        var hat = Gatcha("hat");
        hat.Initialize();
        Assert.False(hat._ulock.GetData().purchased);
        var owned = new UnlockableData();
        owned.purchased = true;
        hat._ulock.SetData(owned);
        hat._ulock.SetData(new UnlockableData());

        // A new item with the same name reads the same stored state.
        var again = Gatcha("hat");
        again.Initialize();
        Assert.True(again._ulock.GetData().purchased);
        Assert.Equal(hat._ulock.FileId(), again._ulock.FileId());
        var scarf = Gatcha("scarf");
        scarf.Initialize();
        Assert.NotEqual(hat._ulock.FileId(), scarf._ulock.FileId());
        Assert.False(scarf._ulock.purchased);
    }

    /// <summary>
    /// From L1, the next-level button loads L2, ChangeLevel.NextLevel loads L3, LevelChange reloads
    /// L3, an async change called twice loads its scene once after the delay, and a splash scene
    /// loads NextLevel unless the static override is set.
    /// </summary>
    [Fact]
    public void J26_NextLevelChangeLevelAndInstantNextSceneLoadTheRightScene()
    {
        Fresh();
        var log = new List<string>();
        foreach (var name in new[] { "L2", "L3", "menu" })
            Host.RegisterScene(name, () => log.Add(name));
        Host.RegisterScene("splash", () => UI<InstantNextScene>().NextLevel = "L2");
        VaultManager.Instance.adventure = World();
        VaultManager.Instance.levelInPlay = "L1";
        GoToNextLevel next;
        using (Host.Loading())
            next = new GameObject("next").AddComponent<Button>().gameObject.AddComponent<GoToNextLevel>();
        Host.Step();
        Click(next);
        Assert.Equal("L2", VaultManager.Instance.levelInPlay);
        UI<ChangeLevel>().NextLevel();
        Assert.Equal("L3", VaultManager.Instance.levelInPlay);
        UI<ChangeLevel>().LevelChange();
        Assert.Equal(new[] { "L2", "L3", "L3" }, log);

        var change = UI<ChangeLevel>();
        change.asyncLoad = true;
        change.nextLevel = "menu";
        change.LoadCompleteDelay = 0.5f;
        change.LevelChange();
        // Called again while the first load is pending; the log is expected to get only one
        // "menu".
        change.LevelChange();
        Host.Run(1f);
        // After 1 s the async load has not yet finished.
        Assert.Equal(3, log.Count);
        Host.Run(6f);
        Assert.Equal(new[] { "L3", "menu" }, log.Skip(2));

        UnityEngine.SceneManagement.SceneManager.LoadScene("splash");
        Host.Run(0.2f);
        Assert.Equal("L2", log.Last());
        InstantNextScene.OverrideNextLevel = "L3";
        UnityEngine.SceneManagement.SceneManager.LoadScene("splash");
        Host.Run(0.2f);
        // The override is static, so it is cleared to keep it out of later tests.
        InstantNextScene.OverrideNextLevel = null;
        Assert.Equal(new[] { "L2", "L3" }, log.Skip(4));
    }

    /// <summary>
    /// With DoOverride set, the first load puts the player at the override spawn x 10 and shows the
    /// portal; the next load, without setting it again, starts at the normal checkpoint x 0 with
    /// the portal hidden.
    /// </summary>
    [Fact]
    public void J26_OverrideLevelStartSpawnsThePlayerAtTheOverrideOnce()
    {
        Fresh();
        MoreMountains.CorgiEngine.LevelManager.playerCharacter = null;
        MoreMountains.CorgiEngine.Character player = null;
        GameObject portal = null;
        Host.RegisterScene("level", () =>
        {
            UI<MoreMountains.CorgiEngine.LevelManager>("level");
            UI<MoreMountains.CorgiEngine.CheckPoint>("start");
            var start = UI<OverrideLevelStart>("override");
            start.overrideSpawn = UI<MoreMountains.CorgiEngine.CheckPoint>("portal spawn");
            start.overrideSpawn.transform.position = new Vector3(10, 0, 0);
            start.portal = portal = new GameObject("portal");
            player = UI<MoreMountains.CorgiEngine.Character>("player");
            player.CharacterType = MoreMountains.CorgiEngine.Character.CharacterTypes.Player;
            player.transform.position = new Vector3(5, 0, 0);
        });
        OverrideLevelStart.DoOverride = true;
        UnityEngine.SceneManagement.SceneManager.LoadScene("level");
        Host.Step();
        Assert.Equal(10f, player.transform.position.x);
        Assert.True(portal.activeSelf);

        UnityEngine.SceneManagement.SceneManager.LoadScene("level");
        Host.Step();
        Assert.Equal(0f, player.transform.position.x);
        Assert.False(portal.activeSelf);
    }

    /// <summary>
    /// The text reads the vault on start, then again only after half a second, so 2 added money
    /// shows as 42 only after a 0.5 s run.
    /// </summary>
    [Fact]
    public void BalanceFollowsTheVaultEveryHalfSecond()
    {
        Fresh();
        AddMoney(40);
        Balance balance;
        using (Host.Loading())
        {
            balance = UI<Balance>("balance");
            balance.money = UI<Text>();
        }
        Host.Step();
        Assert.Equal("40", balance.money.text);
        AddMoney(2);
        Host.Step();
        Assert.Equal("40", balance.money.text);
        Host.Run(0.5f);
        Assert.Equal("42", balance.money.text);
    }
}
