namespace dalritec {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using MoreMountains.Tools;
	using UnityEngine;
	using UniRx;

	/// <summary>
	/// Persistent store of the player's saved items and coin and gem balances, written to disk
	/// after every change.
	/// </summary>
	public class PlayerVault : PersistentSingleton<PlayerVault> {


		// Collections

		// Inventory
		public List<MetaComponent> Inventory = new List<MetaComponent>();
		public List<Item> savedInventory = new List<Item>();

		// index of ability (pickups for consumable)
		private Dictionary<string, Item> index = new Dictionary<string, Item>();

		// econ
		public int coins = 0;
		public int gems = 0;

		private const string sCoin = "?tag=coin";
		private const string sGem = "?tag=gem";

		// ability unlocks
		public Unlockable unlockables;

		public BehaviorSubject<UniRx.Tuple<int, int>> money;

		protected override void Awake(){
			base.Awake ();

			// Load inventory items from file
			if (ES2.Exists ("invintory")) {
				// Loaded items keep only their saved fields, so icon, title and description are
				// copied back from the item database by name.
				savedInventory = ES2.LoadList<Item> ("invintory");

				// create and init. icon item
				foreach (Item i in savedInventory) {
					Item real = ItemDb.Instance.GetItem (i.name);
					i.icon = real.icon;
					i.title = real.title;
					i.desc = real.desc;
				}
			}

			// Load econ files
			if (ES2.Exists ("econ")) {
				// Both balances are keyed under the one "econ" file with a tag suffix, so one
				// Exists check covers both.
				coins = ES2.Load<int> ("econ" + sCoin);
				gems = ES2.Load<int> ("econ" + sGem);
			}



			UniRx.Tuple<int, int> pair = new UniRx.Tuple<int, int> (coins, gems);
			// Created here so subscribers get the loaded balances at once; MsgMoney also creates
			// it if Save runs before Awake.
			money = new BehaviorSubject<UniRx.Tuple<int,int>> (pair);


			// Load ability unlocks from file
			unlockables = Unlockable.Load ();
		}

		/// <summary>
		/// Moves every item marked in use out of the saved list and into the in-game list, then
		/// saves.
		/// </summary>
		public void UseItems() {
			// clear inGame items
			Inventory.Clear ();
			foreach (KeyValuePair<string, Item> i in index) {
				if (i.Value.inUse.GetValue ()) {
					savedInventory.Remove (i.Value);

					MetaComponent mc = ItemDb.Instance.GetMetaComp (i.Value.name);
					Inventory.Add (mc);
				}
			}
			// Cleared so the next GetItem rebuilds the index from the shrunken saved list.
			index.Clear ();

			Save ();
			print ("Did Use");
		}

		// Add prize to vault
		public void ApplyRollResult(int res){
			MetaComponent item = ItemDb.Instance.rewardListFromSpin [res];
			AddItemToInventory (item.myName);
		}


		// Save
		private void Save (){
			ES2.Save<Item> (savedInventory, "invintory");
			ES2.Save<int> (coins, "econ" + sCoin);
			ES2.Save<int> (gems, "econ" + sGem);

			MsgMoney ();
		}

		// on close
		void OnDisable(){
			Save ();
		}

		// on pause
		void OnApplicationPause(bool pauseStatus){
			Save ();
		}


		// Use item in shop
		public Item GetItem(string uid){
			// The index is rebuilt only when its size differs from the saved list; an unknown uid
			// throws KeyNotFoundException.
			if (index.Count != savedInventory.Count) {
				index.Clear ();
				foreach (Item i in savedInventory) {
					index.Add (i.uId, i);
				}
			}
			return index [uid];
		}

		// Mark item as in use
		public LenseToken GetToken(string uid){
			// Adds a lens that forces inUse to true; removing the returned token lifts the mark.
			return index [uid].inUse.AddLens (new Lens<bool> (0, b => true));
		}

		// Add item to vault
		public void AddItemToInventory(string name){
			Item newP = ItemDb.Instance.GetItem (name);
			// Id
			newP.uId = helpers.UniqueString.NextString();

			savedInventory.Add (newP);

			Save ();
		}

		// Add Coins
		public void AddCoin(int _coinPP){
			coins = coins + _coinPP;
			Save ();
		}

		// Remove Coins
		public void RemCoin(int _coinMM){
			// No floor check here, so the balance can go below zero.
			coins = coins - _coinMM;
			Save ();
		}

		// Add Gems
		public void AddGem(int _gemPP){
			gems = gems + _gemPP;
			Save ();
		}

		// Remove Gems
		public void RemGem(int _gemMM){
			gems = gems - _gemMM;
			Save ();
		}

		// Send a message to subscribers of change
		private void MsgMoney(){
			UniRx.Tuple<int, int> pair = new UniRx.Tuple<int, int> (coins, gems);

			if (money == null) {
				money = new BehaviorSubject<UniRx.Tuple<int,int>> (pair);
			} else {
				money.OnNext(pair);
			}
			
		}

		public void PurchaseItemCoin(string itmName){
			Purchaseable _buy = EconomySettings.Instance.GetPrice (itmName);
			
		}

		public void PurchaseItemGem(string itmName){
			
		}


	}

}
