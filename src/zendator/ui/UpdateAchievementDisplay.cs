using UnityEngine;
using UnityEngine.UI;

namespace zendator.ui {
    /// <summary>
    /// One row of the achievement list: name, progress and the complete or incomplete icon.
    /// </summary>
    public class UpdateAchievementDisplay: MonoBehaviour {
        public Text title;
        public Text progress;
        public Image icon;

        public void UpdateAch(Achievement a) {
            title.text = a.Name;
            progress.text = a.currentProgress + "/" + a.target;
            icon.sprite = a.Earned ? a.IconComplete : a.IconIncomplete;
        }
    }
}
