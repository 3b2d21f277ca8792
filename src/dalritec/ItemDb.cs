using System.Collections.Generic;
using UnityEngine;

namespace dalritec
{
  /// <summary>
  /// Catalogue of the runner's items, keyed by MetaComponent.myName, plus the spin reward table.
  /// Loaded from the "ItemDb" asset in Resources.
  /// </summary>
  public class ItemDb : Scriptable<ItemDb>
  {
    public static ItemDb Instance { get { return GetInstance("Assets/Resources", "ItemDb"); } }

    public List<MetaComponent> items = new List<MetaComponent>();
    public List<MetaComponent> rewardListFromSpin = new List<MetaComponent>();

    public MetaComponent GetMetaComp(string name)
    {
      return items.Find(i => i.myName == name);
    }

    /// <summary>
    /// A new Item on every call, since the caller stamps its own uId on it.
    /// </summary>
    public Item GetItem(string name)
    {
      MetaComponent comp = GetMetaComp(name);
      Item item = new Item(comp.myName, comp.Icon, comp.myTitle, comp.myDescr);
      item.maxStack = comp.maxStack;
      return item;
    }
  }
}
