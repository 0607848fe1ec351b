/*
 * Equipment that, once the base check passes and the energy is paid, adds quantity to the ship's
 * hp and starts a cooldown of speed.
 */
using UnityEngine;

namespace Welnolor.Stars {
    public class ArmorRepairer : Equipment {
        public float quantity;
        public override bool OnUse() {
            if (!base.OnUse())
                return false;
            ani.Play("AR_Effect");
            ship.SetHp(ship.hp + quantity);
            isReloading = true;
            coolDown = speed;
            ship.StartCoroutine(ship.ReloadItem(this));
            return true;
        }
    }
}
