/*
 * Continuous beam fired from the owner's turret. It does not fly; instead, each fixed step for a
 * set number of steps, it casts a ray from the turret head. It draws a line to the first non-owner
 * hit, or 300 units out if nothing is hit, and damages Shootable targets on every step. When the
 * steps run out, the line fades over 20 frames and the object is destroyed.
 */
using UnityEngine;
using System.Collections;
using Welnolor.Stars;

namespace Welnolor.Stars {
    public class LaserAmmo : Ammo {
        /// <summary>
        /// 射线距离
        /// </summary>
        public float distance;
        /// <summary>
        /// 图线渲染组件
        /// </summary>
        public LineRenderer r;
        /// <summary>
        /// 命中特效
        /// </summary>
        public GameObject laserEff;
        private ShipTurret turret;
        /// <summary>
        /// Its own pause ID, because Start here does not call base.Start, so _pauseID is never set.
        /// </summary>
        private int pauseID;
        private float cd;

        public override void Start() {
            // Replaces the base Start, so there is no scatter, no forward motion and no lifetime
            // timer; owner must carry a Spaceship.
            pauseID = PauseManager.Register(this);
            turret = owner.GetComponent<Spaceship>().turret;
            // Counts fixed steps, not seconds: lifeTime 1.5 gives 75 steps, which is 1.5 seconds
            // at Unity's default fixed timestep of 0.02.
            cd = lifeTime * 50;
            StartCoroutine(Shoot());
        }

        private IEnumerator Shoot() {
            while (cd > 0) {
                yield return new WaitForFixedUpdate();
                if (owner == null) {
                    PauseManager.SafeDestory(pauseID, gameObject, 0);
                }
                // A turret that is gone, or that switched to a weapon other than a Laser,
                // schedules the beam's destruction.
                if (turret == null || !(turret.GetWeapon() is Laser)) {
                    PauseManager.SafeDestory(pauseID, gameObject, 0);
                }
                RaycastHit2D[] hit;
                if (turret != null) {
                    r.SetPosition(0, turret.GetHeadPos());
                    hit = Physics2D.RaycastAll(turret.GetHeadPos(), turret.GetDirection(), distance, LayerMask.GetMask(layers));
                } else {
                    // With no turret, an empty hit list keeps the loop below from using it.
                    hit = new RaycastHit2D[0];
                }

                var flag = false;
                foreach (var i in hit) {
                    if (i.transform.gameObject.Equals(owner))
                        continue;
                    //碰撞到对象后，停止光线，播放特效
                    flag = true;
                    laserEff.SetActive(true);
                    laserEff.transform.position = i.point;
                    r.SetPosition(1, i.point);
                    if (i.transform.CompareTag("Shootable")) {
                        // Damage is applied on every fixed step the beam rests on a target, so the
                        // total grows with contact time: 10 per step over 50 steps deals 500.
                        i.collider.GetComponent<AttackableItem>().ReduceHP(damage);
                    }

                    break;
                }

                //未碰撞，绘制到300个单位后停止
                if (!flag) {
                    laserEff.SetActive(false);
                    if (turret != null) {
                        // TransformPoint of (0,300,0) puts the end point 300 units along the
                        // turret's local up axis, in world space.
                        r.SetPosition(1, turret.transform.TransformPoint(new Vector3(0f, 300f, 0f)));
                    }
                }

                if (turret == null) {
                    PauseManager.SafeDestory(pauseID, gameObject, 0);
                }

                cd-=1;
            }
            //停射时，射线消散
            for (int i = 0; i < 20; i++) {
                var startColor = r.startColor;
                var endColor = r.endColor;
                // Alpha drops by 0.05 per frame, so a fully opaque line reaches 0 after the 20
                // iterations.
                startColor.a -= 0.05f;
                endColor.a -= 0.05f;
                r.startColor = startColor;
                r.endColor = endColor;
                if (turret == null) {
                    PauseManager.SafeDestory(pauseID, gameObject, 0);
                    yield break;
                }
                // The start point keeps following the turret head while the line fades.
                r.SetPosition(0, turret.GetHeadPos());
                yield return 0;
            }
            PauseManager.SafeDestory(pauseID, gameObject, 0);
        }

        public override void OnContinue() {
            // cd is a field, so resuming continues the remaining steps rather than restarting the
            // count; the inherited OnPause stops the coroutine.
            StartCoroutine(Shoot());
        }
    }
}
