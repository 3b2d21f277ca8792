/*
 * A shared publish-and-subscribe hub: level code reaches this singleton and either calls OnNext on
 * the UniRx subjects below or subscribes to them, so sender and listener never reference each
 * other. Plain subjects deliver only to those already subscribed, while the two BehaviorSubjects
 * also hand their latest value to anyone who subscribes later. While the component is enabled it
 * is registered for the engine's CorgiEngineEvent and turns each one into playerDied or
 * playerSpawned.
 */
using System.Collections.Generic;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UniRx;
using UnityEngine;
using zendator.anim;

namespace zendator {
    /// <summary>
    /// The level's event hub. It also relays the character engine's spawn, respawn and death.
    /// </summary>
    public class StrangeEventManager: Singleton<StrangeEventManager>, MMEventListener<CorgiEngineEvent> {
        public Subject<Unit> playerSpawned = new Subject<Unit>();
        public Subject<GameObject> playerDied = new Subject<GameObject>();
        public Subject<Unit> ignoreNextDeath = new Subject<Unit>();
        public Subject<Unit> convertCoins = new Subject<Unit>();
        public Subject<Unit> cosmeticUpdate = new Subject<Unit>();
        public Subject<Unit> summonBoss = new Subject<Unit>();
        /// <summary>
        /// Starts at null, so a subscriber gets null until an icon is pushed.
        /// </summary>
        public BehaviorSubject<Sprite> characterUIIcon = new BehaviorSubject<Sprite>(null);
        public Subject<DialougeLine> lineSaid = new Subject<DialougeLine>();
        public Subject<Unit> shakeInput = new Subject<Unit>();
        public Subject<Unit> equipEvent = new Subject<Unit>();
        public Subject<Unit> pushFired = new Subject<Unit>();
        public Subject<Unit> spawnPushProjectile = new Subject<Unit>();
        public Subject<Unit> firedDroneWeapon = new Subject<Unit>();
        public Subject<Unit> pathDone = new Subject<Unit>();
        public Subject<List<Vector3>> cameraFollowPath = new Subject<List<Vector3>>();
        public Subject<Transform> cameraPoint = new Subject<Transform>();
        public Subject<float> cameraOverrideZ = new Subject<float>();
        public Subject<Unit> playVictoryAnimation = new Subject<Unit>();
        public Subject<Unit> levelComplete = new Subject<Unit>();
        public Subject<UniRx.Tuple<float, float>> charges = new Subject<UniRx.Tuple<float, float>>();
        /// <summary>
        /// Starts false; a late subscriber at once learns the current immunity.
        /// </summary>
        public BehaviorSubject<bool> isImuneToDamage = new BehaviorSubject<bool>(false);
        public Subject<bool> playerIsRunning = new Subject<bool>();
        public Subject<SelectedWeapon> setWeapon = new Subject<SelectedWeapon>();
        public Subject<Achievement> achievementEarned = new Subject<Achievement>();
        public Subject<PlayerAnimOverride> animationOverride = new Subject<PlayerAnimOverride>();

        void OnEnable() {
            MMEventManager.AddListener<CorgiEngineEvent>(this);
        }

        /// <summary>
        /// Unregistering pairs with OnEnable, so a disabled or destroyed manager stops receiving
        /// engine events.
        /// </summary>
        void OnDisable() {
            MMEventManager.RemoveListener<CorgiEngineEvent>(this);
        }

        public void OnMMEvent(CorgiEngineEvent e) {
            // Anything but PlayerDeath counts as a spawn, so every other engine event type fires
            // playerSpawned; a death sends the first player's game object.
            if(e.EventType == CorgiEngineEventTypes.PlayerDeath)
                playerDied.OnNext(LevelManager.Instance.Players[0].gameObject);
            else
                playerSpawned.OnNext(Unit.Default);
        }
    }
}
