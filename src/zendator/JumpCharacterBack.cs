/*
 * Lets the first player step back, then blocks further steps until it returns to the saved x.
 * BackPressed works only in the Normal condition and when not already behind that x. It saves the
 * current x, sets the player's force to jumpBack, and publishes a temporary camera point 15 units
 * back on z. Each frame Update runs act, which clears the camera point once the player reaches the
 * saved x again. Update also feeds the player's x and the cooldown flag to the backstep UI.
 */
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;
using Tools = MoreMountains.Tools;
namespace zendator
{
    public class JumpCharacterBack : MonoBehaviour
    {
        float xPosToReturn;

        public Vector2 jumpBack;
        Action act = () => { };
        Transform camPoint;

        Character Player
        {
            get
            {
                return LevelManager.Instance.Players[0];
            }
        }

        /// <summary>
        /// True while the player is left of the saved x: with a saved x of 10 and the player at 8,
        /// the step is on cooldown.
        /// </summary>
        bool InBackMode { get { return xPosToReturn > Player.transform.position.x; } }



        void Start()
        {

            Tools.Singleton<StrangeEventManager>.Instance.playerSpawned.Subscribe(u =>
            {
                // Saving the spawn x makes InBackMode false right after spawning.
                xPosToReturn = Player.transform.position.x;
            });


        }
        void Update()
        {
            act();

            if (Tools.Singleton<ui.UIFillBackstep>.Instance != null)
            {
                Tools.Singleton<ui.UIFillBackstep>.Instance.xPositionUpdates.OnNext(Player.transform.position.x);
                Tools.Singleton<ui.UIFillBackstep>.Instance.isOnCooldown = InBackMode;
            }
        }

        public void BackPressed()
        {
            if (InBackMode){ return; }

            var condition = Player.gameObject.GetComponent<ForcedMoveAbility>().movementCondition;
            if (condition != CharacterStates.CharacterConditions.Normal)
            {
                return;
            }

            xPosToReturn = Player.transform.position.x;
            Tools.Singleton<ui.UIFillBackstep>.Instance.SetForwardX(xPosToReturn);

            //backwards

            {
                var controller = Player.gameObject.GetComponent<CorgiController>();
                controller.SetForce(jumpBack);



                if(camPoint != null)
                {
                    // Any earlier camera point is destroyed before a new one is made, so at most
                    // one exists at a time.
                    Destroy(camPoint.gameObject);
                }

                camPoint = new GameObject("Tmp camera point").transform;
                camPoint.position = Player.transform.position + new Vector3(0, 0, -15);
                Tools.Singleton<StrangeEventManager>.Instance.cameraPoint.OnNext(camPoint);


                //forwards again

                act = () =>
                {
                    if (!InBackMode)
                    {//Clean UP
                        Tools.Singleton<StrangeEventManager>.Instance.cameraPoint.OnNext(null);
                        act = () => { };
                    }
                };
            
        }
        }

    }

}
