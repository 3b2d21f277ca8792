/*
 * Tracks how far this object has moved horizontally since the power was used and reports it as
 * charge. Trigger records the current x and watches x each time it changes. Each change publishes
 * (distance, distanceToRecover) and sets IsRecharging until the distance reaches
 * distanceToRecover, when the watch stops.
 */
using UnityEngine;
using MoreMountains.Tools;
using UniRx;
using System;

namespace zendator.powers
{
	public class RestorePowerByTravel : Singleton<RestorePowerByTravel>
	{
		public float distanceToRecover = 200f;

		public bool IsRecharging {get;private set;}

		UnityEngine.Events.UnityEvent ect;

		/// <summary>
		/// X position that travel is measured from, set on trigger and on ResetX.
		/// </summary>
		protected float shotX;

		protected CompositeDisposable xWatch;

		void Start()
		{
		}

		public void ResetX()
		{
			shotX = transform.position.x;
		}

		public void Trigger()
		{
			ResetX();
			SetRecharge();
		}

		void SetRecharge()
		{
			xWatch = new CompositeDisposable();
			// Publishes an empty charge first, so displays start at zero.
			Singleton<StrangeEventManager>.Instance.charges.OnNext(new UniRx.Tuple<float,float>(0f,distanceToRecover));
			// ObserveEveryValueChanged checks x each frame and emits only when it changes.
			this.transform.ObserveEveryValueChanged((t) => { return t.position.x; })
				.Subscribe((e) =>
					{
						// Absolute, so travel either way counts: with shotX 100, x 250 gives 150
						// (still recharging), and x -110 gives 210 (done at 200).
						var dis = Mathf.Abs(shotX - e);
						print(dis);
						var currentValue = new UniRx.Tuple<float,float>(dis,distanceToRecover);
						Singleton<StrangeEventManager>.Instance.charges.OnNext(currentValue);
						IsRecharging = !(dis >= distanceToRecover);

						if (dis >= distanceToRecover)
						{
							// Disposing ends the watch, so IsRecharging stays false afterward.
							xWatch.Dispose();
						}
					}).AddTo(xWatch);
		}
	}
}
