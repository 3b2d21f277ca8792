/*
 * Pickups that add pickValue to a resource when picked, and subtract it again the first time the
 * object is enabled afterward. ResetablePickup reads and writes through Get and Set, which return
 * 0 and do nothing by default. MoneyPickup and SavePickup route them to money and saves on
 * InLevelResourceManager.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

namespace zendator
{
	public class MoneyPickup : ResetablePickup
	{
		public override int Get()
		{
			return Singleton<InLevelResourceManager>.Instance.resources.money;
		}

		public override void Set(int value)
		{
			Singleton<InLevelResourceManager>.Instance.resources.money = value;
		}
	}

	public class ResetablePickup : PickableItem
	{
		public int pickValue;

		protected bool wasPicked;

		// Use this for initialization
		void Start()
		{

		}

		// Update is called once per frame
		void Update()
		{

		}

		void OnEnable()
		{
			if (wasPicked)
			{
				wasPicked = false;
				// For example, with money 10 and pickValue 3, picking sets 13 and the next enable
				// sets 10. Clearing wasPicked keeps later enables from subtracting again.
				var value = Get() - pickValue;

				Set(value);
			}
		}

		void OnDisable()
		{
		}

		protected override void Pick()
		{
			var value = Get() + pickValue;

			Set(value);
			wasPicked = true;
		}

		public virtual int Get()
		{
			return 0;
		}

		public virtual void Set(int value)
		{
		}
	}

	public class SavePickup : ResetablePickup
	{
		public override int Get()
		{
			return Singleton<InLevelResourceManager>.Instance.resources.saves;
		}

		public override void Set(int value)
		{
			Singleton<InLevelResourceManager>.Instance.resources.saves = value;
		}
	}
}
