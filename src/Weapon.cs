/*
 * Base class for weapons. It holds the turret, the owning ship, the ammo prefab, the sound, the
 * stats and a shared cooldown. It also loads assets from fixed Resources folders. Subclasses set
 * the turret in their constructors and then call OnInit to take the ship from it, while SetOwner
 * rebinds both from a ship.
 */
using UnityEngine;

namespace Welnolor.Stars
{
    public class Weapon : Item
    {

        protected float coolDown = 0;
        public ShipTurret turret;
        public Spaceship spaceship;
        public GameObject ammo;
        public Sprite turretImg;
        public AudioClip sound;
        public float speed;
        public float cost;
        public float range;
        public float rotateSpeed;

        protected virtual void OnInit()
        {
            // The turret must already be set, or there is no ship to read.
            spaceship = turret.spaceship;
        }

        public virtual void OnUse() { }

        protected GameObject LoadAmmo(string name)
        {
            return Resources.Load<GameObject>("Prefab/Ammo/" + name);
        }

        protected override Sprite LoadIcon(string name)
        {
            return Resources.Load<Sprite>("Texture/Item/Weapon/Icon/" + name);
        }

        protected virtual Sprite LoadTurretImg(string name)
        {
            return Resources.Load<Sprite>("Texture/Item/Weapon/Turret/" + name);
        }

        protected virtual AudioClip LoadAudio(string name)
        {
            return Resources.Load<AudioClip>("Audio/Combat/" + name);
        }

        public override float GetState()
        {
            // The default is the remaining cooldown share: speed 2 and coolDown 0.5 give 0.25.
            // Laser and BombLauncher report 1 minus this value.
            return coolDown / speed;
        }

        public void SetOwner(Spaceship ship)
        {
            spaceship = ship;
            // Uses ship.turret even for players, while the preset constructors use
            // Player.current.turret.
            turret = ship.turret;
        }

    }
}
