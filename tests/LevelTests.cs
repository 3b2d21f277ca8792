/*
 * Builds small levels from bare GameObjects, lets them start, drives them through deaths, pickups,
 * triggers, weapons and HUD views, and asserts on the game state that results. Shared helpers set
 * up a level's fixed part, the HUD, lives and coins, and Die kills the player and runs past the
 * respawn delay. Each test first calls Fresh, which resets the host and gives it a new temp folder
 * for persistent data, so vault, pack and achievement saves from one test can't reach another.
 * Tests that check saved state reset again onto the folder Fresh returned and build the readers
 * anew.
 */
using System.Collections.Generic;
using System.IO;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using zendator;
using zendator.boss;
using zendator.doc;
using zendator.powers;
using zendator.ui;
using zendator.upgrade;

public class LevelTests {
    /// <summary>
    /// Returns the new folder so a test can call Host.Reset later, point PersistentDataPath back at
    /// it, and check what the first half saved.
    /// </summary>
    static string Fresh() {
        Host.Reset();
        Host.PersistentDataPath = Directory.CreateTempSubdirectory("level-tests").FullName;
        return Host.PersistentDataPath;
    }

    // A level's fixed part: start checkpoint, level manager, event hub and the player.
    static Character Level() {
        new GameObject("Start").AddComponent<CheckPoint>();
        // The 0.5 s respawn delay is what Die's one-second run is sized to cover.
        new GameObject("LevelManager").AddComponent<LevelManager>().RespawnDelay = 0.5f;
        new GameObject("Events").AddComponent<StrangeEventManager>();
        // Both the Player tag and CharacterType.Player mark this object as the player.
        var go = new GameObject("Player") { tag = "Player" };
        // This collider is the body the tests pass to Host.TriggerEnter and TriggerExit for coins,
        // papers, goals and zones.
        go.AddComponent<BoxCollider2D>();
        go.AddComponent<CorgiController>();
        go.AddComponent<Health>();
        var player = go.AddComponent<Character>();
        player.CharacterType = Character.CharacterTypes.Player;
        return player;
    }

    /// <summary>
    /// Runs one second, twice the 0.5 s RespawnDelay set in Level, so each call covers one death
    /// and the respawn that follows it.
    /// </summary>
    static void Die(Character player) {
        player.GetComponent<Health>().Kill();
        Host.Run(1f);
    }

    /// <summary>
    /// Two views keyed by name: "Hud" is the first scene and is expected active after start, "Lose"
    /// is the view J9 expects after the last life and J10 opens by name.
    /// </summary>
    static HUDManager Hud(GameObject hudView, GameObject loseView) {
        var hud = new GameObject("HUD").AddComponent<HUDManager>();
        hud.firstScene = "Hud";
        hud.menuStates = new Dictionary<string, List<GameObject>> {
            { "Hud", new List<GameObject> { hudView } },
            { "Lose", new List<GameObject> { loseView } }
        };
        return hud;
    }

    /// <summary>
    /// Writes the count and icons straight into the fields; J9 shows that SetLife(0) after start
    /// leaves the count unchanged, so the helper does not use it.
    /// </summary>
    static LifeManager Lives(int n, List<GameObject> icons) {
        var lives = new GameObject("Lives").AddComponent<LifeManager>();
        lives._life = n;
        lives._UiLife = icons;
        return lives;
    }

    static GameObject Coin(int value) {
        var coin = new GameObject("Coin");
        coin.AddComponent<MoneyPickup>().pickValue = value;
        return coin;
    }

