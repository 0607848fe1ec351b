/*
 * Sets up a magazine weapon and two presets. Each OnUse call, when not reloading, does one of
 * three things. It counts the shot cooldown down by the frame time, fires one round from the clip,
 * or starts a reload once the clip is empty. A reload refills the clip with as many rounds as the
 * ship's energy can pay for at cost per round. OnReload then counts down the reload time.
 */
using UnityEngine;

namespace Welnolor.Stars
{
    public class RG1 : RailGun
    {
        public RG1(Spaceship ship) : base()
        {
            Hname = "机炮 MK1";
            icon = LoadIcon("RG1_Icon");
            if (ship is Player) turret = Player.current.turret;
            else turret = ship.turret;
            turretImg = LoadTurretImg("RG1_Turret");
            sound = LoadAudio("Biu");
            ammo = LoadAmmo("RG1");
            speed = 0.2f;
            cost = 2;
            rotateSpeed = 270f;
            Ammo a = ammo.GetComponent<Ammo>();
            range = a.lifeTime * a.speed;
            // The starting clip is full and costs nothing; energy is charged only when the clip is
            // refilled.
            clip = 20;
            clipSize = 20;
            reloadSpeed = 3;
            OnInit();
        }
    }

    public class RG2 : RailGun
    {
        public RG2(Spaceship ship) : base()
        {
            Hname = "机炮 MK2";
            icon = LoadIcon("RG2_Icon");
            if (ship is Player) turret = Player.current.turret;
            else turret = ship.turret;
            // MK2 reuses the MK1 turret sprite.
            turretImg = LoadTurretImg("RG1_Turret");
            sound = LoadAudio("Biu");
            ammo = LoadAmmo("RG2");
            speed = 0.15f;
            cost = 3;
            rotateSpeed = 280f;
            Ammo a = ammo.GetComponent<Ammo>();
            range = a.lifeTime * a.speed;
            clip = 25;
            clipSize = 25;
            reloadSpeed = 2.85f;
            OnInit();
        }
    }



    public class RailGun : Weapon, IReloadable
    {
        public float clip = 0;
        public float clipSize = 0;
        public float reloadSpeed = 0;
        /// <summary>
        /// Rounds the last refill could not afford; GetState uses it to scale the clip gauge.
        /// </summary>
        private float unusedClip = 0;
        public bool isReloading = false;

        public bool GetReloading()
        {
            return isReloading;
        }

        public void OnReload(float amount)
        {
            if (!isReloading) return;
            // Counts the cooldown down by the amount fed; the reload ends when it reaches zero.
            coolDown -= amount;
            if (coolDown <= 0) isReloading = false;
        }

        public override void OnUse()
        {
            if (isReloading) return;
            // The shot cooldown only drops during OnUse calls, so RG1 needs 0.2 s of frame time
            // spent in calls before its next shot.
            if (coolDown <= 0)
            {
                if (clip > 0)
                {
                    turret.CreateAmmo(ammo);
                    clip--;
                    coolDown = speed;
                }
                else
                {
                    isReloading = true;
                    coolDown = reloadSpeed;

                    // Loads the smaller of clipSize and the rounds energy can buy. Example for
                    // RG1: energy 15 at cost 2 gives floor(7.5) = 7 rounds. That leaves 13 unused
                    // and charges 14 energy.
                    clip = spaceship.GetEnergy() / cost >= clipSize ? clipSize : Mathf.Floor(spaceship.GetEnergy() / cost);
                    unusedClip = clipSize - clip;

                    // Pays for exactly the rounds loaded. The ship's shoot loop feeds the reload
                    // time, as it does for the other weapons.
                    spaceship.SetEnergy(spaceship.GetEnergy() - clip * cost);

                }
            }
            else coolDown -= Time.deltaTime;
        }

        public override float GetState()
        {
            // While reloading, this is progress from 0 to 1: a reloadSpeed of 3 with coolDown 1.2
            // gives 0.6. Otherwise it is the share of loaded rounds left: 4 of 7 gives about 0.57.
            // When no round could be loaded it returns 0 instead of dividing by zero.
            if (isReloading) return (reloadSpeed - coolDown) / reloadSpeed;
            else return unusedClip == clipSize ? 0 : clip / (clipSize - unusedClip);
        }
    }
}
