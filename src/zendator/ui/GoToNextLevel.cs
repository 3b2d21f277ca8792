using UnityEngine;
using MoreMountains.Tools;

namespace zendator.ui
{
    public class GoToNextLevel : BaseButton
    {
        public override void ButtonPress()
        {
            Level t = VaultManager.Instance.adventure.LevelAfterThis(VaultManager.Instance.levelInPlay);
            t.LoadLevel();
        }
    }
}
