using System;
using System.Collections.Generic;
using MoreMountains.Tools;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace dalritec {
	/// <summary>
	/// The prize wheel: shows the prize icons on its segments and, when a spin stops, hands the
	/// segment it landed on to SpinManager.ApplyResult.
	/// </summary>
	public class SpinWheel : MonoBehaviour {
		/// <summary>
		/// Keeps the last icons, so a wheel enabled after SpinManager still shows them.
		/// </summary>
		public static BehaviorSubject<List<Sprite>> UpdateIconsEvent = new BehaviorSubject<List<Sprite>>(new List<Sprite>());

		public List<Image> icons;
		public float spinTime = 3f;
		public float spinSpeed = 3f;

		float timeLeft;
		int prizes;
		int result;
		IDisposable iconSub;

		void Awake() {
			iconSub = UpdateIconsEvent.Subscribe(list => {
				prizes = list.Count;
				for (int i = 0; i < icons.Count && i < list.Count; i++) {
					icons[i].sprite = list[i];
				}
			});
		}

		void OnDestroy() {
			iconSub.Dispose();
		}

		/// <summary>
		/// Lands on one of the prizes shown. Ignored while the wheel is still turning.
		/// </summary>
		public void Spin() {
			if (timeLeft > 0)
				return;
			result = UnityEngine.Random.Range(0, prizes);
			timeLeft = spinTime;
		}

		void Update() {
			if (timeLeft <= 0)
				return;
			timeLeft = Mathf.Max(0, timeLeft - Time.deltaTime);
			// Slows down evenly from spinSpeed turns a second to a stop on the result's segment.
			float turns = spinSpeed * timeLeft * timeLeft / (2 * spinTime);
			transform.eulerAngles = new Vector3(0, 0, 360f * (turns - (float)result / icons.Count));
			if (timeLeft == 0) {
				Singleton<SpinManager>.Instance.ApplyResult(result);
			}
		}
	}
}
