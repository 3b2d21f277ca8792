using System.Collections.Generic;
using MoreMountains.Tools;
using UnityEngine;

namespace dalritec {
	/// <summary>
	/// State of one infinite run. Awake builds the run's MetaData, so it is there before any Start
	/// reads it, and places a copy of every in-game inventory item in the scene, which puts it on the
	/// action bar.
	/// </summary>
	public class InfRunLevelDataManager : Singleton<InfRunLevelDataManager> {
		public float stamina = 100;
		public int keys;
		public MetaData _meta;

		void Awake() {
			_meta = new MetaData(stamina, keys, new List<Item>());
			foreach (MetaComponent item in PlayerVault.Instance.Inventory) {
				Instantiate(item, transform).ProcessChange(this);
			}
		}
	}
}
