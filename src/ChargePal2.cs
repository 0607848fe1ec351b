/*
 * Energy regainer tier two. It is free to use, adds 140 energy per use and cools down for 7.5.
 */
namespace Welnolor.Stars {
    public class ChargePal2 : EnergyRegainer {

        public ChargePal2(Spaceship ship) {
            this.ship = ship;
            Hname = "注能器 MK2";
            icon = LoadIcon("ChargePal2_Icon");
            type = EquipmentType.EnergyRegainer;
            effectImg = LoadEffect("ER_Effect");
            speed = 7.5f;
            quantity = 140;
            cost = 0;
            OnCreate();
        }
    }
}
