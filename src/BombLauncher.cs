/*
 * Sets up two bomb-launcher presets. Each constructor loads its icon, turret sprite, sound and
 * ammo prefab from Resources. It takes the current Player's turret for player ships and the ship's
 * own turret otherwise. It then sets the cooldown, energy cost and turn rate, and derives the
 * range from the ammo. OnInit comes last because it reads the owning ship from that turret.
 * BombLauncher fires one shot per use, charged in energy.
 */
using UnityEngine;

namespace Welnolor.Stars
{
    public class Bomber1 : BombLauncher
    {
        public Bomber1(Spaceship ship)
        {
            Hname = "雷鸣 MK1";
            icon = LoadIcon("Bomber1_Icon");
            // Player ships use the static Player.current turret rather than ship.turret.
            if (ship is Player) turret = Player.current.turret;
            else turret = ship.turret;
            turretImg = LoadTurretImg("Bomber1_Turret");
            sound = LoadAudio("BomberLaunch");
            ammo = LoadAmmo("Bomber1");
            speed = 1;
            cost = 30;
            rotateSpeed = 180;
            Ammo a = ammo.GetComponent<Ammo>();
            // The range is how far a round flies before it expires: its lifetime times its speed.
            range = a.lifeTime * a.speed;
            OnInit();
        }
    }

    public class Bomber2 : BombLauncher
    {
        public Bomber2(Spaceship ship)
        {
            Hname = "雷鸣 MK2";
            icon = LoadIcon("Bomber2_Icon");
            if (ship is Player) turret = Player.current.turret;
            else turret = ship.turret;
            turretImg = LoadTurretImg("Bomber2_Turret");
            sound = LoadAudio("BomberLaunch");
            ammo = LoadAmmo("Bomber2");
            // Here speed is the cooldown that each shot sets, so MK2 waits 0.9 s against MK1's 1
            // s.
            speed = 0.9f;
            cost = 35;
            rotateSpeed = 180;
            Ammo a = ammo.GetComponent<Ammo>();
            range = a.lifeTime * a.speed;
            OnInit();
        }
    }

    /// <summary>
    /// This works like Laser: one energy-paid shot, then it waits as reloading until OnReload
    /// has counted the cooldown down.
    /// </summary>
    public class BombLauncher : Weapon, IReloadable
    {
        public bool isReloading = false;
        /// <summary>
        /// Counts failed uses, not seconds.
        /// </summary>
        private int toastCD = 0;
        public bool GetReloading()
        {
            return isReloading;
        }

        public void OnReload(float amount)
        {
            // Ignores calls while not reloading, and otherwise counts the cooldown down by amount.
            if (!isReloading) return;
            coolDown -= amount;
            if (coolDown <= 0) isReloading = false;
        }

        public override void OnUse()
        {
            if (spaceship.GetEnergy() >= cost)
            {
                turret.CreateAmmo(ammo);
                coolDown = speed;
                spaceship.SetEnergy(spaceship.GetEnergy() - cost);
                isReloading = true;
            }
            else if (spaceship is Player)
            {
                // After the message is shown, the next 60 failed uses only count down, so at most
                // one message appears per 61 failed uses.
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
            // Example: speed 1 and coolDown 0.25 give 0.75. The value can go slightly above 1 when
            // the last reload step takes coolDown below zero.
            return 1 - coolDown / speed;
        }
    }
}