    /// <summary>
    /// Coins of 5 and 3 plus one rescue give money 8 and saves 1; after one death the test expects
    /// money 5, saves 0 and coin2 active again, then that 5 reaches the vault and the next level's
    /// resources.
    /// </summary>
    [Fact]
    public void J8_PickupsAreUndoneByRespawnAndTheRestGoesToVaultAndNextLevel() {
        Fresh();
        Character player;
        InLevelResourceManager level;
        GameObject coin1, coin2;
        RescueFromCage cage;
        Text shown;
        using(Host.Loading()) {
            player = Level();
            Lives(3, new List<GameObject>());
            level = new GameObject("Resources").AddComponent<InLevelResourceManager>();
            coin1 = Coin(5);
            coin2 = Coin(3);
            cage = new GameObject("Cage").AddComponent<RescueFromCage>();
            var resetCoins = new GameObject("Reset coins").AddComponent<ActionOnPlayerSpawn>();
            resetCoins.spawn = new UnityEvent();
            // Only coin2 gets this listener, so only coin2 is turned back on when the player
            // spawns again.
            resetCoins.spawn.AddListener(() => coin2.SetActive(true));
            shown = new GameObject("Coins").AddComponent<Text>();
            new GameObject("Counter").AddComponent<CollectedCoins>().text = shown;
            var baseCode = ScriptableObject.CreateInstance<zendator.items.ItemBase>();
            // Entry 0 is null and entry 1 is the "Code" object; after the first step the test
            // expects a clone of entry 1 as the resource manager's first child.
            baseCode.inGameCode = new List<GameObject> { null, new GameObject("Code") };
            Host.AddResource("BaseCode", baseCode);
        }
        Host.Step();
        Assert.Equal("Code(Clone)", level.transform.GetChild(0).name);
        var body = player.GetComponent<Collider2D>();
        Host.TriggerEnter(coin1, body);
        Host.TriggerEnter(coin2, body);
        cage.Rescue();
        // 5 + 3 = 8 money from the two coins; the cage rescue adds the one save.
        Assert.Equal(8, level.resources.money);
        Assert.Equal(1, level.resources.saves);

        Die(player);
        Assert.True(coin2.activeSelf);
        Assert.Equal(5, level.resources.money);
        Assert.Equal(0, level.resources.saves);
        Assert.Equal("5", shown.text);
        // Die ran one second, so the level timer must have counted at least 0.9 s of it.
        Assert.True(level.tResources.time > 0.9f);

        // Saving after the death moves only the 5 that survived into the vault.
        level.SaveToVault();
        Assert.Equal(5, VaultManager.Instance.resources.money);
        // Packed before Level2 loads, so the new resource manager there starts from 5.
        PersistentSingleton<CrossLevelResouces>.Instance.SavePackData();
        InLevelResourceManager next = null;
        Host.RegisterScene("Level2", () => {
            Level();
            Lives(1, new List<GameObject>());
            next = new GameObject("Resources").AddComponent<InLevelResourceManager>();
        });
        SceneManager.LoadScene("Level2");
        Host.Run(0.5f);
        Assert.Equal(5, next.resources.money);
        // The test expects 3 lives from the instance, not the 1 given to Level2's own LifeManager.
        Assert.Equal(3, Singleton<LifeManager>.Instance._life);
    }

    /// <summary>
    /// After a reset onto the same folder the vault must load the saved 7; HasEnough holds for 7
    /// and fails for 8, so an equal amount is enough.
    /// </summary>
    [Fact]
    public void J8_VaultKeepsItsMoneyForTheNextStart() {
        string dir = Fresh();
        VaultManager.Instance.AddResourcesToVault(new ResourcePacket { money = 7, saves = 1 });
        VaultManager.Instance.Save();
        Host.Reset();
        Host.PersistentDataPath = dir;
        Assert.Equal(7, VaultManager.Instance.resources.money);
        Assert.True(VaultManager.Instance.HasEnough(new ResourcePacket { money = 7 }));
        Assert.False(VaultManager.Instance.HasEnough(new ResourcePacket { money = 8 }));
    }

