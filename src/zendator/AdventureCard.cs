/*
 * Menu button for one adventure. Each time it is enabled, it shows completed levels against total
 * levels, e.g. (3, 10) displays "3/10". Pressing it makes this adventure the current one in
 * VaultManager.
 */
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.Tools;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace zendator
{
    public class AdventureCard : ui.BaseButton
    {
        public TMPro.TextMeshProUGUI text;
        public Adventure adventure;
        public List<ui.LevelCard> levelCards;
        public override void Start()
        {
            base.Start();
            adventure.DLCheck();
        }
        void OnEnable()
        {
            var kv = adventure.LevelsComplete();
            text.text = string.Empty + kv.Item1 + "/" + kv.Item2;
        }
        public override void ButtonPress()
        {
            
            VaultManager.Instance.adventure = adventure;
            
        }
        
    }
}
