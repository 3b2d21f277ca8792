/*
 * Respawns falling platforms. During the first half second, originals register and are hidden;
 * then one clone of each is spawned. Fallen clones are collected through HasFalled, and on every
 * playerSpawned event each one is replaced by a fresh copy of its original and destroyed.
 */
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace zendator {
    public class FallingPlatformManager: Singleton<FallingPlatformManager> {
        private Dictionary<int, FallingPlatformAlways> masterList = new Dictionary<int, FallingPlatformAlways>();
        public List<FallingPlatformAlways> activeList = new List<FallingPlatformAlways>();
        public List<FallingPlatformAlways> inActive = new List<FallingPlatformAlways>();

        private bool isRegistrationOpen = true;
        // Use this for initialization
        void Start() {
            // Registration closes through Invoke, by method name, 0.5 s after Start; platforms
            // that register later are ignored.
            Invoke("Close", 0.5f);
        }

        private void Close() {
            isRegistrationOpen = false;
            Singleton<StrangeEventManager>.Instance.playerSpawned.Subscribe(u => {
                RespawnPlatforms();
            }).AddTo(gameObject);

            print("Registration closed!!!");
            foreach(KeyValuePair<int, FallingPlatformAlways> d in masterList) {
                SpawnPlatform(d.Value);
            }
        }

        public void Register(FallingPlatformAlways plat) {
            if(!isRegistrationOpen)
                return;
            print("Got a registration");
            // Keyed by instance ID, so registering the same platform twice throws from
            // Dictionary.Add. The original stays hidden and serves only as a template.
            masterList.Add(plat.GetInstanceID(), plat);
            plat.gameObject.SetActive(false);
        }

	    private void PrivateRegister(FallingPlatformAlways plat) {
		    masterList.Add(plat.GetInstanceID(), plat);
		    print(plat);
		    plat.gameObject.SetActive(false);
	    }

	    private void RespawnPlatforms() {

		    foreach(FallingPlatformAlways fp in inActive) {
			    if (fp == null)
				    continue;
			    // registrationId holds the original's instance ID, set in SpawnPlatform, so this
			    // lookup finds the template; destroyed clones compare equal to null and are
			    // skipped.
			    SpawnPlatform(masterList[fp.registrationId]);
			    Destroy(fp.gameObject);
		    }
		    inActive.Clear();
	    }

        private void SpawnPlatform(FallingPlatformAlways plat) {
	        int id = plat.GetInstanceID();
            // The template is inactive, so the clone starts inactive and must be activated; it
            // takes the template's parent.
            FallingPlatformAlways clone = Instantiate(plat, plat.transform.parent);
            activeList.Add(clone);
            clone.gameObject.SetActive(true);
            clone.registrationId = id;
        }

        public void HasFalled(FallingPlatformAlways plat) {
            activeList.Remove(plat);
            inActive.Add(plat);
        }
    }
}
