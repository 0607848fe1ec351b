/*
 * Shield recharger tier two. Each use costs 170 energy, adds 70 shelter and sets a cooldown of 9,
 * one less than tier one.
 */
using UnityEngine;

namespace Welnolor.Stars {
    public class Rescuer2 : ShelterGenerator {
        public Rescuer2(Spaceship ship) {
            this.ship = ship;
            Hname = "护盾回充器 MK2";
            icon = LoadIcon("Rescuer2_Icon");
            type = EquipmentType.ShelterGenerator;
            effectImg = LoadEffect("SG_Effect");
            speed = 9;
            cost = 170;
            quantity = 70;
            OnCreate();
        }
    }
}
