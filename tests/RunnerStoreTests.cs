/*
 * Tests for the runner's menus, inventory, run power-ups, stamina, in-app purchases and server
 * backup, each building its scene from bare components. Restart simulates a relaunch: it resets
 * the host world and nulls private static caches through reflection, but keeps the same data
 * folder, so whatever a test saved can be read back after it. The constructor and Dispose both
 * call Restart, and Dispose also clears the static overrides some tests set, so no state leaks
 * into the next test. Scene builders fill instance fields that the test methods then drive through
 * clicks, drags and timed host runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using dalritec;
using Ricimi;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using zendator;
using zendator.items;
using zendator.remote;

public class RunnerStoreTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for every test, so each test gets its own folder, and it stays
    /// the same across that test's Restart calls.
    /// </summary>
    readonly string path = Directory.CreateTempSubdirectory("runner-store").FullName;

    public RunnerStoreTests()
    {
        Restart();
    }

    public void Dispose()
    {
        Restart();
        // Static settings changed by single tests are put back, since they would otherwise outlive
        // the test.
        MenuFlow._menuOverride = string.Empty;
        MyIAPManager.failureReason = string.Empty;
        ES2Web.ServerFolder = null;
    }

    // A new start on the same device: the world and the game's static caches are gone, the data folder stays.
    void Restart()
    {
        Host.Reset();
        Host.PersistentDataPath = path;
        // Nulling these private statics makes the unique-string cache and both singletons start
        // empty on the next access, as they would in a fresh process.
        Static(typeof(helpers.UniqueString), "_usedStrings");
        Static(typeof(Scriptable<ItemDb>), "instance");
        Static(typeof(MenuFlow), "instance");
    }

    static void Static(Type type, string field)
    {
        // A renamed field makes GetField return null, so this throws and the test fails, rather
        // than leaving stale state behind.
        type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    static T UI<T>(string name = "ui") where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    static T Btn<T>(string name) where T : Component
    {
        // The component sits on the same object as the Button, so Click can find the button from
        // it.
        return UI<Button>(name).gameObject.AddComponent<T>();
    }

    static void Click(Component c)
    {
        // onClick is invoked directly, without any pointer events.
        c.GetComponent<Button>().onClick.Invoke();
    }

    static ItemDb Catalogue(params MetaComponent[] comps)
    {
        // The catalogue is registered as the "ItemDb" resource, so code that loads that resource
        // finds these components.
        var db = ScriptableObject.CreateInstance<ItemDb>();
        db.items.AddRange(comps);
        Host.AddResource("ItemDb", db);
        return db;
    }

    /// <summary>
    /// Title and text are derived from the name, e.g. "cart" gives "cart title" and "cart text",
    /// which the inventory tests assert on; duration and ammount set how long and how many times a
    /// power-up works.
    /// </summary>
    static T Comp<T>(string name, float duration = 30, int ammount = 1) where T : MetaComponent
    {
        var c = UI<T>(name);
        c.myName = name;
        c.myTitle = name + " title";
        c.myDescr = name + " text";
        c.Icon = new Sprite();
        c.showInActionBar = true;
        c.duration = duration;
        c.ammount = ammount;
        return c;
    }

    static ItemBase Gatcha(string name)
    {
        var item = ScriptableObject.CreateInstance<ItemBase>();
        item.name = name;
        // Initialize loads the item's unlock state, so a new instance with an existing name sees
        // what was saved before.
        item.Initialize();
        return item;
    }

    [Fact]
    public void J3_MenuFlowOpensTheOverrideMenuAndSwitchesOnClicksAndPopups()
    {
        // The override makes the menu open "shop" rather than firstScene "main"; main stays
        // active, but faded out and not interactive.
        MenuFlow._menuOverride = "shop";
        MenuFlow menu;
        CanvasGroup main, shop, info, help;
        MenuFlowButton toMain;
        using (Host.Loading())
        {
            menu = UI<MenuFlow>("menu");
            main = UI<CanvasGroup>("main");
            main.gameObject.SetActive(false);
            shop = UI<CanvasGroup>("shop");
            info = UI<CanvasGroup>("info");
            help = UI<CanvasGroup>("help");
            info.gameObject.SetActive(false);
            menu.menuStates = new Dictionary<string, CanvasGroup> { { "main", main }, { "shop", shop } };
            menu.popupStates = new Dictionary<string, CanvasGroup> { { "info", info }, { "help", help } };
            menu.firstScene = "main";
            toMain = Btn<MenuFlowButton>("to main");
            toMain.menuToShow = "main";
        }
        int changes = 0;
        menu.viewChangeEvent.Subscribe(_ => changes++);
        // 0.6 s lets the fades finish; only the one switch to shop counts as a view change.
        Host.Run(0.6f);
        Assert.True(main.gameObject.activeSelf);
        Assert.Equal(new[] { 0f, 1f }, new[] { main.alpha, shop.alpha });
        Assert.True(shop.interactable && shop.blocksRaycasts);
        Assert.False(main.interactable || main.blocksRaycasts);
        Assert.Equal(1, changes);

        // Popups fade in over the current menu, which keeps alpha 1; opening "help" then fades
        // "info" out and makes it non-interactive.
        menu.AnimCgPopup("info");
        Host.Run(0.6f);
        Assert.True(info.gameObject.activeSelf);
        Assert.Equal(new[] { 1f, 1f, 0f }, new[] { shop.alpha, info.alpha, help.alpha });
        menu.AnimCgPopup("help");
        Host.Run(0.6f);
        Assert.Equal(new[] { 0f, 1f }, new[] { info.alpha, help.alpha });
        Assert.False(info.interactable);

        // Switching menus also hides the open popup, and only this switch raises the count to 2,
        // so popups are not counted as view changes.
        Click(toMain);
        Host.Run(0.6f);
        Assert.Equal(new[] { 1f, 0f, 0f }, new[] { main.alpha, shop.alpha, help.alpha });
        Assert.True(main.interactable);
        Assert.False(shop.interactable || help.interactable);
        Assert.Equal(2, changes);
    }

    InventoryInitList inventory;
    InventoryDropMe slot;
    MenuFlow menu;

    List<Image> tints = new List<Image>();

    /// <summary>
    /// Builds an inventory list that copies a row template with title and text children, a drop
    /// slot whose button starts disabled, and an icon per given item that turns green when unlocked
    /// and black when locked.
    /// </summary>
    void InventoryScene(params ItemBase[] tinted)
    {
        using (Host.Loading())
        {
            menu = UI<MenuFlow>("menu");
            menu.menuStates = new Dictionary<string, CanvasGroup> { { "inventory", UI<CanvasGroup>() }, { "shop", UI<CanvasGroup>() } };
            menu.firstScene = "inventory";
            var row = UI<Image>("row").gameObject.AddComponent<InventoryDragMe>();
            row.myImg = row.GetComponent<Image>();
            row.titleTxt = UI<Text>("title");
            row.descrTxt = UI<Text>("descr");
            row.titleTxt.transform.SetParent(row.transform);
            row.descrTxt.transform.SetParent(row.transform);
            inventory = UI<InventoryInitList>("list");
            inventory.prefab = row.gameObject;
            slot = UI<Image>("slot").gameObject.AddComponent<InventoryDropMe>();
            slot.receivingImage = slot.GetComponent<Image>();
            slot.receivingImage.sprite = new Sprite();
            slot.btn = slot.gameObject.AddComponent<Button>();
            slot.btn.enabled = false;
            foreach (var item in tinted)
            {
                var tint = UI<Image>(item.name + " icon").gameObject.AddComponent<EnableWhenUnlocked>();
                tint.myData = item;
                tint.lockedColor = Color.black;
                tint.defaultColor = Color.green;
                tints.Add(tint.GetComponent<Image>());
            }
        }
        Host.Step();
    }

    InventoryDragMe[] Rows()
    {
        return inventory.GetComponentsInChildren<InventoryDragMe>();
    }

    [Fact]
    public void J4_InventoryRowsFollowTheVaultAndASlotHoldsOneDraggedItemUntilReleased()
    {
        // The catalogue holds three items, but only cart and magnet are in the vault, so two rows
        // appear; crown is bought and hat is not, so the tints read black, green.
        var db = Catalogue(Comp<PwrCart>("cart"), Comp<PwrAttract>("magnet"), Comp<PwrBigKey>("key"));
        var vault = PlayerVault.Instance;
        vault.AddItemToInventory("cart");
        vault.AddItemToInventory("magnet");
        var hat = Gatcha("hat");
        var crown = Gatcha("crown");
        crown.PurchaseForZero();
        InventoryScene(hat, crown);
        var rows = Rows();
        Assert.Equal(new[] { "cart title", "magnet title" }, rows.Select(r => r.titleTxt.text));
        Assert.Equal("magnet text", rows[1].descrTxt.text);
        Assert.Same(db.items[1].Icon, rows[1].myImg.sprite);
        Assert.Equal(new[] { Color.black, Color.green }, tints.Select(t => t.color));

        var empty = slot.receivingImage.sprite;
        // Dropping a row on the slot marks that item in use, shows its sprite and enables the
        // button; a second drop swaps items and frees the first.
        Host.Drag(rows[0].gameObject, slot.gameObject);
        Assert.True(vault.GetItem(rows[0].uid).inUse.GetValue());
        Assert.Same(rows[0].sprite, slot.receivingImage.sprite);
        Assert.True(slot.btn.enabled);
        Host.Drag(rows[1].gameObject, slot.gameObject);
        Assert.False(vault.GetItem(rows[0].uid).inUse.GetValue());
        Assert.True(vault.GetItem(rows[1].uid).inUse.GetValue());
        Assert.Same(rows[1].sprite, slot.receivingImage.sprite);
        // Toggling the slot off and on must not clear it, and an image that is not an inventory
        // row is ignored when dropped.
        slot.gameObject.SetActive(false);
        slot.gameObject.SetActive(true);
        var photo = UI<Image>("photo");
        photo.sprite = new Sprite();
        Host.Drag(photo.gameObject, slot.gameObject);
        Assert.True(vault.GetItem(rows[1].uid).inUse.GetValue());
        Assert.Same(rows[1].sprite, slot.receivingImage.sprite);

        Host.Step();
        // A drop outside the slot leaves both rows in the list; Release then frees the item and
        // restores the slot's first sprite.
        Host.Drag(rows[1].gameObject, new GameObject("nowhere"));
        Assert.Equal(2, inventory.transform.childCount);
        slot.Release();
        Assert.False(vault.GetItem(rows[1].uid).inUse.GetValue());
        Assert.Same(empty, slot.receivingImage.sprite);

        vault.AddItemToInventory("key");
        hat.PurchaseForZero();
        // Switching to another menu rebuilds the rows from the vault and refreshes the tints, so
        // the new key and the now bought hat show up.
        menu.AnimCg("shop");
        Host.Step();
        Assert.Equal(new[] { "cart", "magnet", "key" }, Rows().Select(r => r.myName));
        Assert.Equal(Color.green, tints[0].color);

        // After GetToken on the key row's uid, dragging that row must print nothing; stdout is
        // restored before the assert so later output is not captured.
        vault.GetToken(Rows()[2].uid);
        var log = new StringWriter();
        var stdout = Console.Out;
        Console.SetOut(log);
        Host.Drag(Rows()[2].gameObject, new GameObject("nowhere"));
        Console.SetOut(stdout);
        Assert.Equal("", log.ToString());
    }

    static void Equip(params string[] names)
    {
        var vault = PlayerVault.Instance;
        foreach (var name in names)
            vault.AddItemToInventory(name);
        // ToList copies the list because it ends up empty once every item has been taken, as the
        // next test asserts right after Equip.
        foreach (var item in vault.savedInventory.ToList())
        {
            vault.GetItem(item.uId);
            vault.GetToken(item.uId);
        }
        UI<NextScene>("play").Load();
    }

    static ActionItemBtn ActionButton(string name)
    {
        var btn = Btn<ActionItemBtn>(name);
        btn._icon = UI<Image>();
        // Action buttons start hidden; the bar shows the ones it assigns an item to.
        btn.gameObject.SetActive(false);
        return btn;
    }

    UIResourceManager bar;
    PlayerAvatarManager avatar;

    /// <summary>
    /// Builds the run scene: avatar visuals for each power-up, a bar with a 0.1 s animation time,
    /// three action buttons plus three score-card buttons, and run data starting with one key; it
    /// returns the run's MetaData after the first step.
    /// </summary>
    MetaData RunScene()
    {
        using (Host.Loading())
        {
            avatar = UI<PlayerAvatarManager>("avatar");
            avatar.player = UI<SpriteRenderer>("player");
            avatar.bigKey = new GameObject("big key");
            avatar.cart = new GameObject("cart");
            avatar.magnet = new GameObject("magnet");
            avatar.shieldImp = new GameObject("impact shield");
            avatar.shieldProj = new GameObject("projectile shield");
            avatar.fastTravel = new GameObject("fast travel");
            bar = UI<UIResourceManager>("bar");
            bar.animTime = 0.1f;
            bar._stamina = UI<Slider>();
            bar._keys = UI<Text>();
            bar._coins = UI<Text>();
            bar._finCoins = UI<Text>();
            bar._scorecard = new GameObject("score card");
            bar._scorecard.SetActive(false);
            bar._aBtn = ActionButton("a");
            bar._bBtn = ActionButton("b");
            bar._cBtn = ActionButton("c");
            bar._saBtn = ActionButton("sa");
            bar._sbBtn = ActionButton("sb");
            bar._scBtn = ActionButton("sc");
            UI<InfRunLevelDataManager>("run").keys = 1;
        }
        Host.Step();
        return InfRunLevelDataManager.Instance._meta;
    }

    [Fact]
    public void J6_ARunPutsThreeItemsOnTheBarEachPowerUpEndsOnTimeAndUnusedOnesGoBack()
    {
        // Durations are cart 1 s, key 2 s, magnet 1 s with two uses, and fast 30 s; only the first
        // three fit on buttons a, b and c.
        var db = Catalogue(Comp<PwrCart>("cart", 1), Comp<PwrBigKey>("key", 2), Comp<PwrAttract>("magnet", 1, 2), Comp<PwrFastTravel>("fast"));
        Equip("cart", "key", "magnet", "fast");
        Assert.Empty(PlayerVault.Instance.savedInventory);
        var meta = RunScene();
        Assert.Equal(db.items.Take(3).Select(c => c.Icon), new[] { bar._aBtn, bar._bBtn, bar._cBtn }.Select(b => b._icon.sprite));
        Assert.Equal("1", bar._keys.text);
        meta.Keys++;
        meta.Coins += 7;
        meta.StaminaAdjust(ShieldTypes.impact, 30);
        // 0.2 s exceeds the 0.1 s animation time, so the texts settle at 2 keys and 7 coins, and
        // 30 impact damage leaves the slider at 0.7.
        Host.Run(0.2f);
        Assert.Equal(new[] { "2", "7", "7" }, new[] { bar._keys.text, bar._coins.text, bar._finCoins.text });
        Assert.Equal(0.7f, bar._stamina.value, 3);

        // The cart ignores stamina and replaces the player sprite, and its single-use button
        // hides.
        Click(bar._aBtn);
        Assert.True(meta.IgnoreStamina);
        Assert.True(avatar.cart.activeSelf);
        Assert.False(avatar.player.gameObject.activeSelf);
        Assert.False(bar._aBtn.gameObject.activeSelf);
        Host.Run(0.5f);
        // Starting the key at 0.5 s swaps the visual back to the player, but the cart's effect
        // lasts to its 1 s end (0.6 s later); the key's runs to 2 s after its start.
        Click(bar._bBtn);
        Assert.True(meta.IgnoreKeys && meta.IgnoreStamina);
        Assert.True(avatar.bigKey.activeSelf);
        Assert.False(avatar.cart.activeSelf);
        Assert.True(avatar.player.gameObject.activeSelf);
        Host.Run(0.6f);
        Assert.False(meta.IgnoreStamina);
        Assert.True(meta.IgnoreKeys && avatar.bigKey.activeSelf);
        Host.Run(1.5f);
        Assert.False(meta.IgnoreKeys || avatar.bigKey.activeSelf);

        // The magnet has two uses, so its button stays visible, and its visual ends after 1 s.
        Click(bar._cBtn);
        Assert.True(avatar.magnet.activeSelf);
        Assert.True(bar._cBtn.gameObject.activeSelf);
        Host.Run(1.1f);
        Assert.False(avatar.magnet.activeSelf);

        // The score card shows a button only for c; the magnet, the one item with uses left, is
        // back in the saved inventory.
        bar.SetScoreCard(true);
        Assert.True(bar._scorecard.activeSelf);
        Assert.Equal(new[] { false, false, true }, new[] { bar._saBtn, bar._sbBtn, bar._scBtn }.Select(b => b.gameObject.activeSelf));
        Assert.Equal("magnet", Assert.Single(PlayerVault.Instance.savedInventory).name);
    }

    [Fact]
    public void ANewerPowerUpKeepsItsVisualPastTheEarlierOnesTimer()
    {
        Catalogue(Comp<PwrAttract>("magnet", 1), Comp<PwrFastTravel>("fast", 2));
        Equip("magnet", "fast");
        RunScene();
        // Fast starts at 0.5 s and takes over from the magnet visual; the magnet's timer ending at
        // 1 s must not hide it, and fast's own 2 s end does.
        Click(bar._aBtn);
        Host.Run(0.5f);
        Click(bar._bBtn);
        Assert.False(avatar.magnet.activeSelf);
        Assert.True(avatar.fastTravel.activeSelf);
        Host.Run(0.6f);
        Assert.True(avatar.fastTravel.activeSelf);
        Host.Run(1.5f);
        Assert.False(avatar.fastTravel.activeSelf);
    }

    [Fact]
    public void StaminaStaysWithinItsLensedMaximumAndAShieldAbsorbsOnlyItsHit()
    {
        // Stamina is clamped to 0 and the maximum: 120 becomes 100, and a +50 lens raises the cap
        // so 200 becomes 150; removing the lens brings the percent back to 1.
        var meta = new MetaData(100, 0, new List<Item>());
        meta.Stamina = 120;
        Assert.Equal(100, meta.Stamina);
        meta.Stamina = -5;
        Assert.Equal(0, meta.StaminaPercent);
        var bonus = meta.ModMaxStamina.AddLens(new Lens<float>(0, m => m + 50));
        meta.Stamina = 200;
        Assert.Equal(150, meta.Stamina);
        bonus.Remove();
        Assert.Equal(1, meta.StaminaPercent);
        meta.Stamina = 100;

        int absorbed = 0;
        meta.tookStaminaDamageImpact.Subscribe(_ => absorbed++);
        // While the impact shield lens holds, impact damage is absorbed and projectile damage
        // still applies: 100 stays 100, then 100 - 40 = 60; without the shield, 60 - 40 = 20. The
        // impact event fires once over the two impact hits.
        var shield = meta.ShieldedImpact.AddLens(new Lens<bool>(0, b => true));
        meta.StaminaAdjust(ShieldTypes.impact, 40);
        Assert.Equal(100, meta.Stamina);
        meta.StaminaAdjust(ShieldTypes.projectile, 40);
        Assert.Equal(60, meta.Stamina);
        shield.Remove();
        meta.StaminaAdjust(ShieldTypes.impact, 40);
        Assert.Equal(20, meta.Stamina);
        Assert.Equal(1, absorbed);
    }

    [Fact]
    public void PlayerAttractStealTurnsOffOnlyTheStolenObjectsCollider()
    {
        PlayerAttractSteal player;
        BoxCollider2D loot, rock;
        using (Host.Loading())
        {
            player = UI<PlayerAttractSteal>("player");
            loot = UI<BoxCollider2D>("loot");
            loot.tag = "steal";
            rock = UI<BoxCollider2D>("rock");
        }
        Host.Step();
        // Only the collider tagged "steal" is turned off; the untagged rock keeps its collider.
        Host.TriggerEnter(player.gameObject, loot);
        Host.TriggerEnter(player.gameObject, rock);
        Assert.False(loot.enabled);
        Assert.True(rock.enabled);
    }
    static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name);
        // Popup prefabs stay inactive templates; PopupOpener places "(Clone)" copies under the
        // canvas.
        prefab.SetActive(false);
        return prefab;
    }

    [Fact]
    public void J24_ACompletedCoinPackFillsAndSavesTheVaultAndEachFailureShowsItsReason()
    {
        var store = new IAPInitialize();
        var legend = new Product(new ProductDefinition("com.stranger.legend"));
        // A purchase processed before any store scene exists still reports Complete.
        Assert.Equal(PurchaseProcessingResult.Complete, store.ProcessPurchase(new PurchaseEventArgs(legend)));
        Canvas canvas;
        MyIAPManager iap;
        using (Host.Loading())
        {
            canvas = UI<Canvas>("canvas");
            iap = UI<MyIAPManager>("iap");
            iap.success = UI<PopupOpener>("success");
            iap.success.popupPrefab = Prefab("thanks");
            iap.fail = UI<PopupOpener>("fail");
            iap.fail.popupPrefab = Prefab("sorry");
            var reason = iap.fail.popupPrefab.AddComponent<IAPFailReason>();
            reason.reason = reason.gameObject.AddComponent<Text>();
        }
        Host.Step();
        iap.OnPurchaseComplete(legend);
        iap.OnPurchaseComplete(new Product(new ProductDefinition("com.stranger.basic")));
        // Skip(1) drops the canvas's own transform, which GetComponentsInChildren includes,
        // leaving one thanks popup per completed product.
        Assert.Equal(new[] { "thanks(Clone)", "thanks(Clone)" }, canvas.GetComponentsInChildren<Transform>().Skip(1).Select(t => t.name));

        var texts = new List<string>();
        // Each failure reason opens a fail popup, and the newest one's text is read. Indexing
        // texts by the enum's int value relies on the loop visiting the values in order from zero.
        foreach (PurchaseFailureReason why in Enum.GetValues(typeof(PurchaseFailureReason)))
        {
            iap.OnPurchaseFailed(legend, why);
            Host.Step();
            texts.Add(canvas.GetComponentsInChildren<IAPFailReason>().Last().reason.text);
        }
        Assert.Equal(7, texts.Distinct().Count());
        Assert.Equal("There was a problem with the payment. Declined.", texts[(int)PurchaseFailureReason.PaymentDeclined]);
        Assert.Equal("The user opted to cancel rather than proceed with the purchase.", texts[(int)PurchaseFailureReason.UserCancelled]);

        // The money added by the completed purchases was saved, so it survives the relaunch.
        Restart();
        Assert.Equal(1050000, VaultManager.Instance.resources.money);
    }

    SavePurchasedItems BackupScene(params ItemBase[] items)
    {
        SavePurchasedItems saver;
        using (Host.Loading())
        {
            UI<RemoteManager>("remote");
            UI<VaultManager>("vault");
            saver = UI<SavePurchasedItems>("saver");
            saver.purchasedItems = ScriptableObject.CreateInstance<AllGatchaItems>();
            saver.purchasedItems.items.AddRange(items);
            saver.restoreDone = new UnityEvent();
        }
        Host.Step();
        return saver;
    }

    [Fact]
    public void J25_ABackupRestoresLostUnlocksAndMoneyAndFinishesAlsoForItemsWithoutData()
    {
        // Pointing the server folder into the test folder makes backups land as local files.
        ES2Web.ServerFolder = Path.Combine(path, "server");
        var hat = Gatcha("hat");
        hat.PurchaseForZero();
        var saver = BackupScene(hat, Gatcha("scarf"));
        var pack = new ResourcePacket();
        pack.money = 50;
        pack.saves = 1;
        VaultManager.Instance.AddResourcesToVault(pack);
        // Save writes an "unlock_" file per item plus a "vault" file, each prefixed with the
        // SHA-256 hash of the device id.
        saver.Save();
        Host.Run(0.2f);
        string device = PasswordsAndHashing.sha256_hash(SystemInfo.deviceUniqueIdentifier);
        Assert.Equal(new[] { "unlock_hat", "unlock_scarf", "vault" }.Select(f => device + f),
            Directory.GetFiles(ES2Web.ServerFolder).Select(Path.GetFileName).OrderBy(f => f));

        Restart();
        // Deleting local files after the relaunch simulates lost data; "cape" has no backup at
        // all.
        File.Delete(Path.Combine(path, "unlock_hat"));
        File.Delete(Path.Combine(path, "vault"));
        saver = BackupScene(Gatcha("hat"), Gatcha("scarf"), Gatcha("cape"));
        VaultManager.Instance.resources.saves = 3;
        int done = 0;
        saver.restoreDone.AddListener(() => done++);
        // Restore finishes later, after host time runs, and restoreDone fires once even though
        // cape has no data.
        saver.Restore();
        Assert.Equal(0, done);
        Host.Run(0.5f);
        Assert.Equal(1, done);
        Assert.Equal(new[] { true, false, false }, new[] { "hat", "scarf", "cape" }.Select(n => Gatcha(n)._ulock.purchased));
        Restart();
        var vault = VaultManager.Instance.resources;
        // After another relaunch the restored money is 50, and saves keep the 3 set before the
        // restore.
        Assert.Equal(new[] { 50, 3 }, new[] { vault.money, vault.saves });
    }
}
