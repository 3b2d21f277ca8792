/*
 * A MetaComponent whose Use override does nothing when invoked.
 */
using MoreMountains.Tools;
using UnityEngine;
using zendator.items;

namespace dalritec {
	public class BoostStealAmmount : MetaComponent {
		public override void Use () {}
	}

}
