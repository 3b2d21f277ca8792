/*
 * Base for usable items: subclasses define Use, and the fields carry id, display text, duration
 * and stack counts. By default, ProcessChange only adds the item to the action bar when
 * showInActionBar is set.
 */
using UnityEngine;
using MoreMountains.Tools;
using FullInspector;

namespace dalritec {
public abstract class MetaComponent : MonoBehaviour {
	[Header ("Id")]
		public string myName;
	[Header ("UI settings")]
		public Sprite Icon;
		public bool showInActionBar;
		public string myTitle;
		public string myDescr;
	public bool isRepeatPurchaseable;

	public abstract void Use ();

	public bool isSelectableInInventory = true;

	[Header ("Use Settings")]
	public float duration = 30f;
	/// <summary>
	/// ActionItemBtn decrements this after each Use.
	/// </summary>
	public int ammount = 1;
	public int maxStack = 1;

	public virtual void ProcessChange (InfRunLevelDataManager data) {
		SetUpActionBar();
	}

	public virtual void SetUpActionBar (){
		if(showInActionBar) {
			Singleton<UIResourceManager>.Instance.AddActionItem (this);
		}
	}
}
}
