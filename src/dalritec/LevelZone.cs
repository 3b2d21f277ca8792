/*
 * Groups a zone's levels with the name of its background theme scene.
 */
using UnityEngine;
using System.Collections.Generic;
using FullInspector;

namespace dalritec {
[System.Serializable]
public class LevelZone : fiInspectorOnly {
	public string bgThemeName;
	public List<Level> levels;

	public List<string> GetLevelNames () {
		var lst = new List<string>();
		// A null levels list gives an empty list.
		if(levels == null) return lst;
		foreach (var item in levels) {
			lst.Add(item.levelName);
		}
		return lst;
	}

	/// <summary>
	/// Returns the first level whose name matches, or null when none matches.
	/// </summary>
	public Level GetALevel (string name){
		foreach(var obj in levels){
			if(obj.levelName == name) return obj;	
		}
		return null;	
	}
}
}
