/*
 * A Dummy with several turrets. Start equips five turrets from the weapons array. It then runs one
 * ShootBehavior2 per turret in place of the single-turret loop, so one turret's reload does not
 * stall the rest. TurnBehavior aims every turret at the target. SpawnBehavior releases a random
 * prefab at a ship-relative point every spawnTime seconds while the ship lives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Welnolor.Stars
{
    public class Large_Dummy : Dummy, IMutiWeapon
    {
        public ShipTurret[] turrets;
        public ItemType[] weapons;
        public GameObject[] spawns;
        public float spawnTime;
        public Vector3 spawnPos;

        protected override void Start()
        {
            base.Start();
            StartCoroutine(SpawnBehavior());
            // Stops the ShootBehavior that base.Start launched. Firing per turret is done by
            // ShootBehavior2.
            StopCoroutine(shootRoutine);
            // Requires at least five entries in both turrets and weapons.
            SetTWeapon(0, weapons[0]);
            SetTWeapon(1, weapons[1]);
            SetTWeapon(2, weapons[2]);
            SetTWeapon(3, weapons[3]);
            SetTWeapon(4, weapons[4]);

            for (int i = 0; i < turrets.Length; i++)
            {
                StartCoroutine(ShootBehavior2(i));
            }
        }

        /// <summary>
        /// In this sequential version, a reload on one turret holds firing for all the turrets
        /// after it.
        /// </summary>
        protected override IEnumerator ShootBehavior()
        {
            while (hp > 0)
            {
                yield return 0;
                if (canMove && HasTarget())
                {
                    if (target != null)
                    {
                        foreach (ShipTurret t in turrets)
                        {
                            if (Vector3.Distance(transform.position, target.position) < t.GetRange()) t.Fire();

                            if (t.GetWeapon() is IReloadable && ((IReloadable)t.GetWeapon()).GetReloading()) yield return StartCoroutine(ReloadItem((IReloadable)t.GetWeapon()));
                        }
                    }
                }
            }
            foreach (ShipTurret t in turrets) Destroy(t);
        }

        private IEnumerator ShootBehavior2(int index)
        {

            ShipTurret t = turrets[index];
            while (hp > 0)
            {
                yield return 0;
                if (canMove && HasTarget())
                {
                    if (target != null)
                    {
                        if (Vector3.Distance(transform.position, target.position) < t.GetRange()) t.Fire();

                        if (t.GetWeapon() is IReloadable && ((IReloadable)t.GetWeapon()).GetReloading()) yield return StartCoroutine(ReloadItem((IReloadable)t.GetWeapon()));
                    }
                }
            }
            // After death each turret's object is hidden.
            t.gameObject.SetActive(false);
        }

        protected override IEnumerator TurnBehavior()
        {

            while (hp > 0)
            {
                yield return 0;
                if (HasTarget() && target != null)
                {
                    foreach (ShipTurret t in turrets)
                    {
                        t.TurnToAngle(Vector2.SignedAngle(Vector2.up, target.position - t.transform.position));
                    }
                }
            }
        }

        private IEnumerator SpawnBehavior()
        {
            while (hp > 0)
            {
                // The first spawn comes only after spawnTime. The int Range excludes its upper
                // bound, so any prefab can be picked. TransformPoint makes spawnPos move and turn
                // with the ship.
                yield return new WaitForSeconds(spawnTime);
                Instantiate(spawns[UnityEngine.Random.Range(0, spawns.Length)],transform.TransformPoint(spawnPos),Quaternion.identity);

            }
        }

        public ShipTurret[] GetTurrets()
        {
            return turrets;
        }

        /// <summary>
        /// The weapon constructors read ship.turret, so turret points at the chosen turret during
        /// the build and is cleared afterwards.
        /// </summary>
        public void SetTWeapon(int index, ItemType weapon)
        {
            turret = turrets[index];
            turrets[index].SetWeapon((Weapon)Item.GetItem(weapon, this));
            turret = null;
        }
    
    }
}
