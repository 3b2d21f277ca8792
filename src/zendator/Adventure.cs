using System.Collections.Generic;
using UnityEngine;
using UniRx;

namespace zendator {
    /// <summary>
    /// A world: its levels in play order. A level counts as complete once it earned a star.
    /// </summary>
    public class Adventure : ScriptableObject {
        public List<Level> levels = new List<Level>();

        private string saveId { get { return "adventure?tag=" + name; } }

        /// <summary>
        /// Loads the progress Save kept: each level's access and best stars.
        /// </summary>
        public void DLCheck() {
            if(!ES2.Exists(saveId))
                return;
            foreach(Level saved in ES2.LoadList<Level>(saveId)) {
                Level level = GetLevel(saved.levelName);
                level.canBeAccessed = saved.canBeAccessed;
                level.maxStarsRecived = saved.maxStarsRecived;
            }
        }

        public void Save() {
            ES2.Save(levels, saveId);
        }

        /// <summary>
        /// (complete, total).
        /// </summary>
        public Tuple<int, int> LevelsComplete() {
            return new Tuple<int, int>(levels.FindAll(l => l.maxStarsRecived > 0).Count, levels.Count);
        }

        /// <summary>
        /// The first incomplete level, or the last one when all are complete.
        /// </summary>
        public Level NextLevelToPlay() {
            return levels.Find(l => l.maxStarsRecived == 0) ?? levels[levels.Count - 1];
        }

        /// <summary>
        /// The level after levelName; the last level stays the last, an unknown name gives the
        /// first.
        /// </summary>
        public Level LevelAfterThis(string levelName) {
            return levels[Mathf.Min(LevelNumber(levelName), levels.Count - 1)];
        }

        public Level GetLevel(string levelName) {
            return levels.Find(l => l.levelName == levelName);
        }

        /// <summary>
        /// 1-based; 0 for a name not in this adventure.
        /// </summary>
        public int LevelNumber(string levelName) {
            return levels.FindIndex(l => l.levelName == levelName) + 1;
        }
    }
}
