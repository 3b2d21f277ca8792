/*
 * Fills a level popup from SelectLevel's static choice. The title shows the level's number within
 * its adventure, and the vault's adventure and levelInPlay are set so next-level buttons work
 * after play. LoadScene then loads the chosen scene.
 */
using UnityEngine;
using Ricimi;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

namespace zendator.ui{
	public class LevelPopupCheck : MonoBehaviour {
		public SceneTransition _trans;
		public Text title;
		// Use this for initialization
		void Start () {
			title.text = "Level " + SelectLevel.adv.LevelNumber(SelectLevel.SelectedLevel);
            VaultManager.Instance.adventure = SelectLevel.adv;
            VaultManager.Instance.levelInPlay = SelectLevel.SelectedLevel;
        }
		
		public void LoadScene() {
            LoadingSceneManager.LoadScene(SelectLevel.SelectedLevel);
            print("LPC: " + title.text);
        }
	}
}
