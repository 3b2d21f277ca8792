/*
 * Fills a container of item slots from the full gatcha list once, on Start. Every slot is hidden
 * first; then each item, in list order, is written into the next slot and shown. Extra slots stay
 * hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.Tools;
using Zenject;
using UniRx;
using UniRx.Triggers;

namespace zendator.items
{
    public class GenItems : MonoBehaviour
    {
        public Transform _container;
        public AllGatchaItems _FullList;
        void Start()
        {
            UpdateList();
        }
        void UpdateList()
        {

            // Only active slots are collected, because includeInactive is not passed. The list
            // must not hold more items than that.
            UpdateItem[] _children = _container.GetComponentsInChildren<UpdateItem>();
            List<ItemBase> _itemBases = _FullList.GetItemList();

            foreach (UpdateItem _child in _children)
            {
                 _child.gameObject.SetActive(false);
            }
            int _placement = 0;
            foreach( ItemBase _itm in _itemBases)
            {
                _children[_placement].DoUpdate(_itm);
                _children[_placement].gameObject.SetActive(true);
                _placement += 1;

            }


        }
        
    }
}
