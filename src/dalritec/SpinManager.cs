/*
 * Runs a once-a-day prize wheel. OnEnable picks eight prizes, preferring items not yet purchased,
 * and sends their icons to the wheel; Start then shows the spin or buy button depending on whether
 * the stored day differs from today. ApplyResult records today's day number, grants the spun prize
 * for free, swaps in the grand prize once every other item is owned, and publishes the outcome
 * through lastPrize and the static fields. TimeRemain reports the countdown to the next midnight,
 * and Purchase spends money to allow another spin.
 */
using System.Collections.Generic;
using MoreMountains.Tools;
using System.Linq;
using UnityEngine;
using zendator;
using zendator.items;
using UniRx;
using System;
using UnityEngine.Events;

using Ricimi; 

namespace dalritec {
	public class SpinManager : Singleton<SpinManager> {

		public static Sprite lastSprite;
		public static bool isGrandPrize;
		/// <summary>
		/// Non-grand items still unpurchased as of the last ApplyResult; zero when the grand prize
		/// was given.
		/// </summary>
		public static int remainUntilGrandPrize;



		// decrease money on roll by value
		public int newRollPrice = 5;

		public PopupOpener noCoinPopup;
		public GameObject spinButton;
		public GameObject buyButton;

		public Sprite coin;
		public Sprite gem;

		/// <summary>
		/// Replays the latest prize to new subscribers; completed in OnDestroy.
		/// </summary>
		public BehaviorSubject<ItemBase> lastPrize;
		public ItemBase grandPrize;

		/// <summary>
		/// ES2 key holding the day number of the last spin; the same key plus "f" holds the saved
		/// countdown target.
		/// </summary>
		private const string saveDay = "last active";


		[Header("Prize Config")]
		public List<ItemBase> prizeList = new List<ItemBase>();

		public Popup popup;
		public PopupOpener prizeOpen;

		public UnityEvent SpinComplete;

		public AllGatchaItems allItems;

		/// <summary>
		/// Spin is offered only if the stored day differs from today.
		/// </summary>
		void Start () {
			// Unity runs OnEnable before Start, so prizeList is already filled by ShuffleIcons; an
			// empty list would throw here.
			lastPrize = new BehaviorSubject<ItemBase> (prizeList [0]);

			AllowSpin (IsNewDay ());
		}

		void Update () {
			
		}

		void OnEnable(){
			ShuffleIcons ();
		}

		void OnDestroy(){
			lastPrize.OnCompleted ();
		}

		void ShuffleIcons(){
			List<ItemBase> allList = allItems.GetItemList ();
			allList.Remove (grandPrize);

			int locked = 0;

			List<ItemBase> lockList = new List<ItemBase>();
			// Collects up to eight unpurchased items in list order; Initialize must run before
			// _ulock is read.
			foreach (ItemBase item in allList) {
				item.Initialize ();
				if (!item._ulock.purchased) {
					lockList.Add (item);
				}

				if (lockList.Count >= 8) {
					break;
				}
			}

			MMLists.Shuffle (allList);
			List<ItemBase> grabPrizes = new List<ItemBase> (lockList.Take(8));

			// Open slots are filled from the shuffled full list, e.g. five unpurchased items leave
			// three taken from it.
			if (grabPrizes.Count < 8) {
				grabPrizes.AddRange ( allList.Take (8 - grabPrizes.Count));
				print ("Add Range");
			}

			List<Sprite> iconList = new List<Sprite> ();
			prizeList.Clear ();
			foreach (ItemBase item in (grabPrizes)) {
				// Items sharing the grand prize's title are dropped, which can leave fewer than
				// eight entries.
				if (item.title == grandPrize.title) {
					print ("Replace Grand");
					continue;
				}
				iconList.Add (item.icon);
				prizeList.Add (item);
			}

			// if grandPrize removed w/o replace
			if (iconList.Count < 8) {
				MMLists.Shuffle (allList);
				ItemBase ultraPrize = allList [0];
				iconList.Add (ultraPrize.icon);
				prizeList.Add (ultraPrize);
				print ("Add one");

			}

			// Icons go out in prizeList order, so the wheel's result index matches prizeList in
			// ApplyResult.
			SpinWheel.UpdateIconsEvent.OnNext (iconList);
		}

		// Timer

