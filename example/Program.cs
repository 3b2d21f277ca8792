// The start: plays Unity's part. Registers the scenes of Scenes.cs with the stand-in engine, plays them with the
// host's input (clicks, a drag, triggers, frames) and prints after each step what the game's own code computed.
using System;
using System.IO;
using System.Linq;
using dalritec;
using MoreMountains.CorgiEngine;
using Spine.Unity;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using zendator;
using zendator.anim;
using zendator.items;

public static partial class Program {
    /// <summary>
    /// Set by the scene builders in Scenes.cs when Menu or Platformer runs, so each holds the
    /// component of the scene loaded last and is null until that scene is loaded.
    /// </summary>
    static MenuFlow flow; static ShowTotal total; static PurchaseListing listing; static InventoryInitList invList;
    static InventoryDropMe slot; static SpinManager spin; static HUDManager hud; static LifeManager lives;
    static InLevelResourceManager res; static TextWriter output;

    /// <summary>
    /// Writes to the console captured before Console.SetOut, so these lines reach the real console
    /// and not the player log; the step name is padded to 10 characters so the results line up in a
    /// column.
    /// </summary>
    static void Say(string step, string what) => output.WriteLine(step.PadRight(10) + what);
    /// <summary>
    /// Invokes the button's onClick listeners directly, looking the button up by object name with
    /// Find, so the named object must exist in the loaded scene.
    /// </summary>
    static void Click(string button) => Find<Button>(button).onClick.Invoke();
    /// <summary>
    /// The current view is the key of the first CanvasGroup in menuStates that is interactable;
    /// First throws if none is.
    /// </summary>
    static string View() => flow.menuStates.First(m => m.Value.interactable).Key;
    /// <summary>
    /// Gives "-" when the track has no current entry or the entry has no animation, instead of
    /// throwing.
    /// </summary>
    static string Clip(Component c, int track) => c.GetComponent<SkeletonAnimation>().state.GetCurrent(track)?.Animation?.Name ?? "-";
    static string Hero(CharControlVN vn) => vn.CharacterControl.Control.Name + " (clip " + Clip(vn, 0) + ")";

