/*
 * Load has the vault use the player's items before it switches to sceneToLoad.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using MoreMountains.Tools;
using MoreMountains.HighroadEngine;
using FullInspector;

namespace dalritec {
public class NextScene : MonoBehaviour {

	public string sceneToLoad = "PlayTest";

	public void Load () {
		PlayerVault.Instance.UseItems();
		SceneManager.LoadScene(sceneToLoad);
	}
	
}
}
