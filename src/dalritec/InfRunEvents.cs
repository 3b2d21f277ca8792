/*
 * Names the run events as shared string keys, so each event is spelled in one place.
 */
using UnityEngine;

namespace dalritec {
public static class InfRunEvents  {
	public static string gameover = "GameOver";
	public static string lifeLost = "LifeLost";
	public static string playableCharInstantiated = "PlayableCharactersInstantiated";
	public static string gameStart = "GameStart";
	public static string pause = "Pause";
}
}
