/*
 * Moves ES2 data to and from a web save endpoint, naming remote files with a hash of the device
 * ID. Download failures go straight to the error callback. Successful results are queued instead
 * and run by a poller, set up in Start, that executes one queued action every five frames.
 */
using MoreMountains.Tools;
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

namespace zendator {
    /// <summary>
    /// this class will handel the web calls .. it don't matter the local manager will
    /// just handel sever interaction
    /// 
    /// remote is all ways shown to always be downloading
    /// </summary>
    public class RemoteManager: PersistentSingleton<RemoteManager> {
        public string _remoteId = string.Empty;
        public string _localId = string.Empty;
        public Queue<Action> _networkActionQ = new Queue<Action>();

        // Use this for initialization
        void Start() {
            _localId = SystemInfo.deviceUniqueIdentifier;
            _remoteId = PasswordsAndHashing.sha256_hash(_localId);

            //check for message queue and null out
            Observable.IntervalFrame(5, FrameCountType.Update)
                .Where(d => _networkActionQ.Count > 0)
                .Subscribe(x => { _networkActionQ.Dequeue().Invoke(); })
                .AddTo(gameObject);

        }

        public void Upload<T>(T vt, string filename, string tag = "") {
            string web_address = URL(filename, tag);
            ES2Web wu = new ES2Web(web_address);
            // Starts the upload coroutine and reports no result or error to the caller.
            StartCoroutine(wu.Upload(vt));
        }

        public void Download<T>(string filename, Action<T> cb, Action<ServerCodes> err, string tag = "") {
            string web_address = URL(filename, tag);
            var web = new ES2Web(web_address);
            Observable.FromCoroutine(web.Download).Subscribe(u => {
                if (web.isError) {
                    print(web.errorCode);
                    // The ES2Web error code "05" is mapped to no_data; any other error becomes
                    // connectError.
                    if (web.errorCode == "05")
                        err(ServerCodes.no_data);
                    else
                        err(ServerCodes.connectError);

                } else {
                    _networkActionQ.Enqueue(() => {
                        cb(web.Load<T>(tag));
                    });
                }
            });
        }

        private string URL(string filename, string tag = "") {
            string web_address = "https://saves.example/ES2.php";

            // The remote file name is _remoteId followed directly by filename; before Start runs,
            // _remoteId is empty, so filename alone is used. A tag is appended only when it is not
            // the empty string.
            web_address += "?webfilename=" + _remoteId + filename + "&webusername=YOUR_WEB_USERNAME&webpassword=YOUR_WEB_PASSWORD";
            if(tag != string.Empty) {
                web_address += "&tag=" + tag;
            }
            return web_address;
        }
    }

}
