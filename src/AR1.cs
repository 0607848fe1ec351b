/*
 * Armor repairer tier one. Each use costs 180 energy, restores 100 hp to the ship and then sets a
 * cooldown of 6.
 */
using UnityEngine;

namespace Welnolor.Stars {
    public class AR1 : ArmorRepairer {
        public AR1(Spaceship ship) {
            this.ship = ship;
            Hname = "纳米修复器 MK1";
            icon = LoadIcon("AR1_Icon");
            type = EquipmentType.ShelterGenerator;
            effectImg = LoadEffect("AR_Effect");
            speed = 6;
            cost = 180;
            quantity = 100;
            OnCreate();
        }
    }
}
