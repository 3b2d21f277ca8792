/*
 * Spawns the item equipped at the head location under the _pointHead transform, once on
 * initialization and again on each equip event. Only one spawned item is kept; each spawn destroys
 * the previous one.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UniRx;
using System;

namespace zendator
{
	public class CosmeticPointAbility : CharacterAbility
	{
		public GameObject _pointHead;
		private GameObject _worn;

		protected override void Start ()
		{
			base.Start ();
			// Each equip event spawns the equipped item under the head point in place of the last one.
			Singleton<StrangeEventManager>.Instance.equipEvent.Subscribe
			(_ => {
				SpawnAt(items.EquipLocation.head,_pointHead.transform);
			});
		}

		protected override void Initialization ()
		{
			base.Initialization ();
			SpawnAt(items.EquipLocation.head,_pointHead.transform);
		}

		public void SpawnAt(items.EquipLocation loc,Transform parent)
		{
			var equiped = Singleton<InLevelResourceManager>.Instance.equipedItems;
			// With nothing equipped at loc, the current item stays as it is.
			if (!equiped.ContainsKey(loc)) {
				return;
			}
			// Destroying the old instance first keeps at most one item under the point.
			if (_worn != null) Destroy (_worn);
			var obj = _worn = Instantiate (equiped [loc]);
			// After parenting, the item is reset to zero position, unit scale and no rotation
			// relative to the point.
			obj.transform.SetParent (parent, false);
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			obj.transform.localRotation = Quaternion.identity;
			obj.SetActive (true); 
		}
	}
}
