/*
 * Keeps a name-to-unlocked map persisted through ES2 under the key "Unlockables". UnlockItem saves
 * immediately. Load returns the stored object, or an empty one when nothing is saved.
 */
using System.Collections.Generic;
using UnityEngine;

namespace dalritec
{
  public class Unlockable
  {
    public Dictionary<string, bool> unlocks = new Dictionary<string, bool>();

    public Unlockable(){

    }
    public void UnlockItem(string name){
      if (unlocks.ContainsKey(name))
      {
        unlocks[name] = true;
      }
      else
      {
        unlocks.Add(name, true);
      }
      this.Save();
    }

    public bool Exists(string name)
    {
      return unlocks.ContainsKey(name);
    }
    
    /// <summary>
    /// Names never recorded count as locked.
    /// </summary>
    public bool IsUnlocked(string name)
    {
      if (!Exists(name))
        return false;
      return unlocks[name];
    }

    public void Save(){
      ES2.Save<Unlockable>(this, "Unlockables");
    }

    public static Unlockable Load(){
      if (ES2.Exists("Unlockables"))
      {
        return ES2.Load<Unlockable>("Unlockables");
      }
      return new Unlockable();
    }
  }
}
