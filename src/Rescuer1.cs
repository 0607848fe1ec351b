/*
 * Shield recharger tier one. Each use costs 160 energy, adds 60 shelter to the ship and sets a
 * cooldown of 10.
 */
using UnityEngine;

namespace Welnolor.Stars {
    public class Rescuer1 : ShelterGenerator {
        public Rescuer1(Spaceship ship) {
            this.ship = ship;
            Hname = "护盾回充器 MK1";
            icon = LoadIcon("Rescuer1_Icon");
            type = EquipmentType.ShelterGenerator;
            effectImg = LoadEffect("SG_Effect");
            speed = 10;
            cost = 160;
            quantity = 60;
            OnCreate();
        }
    }
}
