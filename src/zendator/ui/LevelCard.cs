/*
 * Level-select button. On Start, it sets whether it can be pressed from the adventure's record for
 * its level and lights one star object per star earned. Pressing it loads the level and records it
 * as levelInPlay.
 */
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.Tools;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
using Vectrosity;

namespace zendator.ui
{
    public class LevelCard : BaseButton
    {
        public List<GameObject> stars;
        public Adventure currentAdventure;
        public TextMeshProUGUI titleText;
        public Level level;
        
        public bool enabledAtStart;
        public override void Start()
        {
            base.Start();
            // State comes from the entry in currentAdventure matched by name, not from the level
            // field itself.
            Level l = currentAdventure.GetLevel(level.levelName);
            btn.interactable = l.canBeAccessed;
            if(enabledAtStart)
            {
                
                
                btn.interactable = true;
            }
            int starCount = 1;
            foreach ( GameObject go in stars )
            {
                // Star n is shown when at least n stars were earned; e.g. 2 earned with three star
                // objects shows the first two.
                go.SetActive(l.maxStarsRecived >= starCount );
                starCount++;
            }
        }

        public override void ButtonPress()
        {
            if(Singleton<MoreMountains.CorgiEngine.LevelManager>.Instance != null)
            {
                Singleton<MoreMountains.CorgiEngine.LevelManager>.Instance.GotoLevel(level.levelName);
            }else
            {
                 MoreMountains.CorgiEngine.LoadingSceneManager.LoadScene(level.levelName);
            }
            VaultManager.Instance.levelInPlay = level.levelName;
        }
    

    }
}
