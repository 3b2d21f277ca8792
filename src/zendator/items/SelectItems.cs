/*
 * Stores the chosen character's reference in the static LevelManager.playerCharacter and shows
 * that character's icon in the given image.
 */
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.Tools;
using MoreMountains.CorgiEngine;

namespace zendator.items{
    public class SelectItems : MonoBehaviour {
	    public CharacterItem character;
         public Image img;

        // Use this for initialization

        public void Select()
        {
            LevelManager.playerCharacter = character.charRef;
            img.sprite = character.icon;
            
        }
    }
}
