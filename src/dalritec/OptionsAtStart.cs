/*
 * Sets up a run from the level and zone picked in Options. Awake loads the zone's theme scene
 * additively and turns on the first spawner. It then refills that spawner's pool from
 * groundPrefabs and the sub-spawner's pool from secondSpawnPrefabs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using MoreMountains.Tools;
using FullInspector;

namespace dalritec {
public class OptionsAtStart : MonoBehaviour {
	public List<GameObject> spawners;
	public MultipleObjectPooler subSpawner;
	// Use this for initialization
	void Awake () {
		SceneManager.LoadScene(Options.Instance.zone.bgThemeName, LoadSceneMode.Additive);
		var spawnerObj = spawners[0];
		spawnerObj.SetActive(true);

		MultipleObjectPooler thisPool = spawnerObj.GetComponent<MultipleObjectPooler> ();
		// The pools are cleared first, so only this level's prefabs remain.
		thisPool.Pool.Clear();

		foreach (var item in Options.Instance.level.groundPrefabs) {
			AddObject (item, thisPool);
		}
		{
			subSpawner.Pool.Clear();
			foreach (var item in Options.Instance.level.secondSpawnPrefabs) {
				AddObject (item, subSpawner);
			}
		}
	}

	void Start () {
			var lvlNum = (Options.Instance.LvlNum-1);
	}

	/// <summary>
	/// A spawn entry's weight becomes the starting size of its pool. Example: weight 5 gives five
	/// pooled copies, and the pool can still grow.
	/// </summary>
	void AddObject (SpawnRatio ratio, MultipleObjectPooler pool) {
		MultipleObjectPoolerObject buff = new MultipleObjectPoolerObject ();
		buff.PoolCanExpand = true;
		buff.PoolSize = ratio.weight;
		buff.GameObjectToPool = ratio.prefab;
		print(buff.GameObjectToPool);
		if(!ratio.isBlank && ratio.prefab == null){
		}
		
		pool.Pool.Add(buff);
	}

	// Update is called once per frame
	void Update () {
		
	}

	void OnEnable(){
		
	}
	void OnDisable(){
	}
}
}
