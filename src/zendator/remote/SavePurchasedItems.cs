/*
 * Save uploads the unlock data of every purchased item and then the vault; it also runs when this
 * singleton is disabled. Restore downloads each item's data by its file id and writes it back into
 * the item. Each download holds a lens token on isDownloading and removes it on success or error.
 * RestoreComplete fires restoreDone when isDownloading reports false.
 */
using System.Collections.Generic;
using MoreMountains.Tools;
using zendator.items;
using UnityEngine.Events;
using UniRx;


namespace zendator.remote
{
	public class SavePurchasedItems : Singleton<SavePurchasedItems>
	{

		public AllGatchaItems purchasedItems;
		public UnityEvent restoreDone;

		private CompositeDisposable garbage;
        private LensedValue<bool> isDownloading = new LensedValue<bool>(false);

        void OnDisable(){
			Save ();
		}

		public void Save()
		{
			var thingsToSave = purchasedItems.GetItemList ();

			foreach (var i in thingsToSave) 
			{
				// Each item is initialized before its _ulock is read, as in Restore.
				i.Initialize ();
				PersistentSingleton<RemoteManager>.Instance.Upload<UnlockableData> ( i._ulock.GetData() , i._ulock.FileId() );
            }
			PersistentSingleton<VaultManager>.Instance.Upload ();
		}

		public void Restore()
		{
			var toGet = purchasedItems.GetItemList ();

                // Replaced on each Restore; the earlier subscription set is disposed first.
                if (garbage != null) garbage.Dispose ();
                garbage = new CompositeDisposable ();
				foreach (var itm in toGet) 
				{
                var token = isDownloading.AddLens(new Lens<bool>(0, (bool b) => { return true; }));
                itm.Initialize ();
					PersistentSingleton<RemoteManager>.Instance.Download<UnlockableData> ( itm._ulock.FileId() , 
						gotItm =>
						{
						// Runs in the download callback, so the item is updated before its token
						// is removed.
						Got( gotItm , itm );
                            token.Remove();

                        }, 
                        error=>{
                            token.Remove();

                    });
				}

            // This subscription is added to garbage, so the next Restore disposes it before
            // subscribing again.
            isDownloading.lenseChanged.Subscribe(b =>{
                if (!b) RestoreComplete();
                    }).AddTo(garbage);

            PersistentSingleton<VaultManager>.Instance.DLCheck ();

		}


		private void RestoreComplete()
		{

			restoreDone.Invoke ();


		}

        private void Got(UnlockableData udata, ItemBase itm)
        {
            itm._ulock.SetData(udata);
        }

    }
}
