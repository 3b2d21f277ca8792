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

		protected override void Start ()
		{
			base.Start ();
			// Each equip event spawns another copy under the head point; earlier copies are not
			// removed.
			Singleton<StrangeEventManager>.Instance.equipEvent.Subscribe
			(_ => {
				SpawnAt(items.EquipLocation.head,_pointHead.transform);
			});
		}

		protected override void Initialization ()
		{
			base.Initialization ();
			// Spawns the item already equipped when the level starts.
			SpawnAt(items.EquipLocation.head,_pointHead.transform);
		}

		public void SpawnAt(items.EquipLocation loc,Transform parent)
		{
			var equiped = Singleton<InLevelResourceManager>.Instance.equipedItems;
			// Nothing is spawned when no item is equipped at that location.
			if (!equiped.ContainsKey(loc)) {
				return;
			}
			var obj = Instantiate (equiped [loc]);
			// false keeps local values so the resets below place the item exactly on the parent.
			obj.transform.SetParent (parent, false);
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			obj.transform.localRotation = Quaternion.identity;
			obj.SetActive (true); 
		}
	}
}
