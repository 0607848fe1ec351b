/*
 * Energy regainer tier one. It costs no energy, so only its cooldown of 8 limits use, and each use
 * adds 120 energy.
 */
using UnityEngine;

namespace Welnolor.Stars {
    public class ChargePal1 : EnergyRegainer {
        public ChargePal1(Spaceship ship) {
            this.ship = ship;
            Hname = "注能器 MK1";
            icon = LoadIcon("ChargePal1_Icon");
            type = EquipmentType.EnergyRegainer;
            effectImg = LoadEffect("ER_Effect");
            speed = 8f;
            quantity = 120;
            cost = 0;
            OnCreate();
        }
    }
}
