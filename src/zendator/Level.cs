using MoreMountains.CorgiEngine;

namespace zendator {
    /// <summary>
    /// One playable scene of an Adventure and the player's progress in it.
    /// </summary>
    [System.Serializable]
    public class Level {
        public string levelName;
        public bool canBeAccessed;
        public int maxStarsRecived;
        public LevelScene levelScene = new LevelScene();

        public void LoadLevel() {
            VaultManager.Instance.levelInPlay = levelName;
            LoadingSceneManager.LoadScene(levelName);
        }
    }
}
