/*
 * Keeps the Site on the same object off the map until at most combatSitesLeft combat sites remain,
 * then registers it once.
 */
using UnityEngine;

namespace Welnolor.Stars {
    public class AddSiteWhen : MonoBehaviour {

        public int combatSitesLeft;

        private void Update() {
            if(MapManager.current.GetCombatSites().Count <= combatSitesLeft) {
                MapManager.current.AddSite(GetComponent<Site>());
                this.enabled = false;
            }
        }
    }
}
