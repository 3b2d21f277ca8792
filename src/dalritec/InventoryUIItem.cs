/*
 * Unity component that attaches one integer id to its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
 
namespace dalritec
{
    public class InventoryUIItem : MonoBehaviour
    {
        /// <summary>
        /// Public, so Unity serializes it; an Inspector value overrides -1.
        /// </summary>
        public int id = -1;
    }
}
