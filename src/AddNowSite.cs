/*
 * Registers this site with MapManager on Start, so it gets a warp pad at once.
 */
using UnityEngine;

namespace Welnolor.Stars {
    public class AddNowSite : Site {
        protected override void Start() {
            base.Start();
            MapManager.current.AddSite(this);
        }
    }
}
