using UnityEngine;

namespace dalritec
{
  /// <summary>
  /// The zone and level chosen in the menu. A settings asset, so it outlives the scene load into
  /// the game scene.
  /// </summary>
  public class Options : Scriptable<Options>
  {
    public static Options Instance { get { return GetInstance("Assets/Resources", "Options"); } }

    public LevelZone zone;
    public Level level;
    public string lvlSaveId;

    /// <summary>
    /// 1-based position of level in its zone.
    /// </summary>
    public int LvlNum { get { return zone.levels.IndexOf(level) + 1; } }
  }
}
