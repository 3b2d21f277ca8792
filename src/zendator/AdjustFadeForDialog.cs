/*
 * While this component is enabled, the dialog HUD manager's dialogOpen value carries an extra lens
 * whose function returns true for any input; disabling removes it.
 */
using UnityEngine;
using System.Collections.Generic;
using MoreMountains.Tools;
using UnityEngine.UI;
using UniRx;

namespace zendator
{
	public class AdjustFadeForDialog : MonoBehaviour 
	{
		LenseToken token;

		void OnEnable()
		{
			token = Singleton<HudForDialogManager>.Instance.dialogOpen.AddLens(new Lens<bool>(0,(b) => {
				return true;
			}));
		}

		void OnDisable()
		{
			// token stays null if OnDisable runs before OnEnable has added a lens.
			if (token != null) {
				token.Remove();
			}
		}
	}
}
