/*
 * Describes one inventory item. Ammount is capped at maxStack, and inUse marks whether the item is
 * equipped.
 */
using UnityEngine;

namespace dalritec {
[System.Serializable]
public class Item {
	public string name;
	public string title;
	public string desc;
	public string uId;
	public Sprite icon;

	[SerializeField]
	private int _ammount; //the amount in the stack
	public int maxStack; //max amount before stack is full
	 public LensedValue<bool> inUse = new LensedValue<bool>(false); //is equiped

	public Item (){}
	public Item (string myName, Sprite ico){
		name = myName;
		icon = ico;

		maxStack = 1;
		Ammount = 1;
	}
	public Item (string myName, Sprite ico, string myTitle, string myDescr){
		name = myName;
		icon = ico;
		title = myTitle;
		desc = myDescr;

		maxStack = 1;
		Ammount = 1;
	}

	/// <summary>
	/// The setter caps only the top. Example: with maxStack 1, setting 3 stores 1 and setting -2
	/// stores -2. The constructors set maxStack before Ammount so the cap is 1, not 0.
	/// </summary>
	public int Ammount {
		get { return _ammount; }
		set { 
			if(value > maxStack) {
				_ammount = maxStack;
			} else {
				_ammount = value;
			}
		}
	}
}
}
