/*
 * Builds one draggable row per item in the vault's saved inventory. The list is built at Start and
 * rebuilt on every menu view change. The old rows are destroyed first, so the same item never
 * shows twice.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.Tools;
using FullInspector;
using UniRx;

namespace dalritec {
public class InventoryInitList : MonoBehaviour {
	VerticalLayoutGroup layout;
	public GameObject prefab;

	public float extraPadding = 10f;

	/// <summary>
	/// Tracks the rows made here, so DestroyList removes only those.
	/// </summary>
	List<GameObject> itemList = new List<GameObject> ();
	// Use this for initialization
	void Start () {
		layout = GetComponent<VerticalLayoutGroup>();
		GenUI();
		MenuFlow.Instance.viewChangeEvent.Subscribe(u=>{
			DestroyList();
			GenUI();
		});
	}

	void GenUI (){
		var list = PlayerVault.Instance.savedInventory;
		foreach (var item in list) {
			AddItem(item);
		}
	}

	void DestroyList (){
		foreach (var item in itemList) {
			Destroy (item);
		}
		itemList.Clear();
	}

	// Update is called once per frame
	void Update () {
		
	}

	void OnEnable(){
	}
	void OnDisable(){
	}

	void AddItem (Item itm) {
		var lcl = GameObject.Instantiate(prefab);
		// Parents the row to this transform so that the layout on this object places it.
		lcl.GetComponent<RectTransform>().SetParent(this.transform);

		var drg = lcl.GetComponent<InventoryDragMe>();
		drg.InitData (itm);

		itemList.Add (lcl);
	}
}
}
