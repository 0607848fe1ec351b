/*
 * A ship's rotating gun: holds the current Weapon, shows its sprite, fires it unless it is
 * reloading and spawns ammo at the `head` offset. TurnToAngle turns it toward a target angle at
 * the weapon's `rotateSpeed`, choosing the shorter way around.
 */
using UnityEngine;

namespace Welnolor.Stars
{
    public class ShipTurret : MonoBehaviour
    {
        /// <summary>
        /// Taken from the weapon in SetWeapon.
        /// </summary>
        protected float rotateSpeed;
        public Transform owner;
        public Spaceship spaceship;
        public Vector3 head;
        public SpriteRenderer display;
        Weapon _weapon;
        bool _isPlayer;
        int _pauseID;
        AudioSource audioSource;

        private void Start()
        {
            _isPlayer = owner.CompareTag("Player");
            audioSource = GetComponent<AudioSource>();
        }

        /// <summary>
        /// With null the sprite is cleared and `rotateSpeed` keeps the previous weapon's value.
        /// </summary>
        public void SetWeapon(Weapon weapon)
        {
            _weapon = weapon;
            if (weapon == null)
            {
                display.sprite = null;
                return;
            }
            display.sprite = weapon.turretImg;
            rotateSpeed = weapon.rotateSpeed;
        }

        public Weapon GetWeapon()
        {
            return _weapon;
        }

        /// <summary>
        /// The ammo takes the turret's rotation and the owner's GameObject as `owner`.
        /// </summary>
        public void CreateAmmo(GameObject ammo)
        {
            Ammo a = Instantiate(ammo, GetHeadPos(), transform.rotation).GetComponent<Ammo>();
            a.owner = owner.gameObject;
            // Laser ammo is placed at the world origin instead of the barrel.
            if(ammo.GetComponent<Ammo>() is LaserAmmo)
            {
                a.transform.position = new Vector3(0, 0, 0);
            }
            // Plays the current weapon's sound each time a shot is spawned.
            audioSource.clip = _weapon.sound;
            audioSource.Play();
        }

        /// <summary>
        /// A null weapon does nothing, through the null-conditional call.
        /// </summary>
        public void Fire()
        {
            if(_weapon is IReloadable re && re.GetReloading())
            {
                return;
            }
            _weapon?.OnUse();
        }

        /// <summary>
        /// `d` is the target in [0, 360), like `o`. Within 1 degree it stops. Otherwise it turns
        /// the short way: with o = 350 and d = 10, o − d = 340 ≥ 180, so it turns positively
        /// through 360 to 10.
        /// </summary>
        public void TurnToAngle(float angle)
        {
            float d = angle < 0 ? angle + 360 : angle;
            float o = transform.eulerAngles.z;
            if(Mathf.Abs(o - d) < 1)
            {
                return;
            }

            if(o - d >= 180)
            {
                transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
            }
            else if (o - d < 180 && o - d >= 0)
            {
                transform.Rotate(0, 0, -rotateSpeed * Time.deltaTime);
            }
            else if (o - d < 0)
            {
                // With o = 10 and d = 350, d − o = 340 ≥ 180, so it turns negatively through 0.
                if(d - o >= 180)
                {
                    transform.Rotate(0, 0, -rotateSpeed * Time.deltaTime);
                }
                else if(d - o < 180 && d - o >= 0)
                {
                    transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
                }
            }
        }

        public Vector3 GetHeadPos()
        {
            // Unity's null check on a destroyed component makes this return the origin instead of
            // throwing.
            if(this != null)
                return transform.TransformPoint(head);
            return Vector3.zero;
        }

        public Vector3 GetDirection()
        {
            return transform.TransformDirection(Vector3.up);
        }

        /// <summary>
        /// Laser weapons report their beam distance; others report the weapon's range.
        /// </summary>
        public float GetRange()
        {
            if(_weapon.ammo.GetComponent<Ammo>() is LaserAmmo a)
            {
                return a.distance;
            }
            return _weapon.range;
        }


    }

}
