/*
 * Equipment that, after the base check and the energy cost, adds quantity to the ship's shelter
 * and starts a cooldown of speed.
 */
using UnityEngine;

namespace Welnolor.Stars {
    public class ShelterGenerator : Equipment {
        public float quantity;

        public override bool OnUse() {
            if (!base.OnUse())
                return false;
            ani.Play("SG_Effect");
            ship.shelter += quantity;
            isReloading = true;
            coolDown = speed;
            ship.StartCoroutine(ship.ReloadItem(this));
            return true;
        }
    }
}
