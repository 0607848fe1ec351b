/*
 * Enemy is the base for hostile ships. It tags itself Shootable, registers with EnemyManager on
 * Start and unregisters on destroy. A click selects it in EnemyInfoPanel. Its Enter methods fly it
 * from its spawn point to a location and hold movement until it arrives. Dummy overrides the
 * behaviour coroutines. It targets the player within 50 units and circles at about 4 units. It
 * aims its turret and fires within range, waits out reloads, and uses equipment slot 0 when energy
 * is low.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Welnolor.Stars
{
    public class Dummy : Enemy
    {
        public ItemType weaponType;

        override protected void Start()
        {

            base.Start();
            // EquipmentBehavior relies on slot 0 holding this item.
            equipments[0] = new ChargePal1(this);
            turret?.SetWeapon((Weapon)Item.GetItem(weaponType, this));
        }

        override protected IEnumerator ShootBehavior()
        {
            while (hp > 0)
            {
                yield return 0;
                if (canMove && HasTarget())
                {
                    if (target != null)
                    {
                        // Fires only while the target is inside the turret's range.
                        if (Vector3.Distance(transform.position, target.position) < turret.GetRange()) turret?.Fire();


                        // While the weapon reloads, this loop waits for ReloadItem, so the ship
                        // holds fire until the reload is done.
                        if (turret.GetWeapon() is IReloadable && ((IReloadable)turret.GetWeapon()).GetReloading())
                        {
                            yield return StartCoroutine(ReloadItem((IReloadable)turret.GetWeapon()));
                        }
                    }
                }
            }
            Destroy(turret.gameObject);
        }

        override protected IEnumerator Movement()
        {
            // The int overload excludes its upper bound, so each ship starts moving after 0 or 1
            // seconds.
            yield return new WaitForSeconds(Random.Range(0, 2));
            // The heading offset used inside the orbit band; it starts at 90, roughly side-on to
            // the target.
            float angle = 90;
            while (hp > 0)
            {
                yield return 0;
                if (canMove && HasTarget())
                {
                    // The ship always moves along its local up axis, so it steers only by
                    // rotating.
                    transform.Translate(0, moveSpeed * Time.deltaTime, 0, Space.Self);
                    Vector3 to = target.position - transform.position;

                    float enemyAngle = Vector2.SignedAngle(Vector2.up, target.position - transform.position);

                    // Beyond 4.1 units the ship heads at the target, and under 3.9 it heads away.
                    // Between the two it holds the offset heading, which makes it circle. Each
                    // frame outside the band shifts the offset by 0.1 degrees, so 100 frames too
                    // far out bring it from 90 to 80.
                    if (to.magnitude > 4.1f)
                    {
                        RotateTo(enemyAngle);
                        angle -= 0.1f;
                    }
                    else if (to.magnitude < 3.9f)
                    {
                        RotateTo(enemyAngle + 180);
                        angle += 0.1f;
                    }
                    else
                    {
                        RotateTo(enemyAngle + angle);
                    }
                }

            }
        }

        override protected IEnumerator TurnBehavior()
        {
            while (hp > 0)
            {
                yield return 0;
                if (HasTarget() && target != null)
                {
                    // Aims from the turret's own position, not from the ship's centre.
                    turret.TurnToAngle(Vector2.SignedAngle(Vector2.up, target.position - turret.transform.position));
                }
            }
        }

        override protected IEnumerator FindTarget()
        {
            yield return 0;
            Transform player = Player.current.transform;
            while (hp > 0)
            {
                // Checked every frame, so the target drops to null as soon as the player is more
                // than 50 units away.
                if (Vector3.Distance(player.position, transform.position) <= 50) target = player;
                else target = null;
                yield return 0;
            }
        }

        override protected IEnumerator EquipmentBehavior()
        {
            while (hp > 0)
            {
                yield return 0;
                // Uses the slot-0 equipment when energy falls below 20 and that item is not
                // reloading.
                if (energy < 20 && !equipments[0].GetReloading())
                {
                    equipments[0].OnUse();

                }
            }
        }


        protected override void OnDestroy()
        {
            // Passing on to the base keeps the EnemyManager unregistration.
            base.OnDestroy();
        }
    }
    public class Enemy : Spaceship, IPointerClickHandler
    {

        [HideInInspector] public Transform target;
        public bool canMove = true;

        override protected void Start()
        {
            base.Start();
            transform.tag = "Shootable";
            // Paired with the Remove call in OnDestroy.
            EnemyManager.current.Add(this);
        }

        virtual protected IEnumerator FindTarget()
        {
            yield return 0;
        }

        public override void OnPause()
        {
            base.OnPause();

            // If a fly-in has begun but not finished, it restarts toward warpLoc from the current
            // position, without the initial wait. Frame yields keep running at time scale 0, so
            // the approach goes on during a pause.
            if (!warped && startWarp)
            {
                StartCoroutine(_Enter(warpLoc.x, warpLoc.y));
            }
        }

        public override void OnContinue()
        {
            base.OnContinue();
            StartCoroutine(FindTarget());
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            EnemyInfoPanel.SetTarget(this);
        }

        /// <summary>
        /// 检查是否有目标
        /// </summary>
        public bool HasTarget()
        {
            return target != null;
        }

        /// <summary>
        /// 获取目标飞船
        /// </summary>
        public Spaceship GetTargetShip()
        {
            // Requires a target; the result is null if the target has no Spaceship component.
            return target.GetComponent<Spaceship>();
        }

        /// <summary>
        /// These fields record the Enter request, so that OnPause can restart an unfinished fly-in.
        /// </summary>
        private bool warped = false;
        private bool startWarp = false;
        private Vector2 warpLoc;

        /// <summary>
        /// 进入场景
        /// </summary>
        /// <param name="x">横坐标</param>
        /// <param name="y">纵坐标</param>
        public void Enter(float x, float y)
        {
            StartCoroutine(_Enter(x, y));
            warpLoc = new Vector2(x, y);
            startWarp = true;
        }

        public void Enter(Vector2 location)
        {
            StartCoroutine(_Enter(location.x, location.y));
            warpLoc = location;
            startWarp = true;
        }

        public void Enter(Vector2 location, float wait)
        {
            StartCoroutine(_Enter(location.x, location.y, wait));
            warpLoc = location;
            startWarp = true;
        }

        /// <summary>
        /// 进入场景
        /// </summary>
        /// <param name="x">横坐标</param>
        /// <param name="y">纵坐标</param>
        protected IEnumerator _Enter(float x, float y)
        {
            Vector3 to = new Vector3(x, y, 0f);
            canMove = false;
            // Each frame moves 10% of the remaining distance, and within 1 unit the position snaps
            // to the end point; the exact comparison only succeeds after that snap. Example: from
            // (0,100) to (0,5) the distance is 95, and it falls under 1 after 44 frames.
            while (!transform.position.Equals(to))
            {
                transform.position = Vector3.Lerp(transform.position, to, 0.1f);
                yield return 0;
                if (Vector2.Distance(transform.position, to) < 1f) transform.position = to;
            }
            yield return new WaitForSeconds(0.1f);
            // Behaviour loops that check canMove resume only after the arrival and a 0.1 s settle.
            canMove = true;
            warped = true;
        }

        /// <summary>
        /// 等待一定时间后进入场景
        /// </summary>
        /// <param name="x">横坐标</param>
        /// <param name="y">纵坐标</param>
        protected IEnumerator _Enter(float x, float y, float wait)
        {
            Vector3 to = new Vector3(x, y, 0f);
            canMove = false;

            // The wait uses scaled time, so it stalls while the time scale is 0.
            yield return new WaitForSeconds(wait);


            while (!transform.position.Equals(to))
            {
                transform.position = Vector3.Lerp(transform.position, to, 0.1f);
                yield return 0;
                if (Vector2.Distance(transform.position, to) < 1f) transform.position = to;
            }
            yield return new WaitForSeconds(0.1f);
            canMove = true;
            warped = true;
        }

        protected virtual void OnDestroy()
        {
            EnemyManager.current.Remove(this);
        }

        
    }
}
