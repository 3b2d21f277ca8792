/*
 * Fades every CanvasGroup in huds whenever dialogOpen changes: true tweens their alpha to 0 and
 * false back to 1, each over half a second with DOTween.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
using MoreMountains.Tools;
using UniRx;

namespace zendator {
public class HudForDialogManager: Singleton<HudForDialogManager> {
	public List<CanvasGroup> huds = new List<CanvasGroup>();

	public LensedValue<bool> dialogOpen = new LensedValue<bool>(false);
	// Use this for initialization
	void Start () {
		dialogOpen.lenseChanged.Subscribe(b => {
			AnimHud(b);
		});
	}

	void AnimHud(bool state) {
		float a = 0;
		if(!state)
			a = 1;

		foreach(CanvasGroup h in huds) {
			DOTween.To(() => h.alpha, (float i) => h.alpha = i, a, 0.5f);
		}
	}
}
}
