/*
 * Declares an empty singleton with no fields or methods of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.Tools;
using UniRx;
using DG.Tweening;

namespace dalritec {
	public class SubObjectManager : Singleton<SubObjectManager> {






	};

}
