using UnityEngine;
using UnityEngine.UI;

namespace dalritec {
public class InventoryUIListItem : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		
	}

	void OnEnable(){
	}
	void OnDisable(){
	}

}
}