    [Fact]
    public void J9_EachRespawnCostsALifeAndTheLastOpensTheLoseView() {
        Fresh();
        Character player;
        LifeManager lives;
        TakeSmallScreenshot shot;
        var icons = new List<GameObject> { new GameObject("L1"), new GameObject("L2"), new GameObject("L3") };
        var hudView = new GameObject("Hud view");
        var loseView = new GameObject("Lose view");
        using(Host.Loading()) {
            player = Level();
            Hud(hudView, loseView);
            lives = Lives(2, icons);
            new GameObject("Extra life").AddComponent<HealthInitialize>();
            shot = new GameObject("Shot").AddComponent<TakeSmallScreenshot>();
            new GameObject("Shoot on death").AddComponent<TakeScreenshotOnDeath>().shot = shot;
        }
        // 1.1 s lets start-up finish; the HealthInitialize object is expected to have added one
        // life, so the 2 from Lives becomes 3.
        Host.Run(1.1f);
        Assert.Equal(3, lives._life);
        // Calling SetLife(0) at this point is expected to leave the count at 3.
        lives.SetLife(0);
        Assert.Equal(3, lives._life);

        Die(player);
        Die(player);
        Assert.Equal(1, lives._life);
        // With 1 life left out of 3, only the first icon stays active.
        Assert.Equal(new[] { true, false, false }, icons.ConvertAll(i => i.activeSelf));
        // No screenshot is taken while lives remain, and the HUD view stays up.
        Assert.Equal(0, shot.shotsTaken);
        Assert.True(hudView.activeSelf);

        // The third death uses the last life: one screenshot, Lose replaces Hud, and the player
        // object is turned off.
        Die(player);
        Assert.Equal(0, lives._life);
        Assert.Equal(1, shot.shotsTaken);
        Assert.True(loseView.activeSelf);
        Assert.False(hudView.activeSelf);
        Assert.False(player.gameObject.activeSelf);
    }

    /// <summary>
    /// Opening a view other than Hud turns off the player's controller and health and the boss
    /// under it; an unknown name falls back to Hud; an active dialog bubble fades the listed HUD
    /// groups.
    /// </summary>
    [Fact]
    public void J10_HudViewsSwitchThePlayerAndAnOpenDialogFadesTheHuds() {
        Fresh();
        Character player;
        HUDManager hud;
        BossEncroach boss;
        CanvasGroup hudGroup;
        GameObject bubble;
        var hudView = new GameObject("Hud view");
        var loseView = new GameObject("Lose view");
        using(Host.Loading()) {
            player = Level();
            boss = new GameObject("Boss").AddComponent<BossEncroach>();
            // The boss hangs under the player, and the test expects it to turn off and on together
            // with the player's components.
            boss.transform.SetParent(player.transform);
            hud = Hud(hudView, loseView);
            new GameObject("Only when hud").AddComponent<EnableOnlyWhenHud>();
            hudGroup = new GameObject("Hud group").AddComponent<CanvasGroup>();
            new GameObject("Fader").AddComponent<HudForDialogManager>().huds.Add(hudGroup);
            bubble = new GameObject("Bubble");
            bubble.AddComponent<AdjustFadeForDialog>();
            bubble.SetActive(false);
        }
        int changes = 0;
        // Subscribed before the first step, so the start-up view counts too.
        hud.viewChangeEvent.Subscribe(u => changes++);
        Host.Step();
        Assert.True(hudView.activeSelf);
        Assert.False(loseView.activeSelf);

        hud.AnimCg("Lose");
        Assert.Equal("Lose", hud.viewVisible);
        Assert.False(player.GetComponent<CorgiController>().enabled);
        Assert.False(player.GetComponent<Health>().enabled);
        Assert.False(boss.IsEnabled);

        // No view has this name, so the manager is expected to fall back to firstScene "Hud" and
        // give the player back control.
        hud.AnimCg("No such view");
        Assert.Equal("Hud", hud.viewVisible);
        Assert.True(hudView.activeSelf);
        Assert.True(player.GetComponent<CorgiController>().enabled);
        Assert.True(boss.IsEnabled);
        // Three changes: the first view at start, Lose, then the fallback to Hud.
        Assert.Equal(3, changes);

        // While the bubble is active the fader is expected to bring hudGroup to alpha 0 within 0.6
        // s, and back to 1 within 0.6 s after it closes.
        bubble.SetActive(true);
        Host.Run(0.6f);
        Assert.Equal(0f, hudGroup.alpha, 3);
        bubble.SetActive(false);
        Host.Run(0.6f);
        Assert.Equal(1f, hudGroup.alpha, 3);
    }

