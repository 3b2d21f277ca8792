/*
 * Lazily loads one asset of type T from Resources by name and caches it per T. If no asset is
 * found, it logs an error and caches a fresh empty instance instead.
 */
using UnityEngine;

[System.Serializable]
public class Scriptable<T> : ScriptableObject where T : ScriptableObject
{
  static T instance;
  const string settingsAssetExtension = ".asset";
  public static T GetInstance(string settingsPath, string settingsAssetName)
  {
    if (Scriptable<T>.instance == null)
    {
      Scriptable<T>.instance = Resources.Load(settingsAssetName) as T;
      if (Scriptable<T>.instance == null)
      {
        Debug.LogError("No found Instance:" + settingsAssetName + settingsAssetExtension);
        Scriptable<T>.instance = ScriptableObject.CreateInstance<T>();
      }
    }
    return Scriptable<T>.instance;
  }
}
