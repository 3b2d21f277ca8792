/*
 * Binds the run's HUD to the level's MetaData events and hands power-ups to three action buttons.
 * Start subscribes to the stamina, coin and key streams, while AddActionItem fills slots a, b and
 * c in turn and mirrors each onto the matching scorecard button. SetScoreCard shows or hides the
 * scorecard, copies the live buttons' active states onto it and calls RetrunComp on the live
 * buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.Tools;
using UniRx;
using DG.Tweening;
using System;

namespace dalritec {
	public class UIResourceManager : Singleton<UIResourceManager> {

		[Header("Stamina")]
		public Slider _stamina;
		public float animTime;

		[Header("Keys")]
		public Text _keys;

		[Header("Coins")]
		public Text _coins;
		public Text _finCoins;

		[Header("Action Buttons")]
		public ActionItemBtn _aBtn;
		public ActionItemBtn _bBtn;
		public ActionItemBtn _cBtn;
		/// <summary>
		/// Next slot to fill: 0, 1 and 2 map to a, b and c; later calls only log, and nothing here
		/// resets it.
		/// </summary>
		private int lastSet = 0;

		[Header("End of Game")]
		public GameObject _scorecard;
		public ActionItemBtn _saBtn;
		public ActionItemBtn _sbBtn;
		public ActionItemBtn _scBtn;


		// Use this for initialization
		void Start () {

			MetaData _data = MoreMountains.Tools.Singleton<InfRunLevelDataManager>.Instance._meta;

			// Stamina updates
			_data.StaminaEvent.Subscribe (f => {
				// Finishing the running tween first keeps tweens from overlapping; the target is
				// StaminaPercent, not the event value.
				_stamina.DOComplete ();
				_stamina.DOValue(_data.StaminaPercent, animTime);
				print(_data.StaminaPercent);
				
			});

			// Coins events
			_data.CoinsEvent.Subscribe(c => {
				this._coins.text = c.ToString();
			});

			// A second subscription to the same stream keeps the scorecard total in step.
			_data.CoinsEvent.Subscribe(c => {
				this._finCoins.text = c.ToString();
			});

			// Keys Events
			_data.KeysEvent.Subscribe(k => {
				this._keys.text= k.ToString();
			});
		}

		public void AddActionItem(MetaComponent comp){

			switch (lastSet) {
			case 0:
				_aBtn.ChangePower (comp);
				_saBtn.ChangePower (comp);
				break;
			case 1:
				_bBtn.ChangePower (comp);
				_sbBtn.ChangePower (comp);
				break;
			case 2:
				_cBtn.ChangePower (comp);
				_scBtn.ChangePower (comp);
				break;
			default:
				print ("Action Item not set");
				break;
			}
			lastSet++;
		}


		// When player dies call this
		public void SetScoreCard(bool state){

			_scorecard.SetActive (state);

			// Apply enables to scorecard
			_saBtn.gameObject.SetActive(_aBtn.gameObject.activeSelf);
			_sbBtn.gameObject.SetActive(_bBtn.gameObject.activeSelf);
			_scBtn.gameObject.SetActive(_cBtn.gameObject.activeSelf);

			// Clean hierarchy
			_aBtn.RetrunComp ();
			_bBtn.RetrunComp ();
			_cBtn.RetrunComp ();
		}


		
	}

}
