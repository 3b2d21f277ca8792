using Ricimi;

namespace zendator {
    /// <summary>
    /// The map's button for one level of an Adventure: it chooses the level for the level popup and
    /// opens it.
    /// </summary>
    public class SelectLevel : ui.BaseButton {
        public static Adventure adv;
        public static string SelectedLevel;
        public static LevelScene levelScene;

        public Adventure adventure;
        public string levelName;
        public PopupOpener popup;

        public override void ButtonPress() {
            adv = adventure;
            SelectedLevel = levelName;
            levelScene = adventure.GetLevel(levelName).levelScene;
            popup.OpenPopup();
        }
    }
}