    public static int Main() {
        // Kept before the redirect below, since after it Console.Out is the log writer.
        output = Console.Out;
        string logPath = Path.Combine(Host.PersistentDataPath, "Player.log");
        // AutoFlush makes every write reach the file at once, so the error count read back at the
        // end sees all lines the game wrote.
        var log = new StreamWriter(logPath) { AutoFlush = true };
        Console.SetOut(log);   // the game's Debug.Log and print go to the player log, as in a Unity build
        Say("start", "save folder " + Host.PersistentDataPath);
        // Must come before the first scene load, since Menu, Map and Platformer read the prefabs,
        // gatcha items and adventure that Assets creates.
        Assets();
        Host.RegisterScene("Menu", Menu);
        Host.RegisterScene("Map", Map);
        Host.RegisterScene("Level1", Platformer);

        SceneManager.LoadScene("Menu");
        Host.Run(0.6f);
        var vault = PlayerVault.Instance;
        Say("menu", $"view {View()}, coins {vault.coins} (shown {total.coinTxt.text}), gems {vault.gems}, saved items {vault.savedInventory.Count}");
        Click("LevelA1");
        Say("levels", $"A1 open {Find<Button>("LevelA1").enabled}, A2 open {Find<Button>("LevelA2").enabled}; A1 clicked: options level {Options.Instance.lvlSaveId}, number {Options.Instance.LvlNum}");

        Click("ToSpin");
        Host.Run(0.6f);
        ItemBase prize = null;
        // Subscribed before the spin so the prize it sets is caught; prize stays null otherwise,
        // and the spin branch reads prize.title.
        spin.lastPrize.Subscribe(p => prize = p);
        if (spin.spinButton.activeSelf) {
            Click("SpinButton");
            // SpinWheel.Update counts timeLeft down to 0 and only then calls
            // SpinManager.ApplyResult, so the run lasts spinTime plus 0.1 seconds: 3.1 with the
            // default of 3.
            Host.Run(Find<SpinWheel>("Wheel").spinTime + 0.1f);
            Say("spin", $"view {View()}, won {prize.title} (unlocked {prize._ulock.purchased}), {SpinManager.remainUntilGrandPrize} to the grand prize, {SpinManager.TimeRemain()}");
        } else Say("spin", $"view {View()}, already spun today: {SpinManager.TimeRemain()}");

        Click("ToShop");
        Host.Run(0.6f);
        Say("shop", $"view {View()}: {listing.title.text} ({listing.descr.text}) for {listing.coinPrice.text} coins or {listing.GemPrice.text} gems");
        Click("BuyCoin");
        // The cart costs 100 coins (set in Assets); if the vault lacks them, GetCoins adds 100
        // through PlayerVault.AddCoin and the purchase is tried once more.
        if (flow.popupStates["NotEnoughCoin"].interactable) {
            Say("buy", $"coins {vault.coins}: popup NotEnoughCoin open");
            Click("GetCoins");
            Host.Run(0.1f);
            Say("reward", $"coins {vault.coins} (shown {total.coinTxt.text})");
            Click("BuyCoin");
        }
        Say("buy", $"coins {vault.coins} (shown {total.coinTxt.text}), saved items: {string.Join(", ", vault.savedInventory.Select(i => i.title))}");

        Click("ToInventory");
        Host.Step();
        var rows = invList.GetComponentsInChildren<InventoryDragMe>();
        Say("inventory", $"view {View()}, rows: {string.Join(", ", rows.Select(r => r.titleTxt.text))}; hat icon tint {Find<Image>("HatIcon").color}");
        // The last row is dragged onto the equip slot, and its uid then finds the vault's item to
        // check its inUse flag.
        var row = rows.Last();
        Host.Drag(row.gameObject, slot.gameObject);
        var item = vault.GetItem(row.uid);
        Say("equip", $"{item.title} in use {item.inUse.GetValue()}, slot shows it {slot.receivingImage.sprite == row.sprite}, slot button {slot.btn.enabled}");
        Click("Play");
        Say("play", $"taken into the run: {string.Join(", ", vault.Inventory.Select(m => m.myTitle))}; left in the vault {vault.savedInventory.Count}");

        Host.Run(0.6f);
        Say("map", $"{Find<TMPro.TextMeshProUGUI>("Progress").text} levels done, Level2 card open {Find<Button>("Level2Card").interactable}");
        // Select buttons are named "Select" plus the level name in Map; a step is needed before
        // the popup's texts are read.
        Click("SelectLevel1");
        Host.Step();
        Say("popup", $"{Find<Text>("LevelTitle").text}: {Find<Text>("MoneyGoal").text}");
        Click("PlayLevel");
        Host.Run(1.1f);
        var hero = LevelManager.Instance.Players[0];
        var vn = hero.GetComponent<CharControlVN>();
        var body = hero.GetComponent<Collider2D>();
        var health = hero.GetComponent<Health>();
        // The cast holds because Platformer sets the hero's InitialWeapon to the ForceShoot of the
        // PushWeapon prefab.
        var push = (ForceShoot)hero.GetComponent<CharacterHandleWeapon>().CurrentWeapon;
        Say("level", $"HUD view {hud.viewVisible}, lives {lives._life}, money {res.resources.money}, push charges {push.charges}, items worn {VaultManager.Instance.Equipables.Count()}, hero {Hero(vn)}");

        // Movement is set to the right for half a second and then cleared, so the position read in
        // between shows how far the hero ran.
        InputManager.Instance.SetMovement(new Vector2(1, 0));
        Host.Run(0.5f);
        Say("run", $"hero {Hero(vn)} at x {hero.transform.position.x:0.00}");
        InputManager.Instance.SetMovement(Vector2.zero);
        Host.Run(0.5f);

        // The reference is kept because GameObject.Find does not find inactive objects, and the
        // coin's activeSelf is read again after the pickup and after the respawn.
        var coin = GameObject.Find("Coin");
        Host.TriggerEnter(coin, body);
        Host.Run(0.3f);
        Say("coin", $"money {res.resources.money}, HUD shows {Find<Text>("CoinText").text}, coin shown {coin.activeSelf}");

        // Press and release are each followed by a step, so they land on separate frames.
        InputManager.Instance.ShootButton.TriggerButtonDown();
        Host.Step();
        InputManager.Instance.ShootButton.TriggerButtonUp();
        Host.Step();
        Say("push", $"charges {push.charges}/{push.maxCharges}, hero track 1 {Clip(vn, 1)}, cooldown circle {Find<Slider>("Circle").value:0.00}");
        hero.GetComponent<ForceShootEvent>().Event();   // the push clip's animation event
        // Single throws unless exactly one PushProjectile exists after the event.
        var shot = UnityEngine.Object.FindObjectsOfType<PushProjectile>().Single();
        var crate = GameObject.Find("Crate");
        Host.TriggerStay(shot.gameObject, crate.GetComponent<Collider2D>());
        Host.Run(0.5f);
        Say("hit", $"push shot at x {shot.transform.position.x:0.00}, crate speed {crate.GetComponent<Rigidbody2D>().velocity.x:0.00}");
        // Waits regenRate seconds, 2 as set on the PushWeapon prefab in Assets, before the charges
        // are read again.
        Host.Run(push.regenRate);
        Say("recharge", $"charges {push.charges}/{push.maxCharges}");

        Host.TriggerStay(GameObject.Find("Spike"), body);
        Host.Step();
        Say("die", $"health {health.CurrentHealth}, hero {Hero(vn)}, lives {lives._life}");
        // RespawnDelay is 1 second in Platformer, so this runs 1.1 seconds.
        Host.Run(LevelManager.Instance.RespawnDelay + 0.1f);
        Say("respawn", $"health {health.CurrentHealth}, hero {Hero(vn)} at x {hero.transform.position.x:0.00}, lives {lives._life}, money {res.resources.money}, coin shown {coin.activeSelf}");
        // The coin is active again only if CoinReset's spawn listener, which calls
        // SetActive(true), was invoked by the respawn.
        Host.TriggerEnter(coin, body);
        Say("coin", $"money {res.resources.money}");

        int completed = 0;
        // The counter is subscribed before the goal is touched, so it sees every levelComplete
        // raised from here on.
        StrangeEventManager.Instance.levelComplete.Subscribe(_ => completed++);
        var goal = Find<LevelComplete>("Goal");
        Host.TriggerEnter(goal.gameObject, body);
        Host.Step();
        Say("goal", $"hero {Hero(vn)}, movement allowed {vn._horizMove.AbilityPermitted}");
        // TimeForVictAnim is 2 seconds, set on the Goal in Platformer.
        Host.Run(goal.TimeForVictAnim);
        Say("complete", $"levelComplete raised {completed} time(s), hero {Hero(vn)}");
        Click("Collect");
        // The level's only achievement is "Money Grubber" with a target of 5; each coin's
        // pickValue is 5.
        var ach = AchievementManager.Instance.GetList()[0];
        Say("collect", $"vault money {VaultManager.Instance.resources.money}, achievement {ach.Name} {ach.currentProgress}/{ach.target} earned {ach.Earned}");
        Click("ToMap");
        Host.Run(0.6f);
        // Counts the Star children of Level1's card that are active.
        var stars = Find<zendator.ui.LevelCard>("Level1Card").stars.Count(s => s.activeSelf);
        Say("map", $"Level1 stars {stars}, Level2 card open {Find<Button>("Level2Card").interactable}, popup opened by itself: {Find<Text>("LevelTitle").text}; vault money {VaultManager.Instance.resources.money}");

        // Counts the player log lines that start with "Error" or "Exception"; Main returns 0
        // whatever the count.
        Say("end", $"game log {logPath}: {File.ReadLines(logPath).Count(l => l.StartsWith("Error") || l.StartsWith("Exception"))} errors");
        return 0;
    }
}