    /// <summary>
    /// The paper adds one read per trigger; with target 2 the second read earns the achievement and
    /// the third must not earn it again; after a reset the list shows the kept progress and earned
    /// flag.
    /// </summary>
    [Fact]
    public void J12_ReadingEarnsTheAchievementOnceAndItsProgressIsKept() {
        string dir = Fresh();
        Character player;
        NewsPaper paper;
        using(Host.Loading()) {
            player = Level();
            Achievements();
            paper = new GameObject("Paper").AddComponent<NewsPaper>();
        }
        var earned = new List<Achievement>();
        // Records every achievementEarned event so the test can count them.
        StrangeEventManager.Instance.achievementEarned.Subscribe(a => earned.Add(a));
        Host.Step();
        var body = player.GetComponent<Collider2D>();
        Host.TriggerEnter(paper.gameObject, body);
        Assert.Empty(earned);
        Host.TriggerEnter(paper.gameObject, body);
        Host.TriggerEnter(paper.gameObject, body);
        Assert.Single(earned);
        Assert.Equal("Casual reader", earned[0].Name);
        // An unknown achievement name is expected not to throw, since the test carries on.
        AchievementManager.Instance.AddProgressToAchievement("No such achievement", 1);

        // Reset onto the same folder, so the AchievementManager built below must read progress
        // from disk.
        Host.Reset();
        Host.PersistentDataPath = dir;
        UpdateAchievementDisplay row1, row2;
        using(Host.Loading()) {
            Achievements();
            var list = new GameObject("List").AddComponent<AchievementListUpdate>();
            // The rows are parented to the list's own transform, which is the container the list
            // fills.
            list._container = list.transform;
            row1 = Row(list.transform);
            row2 = Row(list.transform);
        }
        Host.Step();
        Assert.Equal("Casual reader", row1.title.text);
        // Three reads against a target of 2 show as "2/2"; the untouched Money achievement shows
        // "0/100".
        Assert.Equal("2/2", row1.progress.text);
        Assert.Equal("0/100", row2.progress.text);
        Assert.True(AchievementManager.Instance.Achievements[0].Earned);
    }

    /// <summary>
    /// Order matters: row1 and row2 are expected to show these two in this order.
    /// </summary>
    static void Achievements() {
        new GameObject("Achievements").AddComponent<AchievementManager>().Achievements = new[] {
            new Achievement { Name = "Casual reader", target = 2, RewardPoints = 10 },
            new Achievement { Name = "Money", target = 100, RewardPoints = 20 }
        };
    }

    /// <summary>
    /// One list row with title, progress and icon, parented under the list.
    /// </summary>
    static UpdateAchievementDisplay Row(Transform list) {
        var row = new GameObject("Row").AddComponent<UpdateAchievementDisplay>();
        row.transform.SetParent(list);
        row.title = new GameObject("Title").AddComponent<Text>();
        row.progress = new GameObject("Progress").AddComponent<Text>();
        row.icon = new GameObject("Icon").AddComponent<Image>();
        return row;
    }

    /// <summary>
    /// TimeBetweenUses is 0.2 s; J13 waits 0.3 s between presses so the weapon is ready again.
    /// </summary>
    static GameObject WeaponPrefab<T>(string name) where T: Weapon {
        var go = new GameObject(name);
        go.AddComponent<T>().TimeBetweenUses = 0.2f;
        return go;
    }

