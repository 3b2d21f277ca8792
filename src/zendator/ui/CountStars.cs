using System.Linq;
using MoreMountains.Tools;
using UniRx;
using UnityEngine;

namespace zendator {
    /// <summary>
    /// A level scene's stars: on levelComplete each goal met earns one. The best count is kept, the
    /// next level opens, and the map shows that level's popup.
    /// </summary>
    public class CountStars : MonoBehaviour {
        /// <summary>
        /// Set when the level popup should open by itself on the next menu; AutoLoadPopup clears it.
        /// </summary>
        public static bool autoLoadPopup;

        private float startTime;

        void Start() {
            startTime = Time.time;
            Singleton<StrangeEventManager>.Instance.levelComplete.Subscribe(_ => Count()).AddTo(this);
        }

        private void Count() {
            Adventure adventure = VaultManager.Instance.adventure;
            Level level = adventure.GetLevel(VaultManager.Instance.levelInPlay);
            int stars = level.levelScene.requirements.Count(Met);
            level.maxStarsRecived = Mathf.Max(level.maxStarsRecived, stars);

            Level next = adventure.LevelAfterThis(level.levelName);
            next.canBeAccessed = true;
            adventure.Save();

            SelectLevel.adv = adventure;
            SelectLevel.SelectedLevel = next.levelName;
            SelectLevel.levelScene = next.levelScene;
            autoLoadPopup = true;
        }

        private bool Met(StarRequrementManager.ReqData req) {
            ResourcePacket got = Singleton<InLevelResourceManager>.Instance.resources;
            switch(req.type) {
                case StarRequrementManager.Reqirement.time:
                    return Time.time - startTime <= req.value;
                case StarRequrementManager.Reqirement.money:
                    return got.money >= req.value;
                default:
                    return got.saves >= req.value;
            }
        }
    }
}
