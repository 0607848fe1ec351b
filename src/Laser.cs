/*
 * Sets up two laser presets. Each loads its assets from Resources and takes the current Player's
 * turret for player ships or the ship's own turret otherwise. Each sets its cooldown, energy cost
 * and turn rate, then binds its owner through OnInit. Laser charges its full cost for each shot.
 */
using UnityEngine;

namespace Welnolor.Stars
{
    public class L1 : Laser
    {
        public L1(Spaceship ship) : base()
        {
            Hname = "光棱 MK1";
            icon = LoadIcon("L1_Icon");
            if (ship is Player) turret = Player.current.turret;
            else turret = ship.turret;
            turretImg = LoadTurretImg("L1_Turret");
            sound = LoadAudio("Laser");
            ammo = LoadAmmo("L1");
            // Here speed is the cooldown after each shot: 3 s for L1 and 4 s for L2.
            speed = 3f;
            cost = 40f;
            rotateSpeed = 135f;
            OnInit();
        }
    }

    public class L2 : Laser
    {
        public L2(Spaceship ship) : base()
        {
            Hname = "光棱 MK2";
            icon = LoadIcon("L2_Icon");
            if (ship is Player) turret = Player.current.turret;
            else turret = ship.turret;
            turretImg = LoadTurretImg("L2_Turret");
            sound = LoadAudio("Laser");
            ammo = LoadAmmo("L2");
            speed = 4f;
            cost = 50f;
            rotateSpeed = 180f;
            OnInit();
        }
    }
    /// <summary>
    /// Fires one shot when energy allows and marks itself reloading until OnReload has counted the
    /// cooldown down.
    /// </summary>
    public class Laser : Weapon, IReloadable
    {
        public bool isReloading = false;
        private int toastCD = 0;
        public bool GetReloading()
        {
            return isReloading;
        }

        public void OnReload(float amount)
        {
            // Each reload call counts the cooldown down by the amount fed.
            if (!isReloading) return;
            coolDown -= amount;
            if (coolDown <= 0) isReloading = false;
        }

        public override void OnUse()
        {
            // Example: with 100 energy, L1 at cost 40 can fire twice before it runs short.
            if (spaceship.GetEnergy() >= cost)
            {
                turret.CreateAmmo(ammo);
                coolDown = speed;
                spaceship.SetEnergy(spaceship.GetEnergy() - cost);
                isReloading = true;
            }
            else if (spaceship is Player)
            {
                // This throttle counts failed uses, not seconds, in the same way as
                // BombLauncher's.
                if (toastCD <= 0)
                {
                    spaceship.MakeToast("能量不足");
                    toastCD = 60;
                }
                else toastCD--;
            }
        }

        public override float GetState()
        {
            // Example: speed 3 and coolDown 1.5 give 0.5.
            return 1 - coolDown / speed;
        }

    }
}
