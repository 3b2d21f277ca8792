/*
 * Reacts to 2D trigger contacts with objects tagged "steal" by turning off their box collider. It
 * also has helpers to add coins to the run data and to test for a component.
 */
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.HighroadEngine;
using MoreMountains.Tools;

namespace dalritec {
public class PlayerAttractSteal : MonoBehaviour {
	public List<Transform> listOfobjs;

	public float pullRadius = 3;
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void OnEnable(){
		
	}
	void OnDisable(){
		
	}
	protected virtual void OnTriggerEnter2D(Collider2D other){
		if(other.gameObject.tag == "steal"){
			TriggerEnter(other.gameObject);
		}

	}

	void TriggerEnter (GameObject geo) {
		var col = geo.GetComponent<BoxCollider2D> ();
	
		// With the collider off, the same object cannot trigger this again.
		col.enabled = false;
	}
	/// <summary>
	/// Adds num to the run's coin total; targ is not read.
	/// </summary>
	void SpawnCoins (int num , Transform targ) {
		Singleton<InfRunLevelDataManager>.Instance._meta.Coins += num;
	}

	bool IHave<T> (GameObject geo){
		var comp = geo.GetComponent<T>();
		return comp != null;
	}
}
}
