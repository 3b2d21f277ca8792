/*
 * Ties background-music muting to this component's enabled state: enabling it calls
 * SoundManager.Mute(true) and disabling it calls Mute(false), so music stays muted while the
 * component is active. StopPlayingBGM is a separate public hook that stops the music immediately.
 */
using UnityEngine;
namespace MuteBGM
{
        public class MuteBGM : MonoBehaviour
        {

                public float fadePitchTo = 0.5f;
                public float reduceVolTo = 0.1f;
                float _music;
                float _pitch;
                // Use this for initialization
                void Start()
                {
                }

                // Update is called once per frame
                void Update()
                {

                }
                void OnEnable()
                {
                        
                        SoundManager.Mute(true);
                }

                void OnDisable()
                {
                        
                        SoundManager.Mute(false);
                }
                public void StopPlayingBGM()
                {
                       SoundManager.StopMusicImmediately();
                }

        }
}
