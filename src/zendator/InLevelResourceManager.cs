/*
 * Sets up per-level resource state and in-level item code. Start creates empty packets and merges
 * anything carried over by CrossLevelResouces. It gathers prefabs from ItemBase.GetCodeList plus
 * the inGameCode of equipped vault items, spawns them under this object, and reports hat, scarf
 * and shoe flags through EvtFashion. Update adds elapsed time to tResources, and SaveToVault hands
 * the level's resources to VaultManager.
 */
using System;
using System.Collections.Generic;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UnityEngine;
using System.Linq;
using DG.Tweening;
using NaughtyAttributes;
using zendator.items;

namespace zendator {
    public class InLevelResourceManager: Singleton<InLevelResourceManager> {
        public ResourcePacket resources;
        public TransientResoucePacket tResources;
        public List<GameObject> codeToExecuteList;
		private achive.EvtFashion fash;

        public Dictionary<EquipLocation, GameObject> equipedItems = new Dictionary<EquipLocation, GameObject>();
        public List<CosmeticId> cosmeticsToRun = new List<CosmeticId>();

        // Use this for initialization
        void Start() {
            resources = new ResourcePacket();
            tResources = new TransientResoucePacket();

            // Must come after the two new packets, because ReturnPackData adds the carried values
            // into them; creating them afterwards would discard those values.
            PersistentSingleton<CrossLevelResouces>.Instance.ReturnPackData();

            codeToExecuteList = ItemBase.GetCodeList();

			fash = gameObject.EnsureComponentB<achive.EvtFashion>();
			
			foreach(ItemBase i in PersistentSingleton<VaultManager>.Instance.Equipables) {
				i.Initialize();
				// These flags are set for every equipable in the vault, equipped or not; only
				// equipped ones add their code below.
				if(i.equipLocation == EquipLocation.head) {
					fash.hat = true;
				}
				if(i.equipLocation == EquipLocation.neck) {
					fash.scarf = true;
				}
				if(i.equipLocation == EquipLocation.shoes) {
					fash.shoes = true;
				}

                if(i.CheckEqiuped()) {
                    print("{InLevelStartXX}=" + i.title + " " + i.inGameCode.Count);
                    codeToExecuteList.AddRange(i.inGameCode);
                }
			}
			// fash.Send runs twice in Start: once at the end of InstantiateCode and once here.
			InstantiateCode();
			fash.Send();
		}

	    private void InstantiateCode() {
            print("InLevel Instantiate" +  codeToExecuteList.Count);
	        foreach(GameObject p in codeToExecuteList) {
		        Spawn(p);
                // Cosmetic flags are read from the prefab, not the spawned copy. Null entries and
                // entries without InitializeCosmetic set no flag.
                InitializeCosmetic m = p == null ? null : p.GetComponent<InitializeCosmetic>();
                if (m == null)
                    continue;
		        if(m.equipLocation == EquipLocation.head) {
			        fash.hat = true;
		        }
		        if(m.equipLocation == EquipLocation.neck) {
			        fash.scarf = true;
		        }
		        if(m.equipLocation == EquipLocation.shoes) {
			        fash.shoes = true;
		        }
            }

            fash.Send();
		}

		void Spawn(GameObject prefab) {
			print(equipedItems.Count);
			print(prefab);
			// Null prefabs are skipped; spawned objects are parented to this manager.
			if(prefab == null)
				return;
			var t = Instantiate<GameObject>(prefab);
			t.transform.SetParent(transform);
            

		}

        // Update is called once per frame
        void Update() {
            tResources.time += Time.deltaTime;
        }

        void OnEnable() {

        }

        void OnDisable() {

        }


        public void SaveToVault() {
            // The money event is sent before the vault is updated and saved.
            gameObject.EnsureComponentB<achive.EvtMoney>().Send(resources.money); // Send money earned to Strange Money

            PersistentSingleton<VaultManager>.Instance.AddResourcesToVault(resources);
            PersistentSingleton<VaultManager>.Instance.Save();
        }


    }
}
