using System.Collections.Generic;
using UnityEngine;

namespace dalritec
{
  /// <summary>
  /// Price list by item name, loaded from the "EconomySettings" asset in Resources.
  /// </summary>
  public class EconomySettings : Scriptable<EconomySettings>
  {
    public static EconomySettings Instance { get { return GetInstance("Assets/Resources", "EconomySettings"); } }

    public Dictionary<string, Purchaseable> prices = new Dictionary<string, Purchaseable>();

    public Purchaseable GetPrice(string itemName)
    {
      return prices[itemName];
    }
  }
}
