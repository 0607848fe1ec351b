/*
 * Armor repairer tier two. Each use costs 200 energy, restores 115 hp and sets a cooldown of 5,
 * one less than tier one.
 */
namespace Welnolor.Stars {
    public class AR2 : ArmorRepairer {
        public AR2(Spaceship ship) {
            this.ship = ship;
            Hname = "纳米修复器 MK2";
            icon = LoadIcon("AR2_Icon");
            type = EquipmentType.ShelterGenerator;
            effectImg = LoadEffect("AR_Effect");
            speed = 5;
            cost = 200;
            quantity = 115;
            OnCreate();
        }
    }
}
