/*
 * Shows a level button as locked or unlocked from its saved state. A click records the chosen
 * zone, level and save id in Options. LevelPersist writes the same state under the same key
 * prefix.
 */
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;
using FullInspector;
using UniRx;

namespace dalritec {
public class LevelSelectButton : MonoBehaviour {
	Button btn;
	public string lvl;
	public string zone;
	public bool isDiscoverdByDefault;

	LevelStatus status;

	public Image bgImage;
	public GameObject displayText;

	/// <summary>
	/// Either a saved unlock or the discovered-by-default flag enables the button.
	/// </summary>
	bool isEnabled { get { return status.isUnlocked || isDiscoverdByDefault; }}
	/// <summary>
	/// Example: zone "A" with lvl "3" gives the key "LevelState?tag=A3".
	/// </summary>
	string MySavePoint { get { return "LevelState?tag=" + zone + lvl;}}
	// Use this for initialization
	void Start () {

		btn = GetComponent<Button>();

		// The save id zone + lvl matches the key suffix, so progress saved under lvlSaveId marks
		// this button unlocked.
		btn.OnClickAsObservable().Subscribe(i => { 
			Options.Instance.zone = LevelObjects.Instance.GetZone(zone);
			Options.Instance.level = Options.Instance.zone.GetALevel(lvl);
			Options.Instance.lvlSaveId = zone + lvl;
			}); 
		// The saved state is read only when that key exists.
		if(ES2.Exists(MySavePoint)){
			status = ES2.Load<LevelStatus>(MySavePoint);
		}
		DoShow();
	}

	void DoShow (){
		displayText.SetActive(isEnabled);
		btn.enabled = isEnabled;
		if(isEnabled){
			bgImage.sprite = MenuFlow.Instance.unlockedSprite;
		} else {
			bgImage.sprite = MenuFlow.Instance.lockedSprite;
		}
	}

}

public static class LevelPersist {
	/// <summary>
	/// Pass the zone and level joined together, as in lvlSaveId, to hit the key that
	/// LevelSelectButton reads.
	/// </summary>
	public static void Unlock (string name){
		var tag = "LevelState?tag=" + name;
		LevelStatus buff = new LevelStatus ();
		buff.hasBeenSeenUnlocked = false;

		buff.isUnlocked = true;
		
		ES2.Save(buff, tag);
	}
}
}
