using System.Collections;
using System.Collections.Generic;
using MoreMountains.Tools;
using UnityEngine;

namespace zendator {
    /// <summary>
    /// An ordered list of lines. Iterating NextText yields each line and announces it on lineSaid,
    /// so each character shows only its own lines.
    /// </summary>
    public class Dialouge: ScriptableObject {
        public List<DialougeLine> lines = new List<DialougeLine>();

        public int Count { get { return lines.Count; } }

        public IEnumerator NextText() {
            foreach(DialougeLine l in lines) {
                Singleton<StrangeEventManager>.Instance.lineSaid.OnNext(l);
                yield return l.line;
            }
        }
    }
}
