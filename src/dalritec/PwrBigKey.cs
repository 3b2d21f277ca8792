/*
 * Power-up whose Use forces the level's ModIgnoreKeys to true through a lens and starts the
 * avatar's big-key effect, then removes the lens after duration seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using zendator.items;
using MoreMountains.Tools;


namespace dalritec {
	public class PwrBigKey : MetaComponent {

		LenseToken token;

		public override void ProcessChange (InfRunLevelDataManager data)
		{
			base.ProcessChange (data);
		}

		public override void Use ()
		{
			token = Singleton<InfRunLevelDataManager>.Instance._meta.ModIgnoreKeys.AddLens(new Lens<bool>(0, b => true));
			Singleton<PlayerAvatarManager>.Instance.BigKey (duration);

			// Clear in durration
			Invoke ("OnDisable", duration);
		}

		/// <summary>
		/// Reached both by the delayed Invoke and by Unity disabling the component; the null check
		/// covers a disable before any Use.
		/// </summary>
		void OnDisable(){
			// Clear when placed in scene
			if (token != null) {
				token.Remove ();
			}
		}
	}

}
