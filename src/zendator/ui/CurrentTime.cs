/*
 * Displays the device's local time every second as hours and zero-padded minutes, e.g. 9:05 or
 * 14:30, starting at Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
namespace zendator.ui{
        public class CurrentTime : MonoBehaviour {
                public Text text;
                void Start() {
                        InvokeRepeating("Re", 0f, 1f);
                }
                void Re() {
                        TimeSpan t = DateTime.Now.TimeOfDay;
                        text.text = string.Format("{0}:{1:00}",t.Hours, t.Minutes);
                        
                }
        }
}
