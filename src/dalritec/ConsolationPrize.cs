/*
 * Holds a consolation reward: its type, the component given and the amount.
 */
using UnityEngine;
using FullInspector;

namespace dalritec {
[System.Serializable]
public class ConsolationPrize {
	public ConsolationPrizeType type;

		public int ammountMin;
		public MetaComponent component;

	/// <summary>
	/// Returns ammountMin unchanged.
	/// </summary>
	public int GetRewardAmmount (){
		return ammountMin;
	}
}
}
