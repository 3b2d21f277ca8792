using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace dalritec {
public class MenuFlowButton : MonoBehaviour {
	 Button btn;
	public string menuToShow;

	// Use this for initialization
	void Start () {
		btn = GetComponent<Button>();

		// menuToShow must be a key in MenuFlow.menuStates.
		btn.OnClickAsObservable().Subscribe(i => { MenuFlow.Instance.AnimCg(menuToShow); }); 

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
