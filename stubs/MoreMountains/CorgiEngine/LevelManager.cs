// Stand-in for the Corgi Engine (MoreMountains.CorgiEngine): LevelManager (finds or creates the player in Awake,
// places it at the start checkpoint in Start, respawns it at its checkpoint after a death and tells every
// Respawnable), CheckPoint, the Respawnable interface, LoadingSceneManager and GUIManager's fader.
using System.Collections.Generic;
using System.Linq;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MoreMountains.CorgiEngine {
    public interface Respawnable {
        void OnPlayerRespawn(CheckPoint checkpoint, Character player);
    }

    public class CheckPoint : MonoBehaviour {
        public void SpawnPlayer(Character player) => player.RespawnAt(transform.position);

        void OnTriggerEnter2D(Collider2D collider) {
            var character = collider.GetComponent<Character>();
            if (character == null || character.CharacterType != Character.CharacterTypes.Player) return;
            var level = FindObjectOfType<LevelManager>();
            if (level != null) level.CurrentCheckPoint = this;
        }
    }

    public class LevelManager : Singleton<LevelManager>, MMEventListener<CorgiEngineEvent> {
        public static Character playerCharacter;

        public CheckPoint OverrideSpawn;
        public CheckPoint CurrentCheckPoint;
        public float RespawnDelay = 2f;

        public List<Character> Players { get; } = new List<Character>();

        readonly Dictionary<Character, Vector3> _startPositions = new Dictionary<Character, Vector3>();

        void Awake() {
            if (playerCharacter != null) {
                var player = Instantiate(playerCharacter);
                player.gameObject.SetActive(true);
                Players.Add(player);
            }
            else Players.AddRange(FindObjectsOfType<Character>().Where(c => c.CharacterType == Character.CharacterTypes.Player));
        }

        void OnEnable() => MMEventManager.AddListener(this);
        void OnDisable() => MMEventManager.RemoveListener(this);

        void Start() {
            if (OverrideSpawn != null) CurrentCheckPoint = OverrideSpawn;
            else if (CurrentCheckPoint == null) CurrentCheckPoint = FindObjectsOfType<CheckPoint>().OrderBy(c => c.transform.position.x).FirstOrDefault();
            foreach (var player in Players) {
                _startPositions[player] = player.transform.position;
                if (CurrentCheckPoint != null) CurrentCheckPoint.SpawnPlayer(player);
            }
            CorgiEngineEvent.Trigger(CorgiEngineEventTypes.LevelStart);
        }

        public void OnMMEvent(CorgiEngineEvent e) {
            if (e.EventType == CorgiEngineEventTypes.PlayerDeath) Invoke("RespawnPlayers", RespawnDelay);
        }

        void RespawnPlayers() {
            foreach (var player in Players) {
                if (player == null || player.ConditionState.CurrentState != CharacterStates.CharacterConditions.Dead) continue;
                if (CurrentCheckPoint != null) CurrentCheckPoint.SpawnPlayer(player);
                else player.RespawnAt(_startPositions[player]);
                foreach (var r in FindObjectsOfType<MonoBehaviour>().OfType<Respawnable>()) r.OnPlayerRespawn(CurrentCheckPoint, player);
            }
            CorgiEngineEvent.Trigger(CorgiEngineEventTypes.Respawn);
        }

        public void GotoLevel(string levelName) => LoadingSceneManager.LoadScene(levelName);
    }

    public class LoadingSceneManager : MonoBehaviour {
        /// <summary>
        /// This stub loads the target scene directly and synchronously, whereas Corgi Engine's
        /// LoadingSceneManager first opens its loading screen scene and loads the target
        /// asynchronously from there.
        /// </summary>
        public static void LoadScene(string sceneToLoad) => SceneManager.LoadScene(sceneToLoad);
    }

    public class GUIManager : Singleton<GUIManager> {
        public CanvasGroup Fader;

        float _target;
        float _speed;

        public void FaderOn(bool state, float duration) {
            if (Fader == null) return;
            Fader.gameObject.SetActive(true);
            _target = state ? 1f : 0f;
            _speed = duration > 0 ? 1f / duration : float.PositiveInfinity;
        }

        void Update() {
            if (Fader != null) Fader.alpha = Mathf.MoveTowards(Fader.alpha, _target, _speed * Time.deltaTime);
        }
    }
}
