/*
 * Holds one level: its id and name, plus weighted prefab lists for the ground and secondary
 * spawners.
 */
using UnityEngine;
using System.Collections.Generic;
using FullInspector;

namespace dalritec {
[System.Serializable]
public class Level : fiInspectorOnly {
	public int lvlId;
	public List<SpawnRatio> groundPrefabs;
	public List<SpawnRatio> secondSpawnPrefabs;
	public string levelName;
}
}
