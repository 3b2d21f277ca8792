/*
 * Same slot-filling pattern as the item grid but for store listings. It runs in Awake, so the
 * listings are filled before the Start methods of scene objects run.
 */
using System.Collections.Generic;
using MoreMountains.Tools;
using UnityEngine;
using Zenject;
using UniRx;
using UniRx.Triggers;

namespace zendator.items
{
    public class GenStoreListing : MonoBehaviour
    {
        public Transform _container;
        public AllGatchaItems _FullList;
        void Awake()
        {
            UpdateList();
        }
        void UpdateList()
        {
            StoreListing[] _children = _container.GetComponentsInChildren<StoreListing>();
            List<ItemBase> _itemBases = _FullList.GetItemList();

             foreach (StoreListing _child in _children)
            {
                _child.gameObject.SetActive(false);
            }
            int _placement = 0;
            foreach( ItemBase _itm in _itemBases)
            {
                // Each listing gets its item as source, and the item is initialized before
                // DoUpdate reads it. The container needs at least as many active listings as there
                // are items.
                _children[_placement].source = _itm;
                _children[_placement].source.Initialize();
                _children[_placement].DoUpdate();
                _children[_placement].gameObject.SetActive(true);
                _placement += 1;

            }


        }
        
    }
}