		private static int LastDate(){
			// Day numbers count days since DateTime.MinValue; with no save, yesterday's number is
			// returned so the first run counts as a new day.
			if (ES2.Exists(saveDay)) {
				return ES2.Load<int> (saveDay);
			}
			return (DateTime.Now - DateTime.MinValue).Days - 1;
		}

		private static bool IsNewDay(){
			// Compares whole days, so the same day of month in another month is another day.
			return ! (LastDate() == (DateTime.Now - DateTime.MinValue).Days);
		}



		/// <summary>
		/// result is the wheel's index into prizeList.
		/// </summary>
		public void ApplyResult(int result){

			AllowSpin (false);

			DateTime now = System.DateTime.Now;
			// Stores the day of this spin, which blocks another spin until the day changes, and
			// drops the countdown target so the next TimeRemain sets a new one.
			ES2.Save<int> ((now - DateTime.MinValue).Days, saveDay);
			ES2.Delete (saveDay + "f");



			ItemBase prize = prizeList [result];
			prize.Initialize ();
			prize.PurchaseForZero ();

			// Grand Prize Logic
			List<ItemBase> unlimitedLista = allItems.GetItemList ();
			unlimitedLista.Remove (grandPrize);


			// Counted after the spun prize is granted, so it is included.
			int numUnlocked = 0;
			foreach (ItemBase item in unlimitedLista) {
				item.Initialize ();

				// Track num unlocked
				if (item._ulock.purchased) {
					numUnlocked++;
				}
			}


			// All unlock; Give grand
			if (numUnlocked == unlimitedLista.Count) {
				grandPrize.Initialize ();
				grandPrize.PurchaseForZero ();

				lastPrize.OnNext (grandPrize);
				lastSprite = grandPrize.icon;

				isGrandPrize = true;

			} else {
				// Give random
				isGrandPrize = false;
				lastPrize.OnNext (prize);
				lastSprite = prize.icon;
			}



			prizeOpen.OpenPopup ();
			popup.Close ();

			remainUntilGrandPrize = unlimitedLista.Count - numUnlocked;

			// Invoked last so listeners read the updated static fields.
			SpinComplete.Invoke ();
		}

		/// <summary>
		/// Only a new day yields zeros; otherwise the countdown target is loaded, or created at the
		/// coming midnight and saved.
		/// </summary>
		public static string TimeRemain(){

			if (IsNewDay ()) {
				return "00:00:00";

			}

			DateData date = null;

			// Date handle
			if (ES2.Exists (saveDay+"f")) {
				date = ES2.Load<DateData> (saveDay+"f");
			} else {
				date = new DateData ();
				date.Set ();
				ES2.Save<DateData> (date, saveDay + "f");
			}

			return "Next spin in " + date.GetRemaining ();
		}


		private void ApplyConsolation(ConsolationPrize prize){

		}


		private void AllowSpin(bool b){
			spinButton.SetActive (b);
			buyButton.SetActive (!b);
			print (b);
		}


		/// <summary>
		/// Deducts newRollPrice through the vault and shows the spin button without changing the
		/// stored day; short of money, opens the no-coin popup.
		/// </summary>
		public void Purchase(){

			ResourcePacket pack = new ResourcePacket ();

			if (VaultManager.Instance.resources.money >= newRollPrice) {
				pack.money = newRollPrice;
				VaultManager.Instance.RemoveResourcesFromVault (pack);
				VaultManager.Instance.Save();
				AllowSpin (true);
			} else {
				noCoinPopup.OpenPopup ();
			}

		}


	}


	/// <summary>
	/// Countdown target stored as day, hour, minute and second offsets from the start of today.
	/// </summary>
	public class DateData{

		public int day;
		public int hour;
		public int minute;
		public int second;

		TimeSpan span;

		public DateData(){

		}

		public void Set(){
			TimeSpan date = DateTime.Now.TimeOfDay;
			// One day past the start of today, so the target is the coming midnight.
			this.day = date.Days +1;
			this.hour = 0;
			this.minute = 0;
			this.second = 0;
		}

		/// <summary>
		/// Example: target 1 day and current time 18:30:15 gives "5:29:45"; the parts are not
		/// zero-padded.
		/// </summary>
		public string GetRemaining(){
			TimeSpan date = DateTime.Now.TimeOfDay;
			span = new TimeSpan (this.day, this.hour, this.minute, this.second);
			TimeSpan result = span.Subtract (date);
			return string.Format ( "{0}:{1}:{2}" , result.Hours , result.Minutes , result.Seconds);
		}

	}

}
