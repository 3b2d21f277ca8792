/*
 * Shows the vault's coin and gem totals while this object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.Tools;
using UniRx;

namespace dalritec {
public class ShowTotal : MonoBehaviour {
	public Text coinTxt;
	public Text gemTxt;
	
	CompositeDisposable garb = new CompositeDisposable();

	void OnEnable(){
		// Subscribes half a second after enabling, not at once.
		Invoke("Mon", 0.50f);
		return;
	}

	void Mon(){
		PlayerVault.Instance.money
		.Subscribe(tup => {coinTxt.text = tup.Item1.ToString();
						   gemTxt.text = tup.Item2.ToString();
		}).AddTo(garb);
	}

	void OnDisable(){
		garb.Dispose();
		// A disposed container would dispose anything added later, so a fresh one is needed for
		// the next enable.
		garb = new CompositeDisposable();
	}

}
}
