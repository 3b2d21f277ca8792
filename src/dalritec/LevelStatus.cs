namespace dalritec
{
  /// <summary>
  /// Saved state of one level. A struct, so a level with nothing saved reads as locked.
  /// </summary>
  [System.Serializable]
  public struct LevelStatus
  {
    public bool isUnlocked;
    public bool hasBeenSeenUnlocked;
  }
}
