using System.Collections.Generic;
using UnityEngine;

namespace dalritec
{
  /// <summary>
  /// Every LevelZone by name, loaded from the "LevelObjects" asset in Resources.
  /// </summary>
  public class LevelObjects : Scriptable<LevelObjects>
  {
    public static LevelObjects Instance { get { return GetInstance("Assets/Resources", "LevelObjects"); } }

    public Dictionary<string, LevelZone> zones = new Dictionary<string, LevelZone>();

    public LevelZone GetZone(string zoneName)
    {
      return zones[zoneName];
    }
  }
}