    /// <summary>
    /// With two charges and regenRate 1, two presses spend both and a third finds none, the shot
    /// appears only on the animation event, and each second afterwards returns one charge.
    /// </summary>
    [Fact]
    public void J13_PushSpendsChargesFiresOnItsEventAndRecharges() {
        Fresh();
        Character player;
        Slider circle;
        var shot = new GameObject("Push shot");
        shot.AddComponent<Projectile>();
        shot.AddComponent<PushProjectile>();
        var push = WeaponPrefab<ForceShoot>("Push");
        push.GetComponent<ForceShoot>().regenRate = 1f;
        push.AddComponent<SimpleObjectPooler>().GameObjectToPool = shot;
        // The template is turned off so FindObjectsOfType, which skips inactive objects, finds
        // only shots the pool has handed out.
        shot.SetActive(false);
        using(Host.Loading()) {
            new GameObject("Upgrade").AddComponent<PushInitialize>().maxCharges = 2;
            player = Level();
            // The prefab's ForceShoot becomes the initial weapon; CurrentWeapon is cast back to
            // ForceShoot below to read charges.
            player.gameObject.AddComponent<CharacterHandleWeapon>().InitialWeapon = push.GetComponent<ForceShoot>();
            circle = new GameObject("Circle").AddComponent<Slider>();
            new GameObject("Cooldown").AddComponent<UICircleShoot>().circle = circle;
        }
        int fired = 0;
        StrangeEventManager.Instance.pushFired.Subscribe(u => fired++);
        Host.Step();
        var handle = player.GetComponent<CharacterHandleWeapon>();
        var weapon = (ForceShoot)handle.CurrentWeapon;
        // maxCharges 2 on the PushInitialize upgrade is expected to set the weapon's starting
        // charges.
        Assert.Equal(2, weapon.charges);

        handle.ShootStart();
        Assert.Equal(1, weapon.charges);
        Host.Step();
        // Right after a press the cooldown circle is less than half full.
        Assert.True(circle.value < 0.5f);
        // A press spends a charge but spawns nothing; the projectile comes only when
        // ForceShootEvent.Event runs.
        Assert.Empty(Object.FindObjectsOfType<Projectile>());
        new GameObject("Anim event").AddComponent<ForceShootEvent>().Event();
        var flying = Assert.Single(Object.FindObjectsOfType<Projectile>());
        var target = new GameObject("Pond").AddComponent<ExtraPushEffect>();
        int reacted = 0;
        target.onPush.AddListener(() => reacted++);
        // A push shot touching an ExtraPushEffect invokes its onPush listeners once.
        Host.TriggerStay(flying.gameObject, target.gameObject.AddComponent<BoxCollider2D>());
        Assert.Equal(1, reacted);

        Host.Run(0.3f);
        // 0.3 s is past the 0.2 s TimeBetweenUses, so the circle is full again.
        Assert.Equal(1f, circle.value);
        handle.ShootStart();
        Host.Run(0.3f);
        handle.ShootStart();
        Assert.Equal(0, weapon.charges);
        // Only the two presses that had a charge raised pushFired; the third left charges at 0.
        Assert.Equal(2, fired);

        Host.Run(1f);
        // regenRate 1: one charge back per second, 0 → 1 → 2.
        Assert.Equal(1, weapon.charges);
        Host.Run(1f);
        Assert.Equal(2, weapon.charges);
    }

    /// <summary>
    /// The cycle list holds push and drone, the shake ability is given a stronger push to equip for
    /// push, and AddBigFreezeToCycle is expected to add freeze, giving push, drone, freeze.
    /// </summary>
    static Character ShakeLevel() {
        // Weapons are checked with StartsWith because the equipped copy's name can carry a suffix
        // such as "(Clone)".
        var pushType = new WeaponType { weapon = SelectedWeapon.push, prefab = WeaponPrefab<Weapon>("Push").GetComponent<Weapon>() };
        var strongPush = new WeaponType { weapon = SelectedWeapon.push, prefab = WeaponPrefab<Weapon>("Strong push").GetComponent<Weapon>() };
        var droneType = new WeaponType { weapon = SelectedWeapon.drone, prefab = WeaponPrefab<Weapon>("Drone").GetComponent<Weapon>() };
        var freezeType = new WeaponType { weapon = SelectedWeapon.freeze, prefab = WeaponPrefab<Weapon>("Freeze").GetComponent<Weapon>() };
        Character player;
        using(Host.Loading()) {
            player = Level();
            new GameObject("Weapons").AddComponent<ShakeInput>().weaponList = new List<WeaponType> { pushType, droneType };
            player.gameObject.AddComponent<CharacterHandleWeapon>();
            var shake = player.gameObject.AddComponent<ShakeToSwitchWeaponAbility>();
            shake.pushUsed = strongPush;
            var freeze = new GameObject("Big freeze").AddComponent<AddBigFreezeToCycle>();
            freeze.power = freezeType;
            freeze.shake = shake;
            freeze.freezePool = new GameObject("Ice").AddComponent<SimpleObjectPooler>();
        }
        return player;
    }

