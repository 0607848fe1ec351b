/*
 * Equipment that, after the base check and the energy cost, adds quantity to the ship's energy and
 * starts a cooldown of speed.
 */
using UnityEngine;

namespace Welnolor.Stars {
    public class EnergyRegainer : Equipment {
        public float quantity;

        public override bool OnUse() {
            if (!base.OnUse())
                return false;
            ani.Play("ER_Effect");
            ship.energy += quantity;
            isReloading = true;
            coolDown = speed;
            ship.StartCoroutine(ship.ReloadItem(this));
            return true;
        }
    }
}
