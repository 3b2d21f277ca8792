/*
 * MetaComponent with empty Awake and Use; using it changes nothing.
 */
using UnityEngine;
using zendator.items;
using MoreMountains.Tools;


namespace dalritec {
	public class PwrBodyGaurd : MetaComponent {

		void Awake(){
		}

		public override void Use ()
		{

		}
	}

}