    [Fact]
    public void J15_EachShakeSwitchesToTheNextWeapon() {
        Fresh();
        var handle = ShakeLevel().GetComponent<CharacterHandleWeapon>();
        var chosen = new List<SelectedWeapon>();
        StrangeEventManager.Instance.setWeapon.Subscribe(w => chosen.Add(w));
        Host.Step();
        Assert.StartsWith("Strong push", handle.CurrentWeapon.name);

        ShakeInput.Instance.Shake();
        Assert.StartsWith("Drone", handle.CurrentWeapon.name);
        ShakeInput.Instance.Shake();
        Assert.StartsWith("Freeze", handle.CurrentWeapon.name);
        ShakeInput.Instance.Shake();
        Assert.StartsWith("Strong push", handle.CurrentWeapon.name);
        // Four setWeapon events: the start-up push, then one per shake; the strong push still
        // reports as push.
        Assert.Equal(new[] { SelectedWeapon.push, SelectedWeapon.drone, SelectedWeapon.freeze, SelectedWeapon.push }, chosen);
    }

    /// <summary>
    /// A backstep moves the player by jumpBack and starts a cooldown; the bar fills as the player
    /// walks back toward the start x 0, and the cooldown ends once x passes 0.
    /// </summary>
    [Fact]
    public void J17_BackstepIsOnCooldownUntilThePlayerPassesItsXAgain() {
        Fresh();
        Character player;
        JumpCharacterBack back;
        Slider bar;
        using(Host.Loading()) {
            player = Level();
            player.gameObject.AddComponent<ForcedMoveAbility>();
            back = new GameObject("Backstep").AddComponent<JumpCharacterBack>();
            back.jumpBack = new Vector2(-10, 0);
            bar = new GameObject("Bar").AddComponent<Slider>();
            new GameObject("Backstep UI").AddComponent<UIFillBackstep>().fill = bar;
        }
        // Marked grounded before the first step; the test relies on this for BackPressed to move
        // the player.
        player.GetComponent<CorgiController>().State.IsGrounded = true;
        Host.Step();
        back.BackPressed();
        Host.Run(0.2f);
        float stepX = player.transform.position.x;
        // jumpBack is (-10, 0), so 0.2 s is expected to carry the player past x = -1.
        Assert.True(stepX < -1f);
        Assert.True(UIFillBackstep.Instance.isOnCooldown);
        Assert.Equal(0f, bar.value, 2);

        // The force is cleared so the player stays where the test places it.
        player.GetComponent<CorgiController>().SetForce(Vector2.zero);
        Host.Step();
        player.transform.position = new Vector3(stepX / 2, 0, 0);
        Host.Step();
        // Halfway back from stepX to 0 gives 0.5; for example stepX = -2 and x = -1.
        Assert.Equal(0.5f, bar.value, 2);
        back.BackPressed();
        // Pressed during cooldown, so x is expected to stay at stepX / 2.
        Assert.Equal(stepX / 2, player.transform.position.x, 2);

        // x = 0.5 is past the start x 0, which ends the cooldown and fills the bar.
        player.transform.position = new Vector3(0.5f, 0, 0);
        Host.Step();
        Assert.False(UIFillBackstep.Instance.isOnCooldown);
        Assert.Equal(1f, bar.value);
    }

    [Fact]
    public void J17_ForwardMovementIsOffOnlyWhileThePlayerIsInTheZone() {
        Fresh();
        Character player;
        GameObject zone;
        using(Host.Loading()) {
            player = Level();
            player.gameObject.AddComponent<CharacterHorizontalMovement>();
            zone = new GameObject("Zone");
            zone.AddComponent<DisableForwardMovement>();
        }
        Host.Step();
        var walk = player.GetComponent<CharacterHorizontalMovement>();
        // A non-player collider entering the zone must leave walking permitted.
        Host.TriggerEnter(zone, new GameObject("Crate").AddComponent<BoxCollider2D>());
        Assert.True(walk.AbilityPermitted);
        Host.TriggerEnter(zone, player.GetComponent<Collider2D>());
        Assert.False(walk.AbilityPermitted);
        Host.TriggerExit(zone, player.GetComponent<Collider2D>());
        Assert.True(walk.AbilityPermitted);
    }
}
