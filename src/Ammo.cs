/*
 * Straight-flying projectile. On Start it registers with PauseManager, schedules its own
 * destruction after lifeTime, tilts by a random scatter angle and moves along its local up axis
 * every fixed step. Pausing stops the movement and continuing restarts it. Its first trigger
 * contact with a non-owner object on a listed layer damages Shootable targets, swaps in the hit
 * effect and removes the projectile once the animation ends.
 */
using UnityEngine;
using System.Collections;

namespace Welnolor.Stars {
    public class Ammo : MonoBehaviour, IPauseable {
        /// <summary>
        /// 所有者
        /// </summary>
        public GameObject owner;
        /// <summary>
        /// 图片
        /// </summary>
        public SpriteRenderer img;
        /// <summary>
        /// 特效
        /// </summary>
        public Sprite effect;
        /// <summary>
        /// Animation组件
        /// </summary>
        public Animation ani;
        /// <summary>
        /// 移速
        /// </summary>
        public float speed;
        /// <summary>
        /// 伤害
        /// </summary>
        public float damage;
        /// <summary>
        /// 散布
        /// </summary>
        public float scatter = 0;
        /// <summary>
        /// 存活时间
        /// </summary>
        public float lifeTime;
        /// <summary>
        /// 可碰撞的图层
        /// </summary>
        public string[] layers;
        /// <summary>
        /// ID returned by PauseManager.Register in Start; each SafeDestory call here passes it back
        /// with the object.
        /// </summary>
        protected int _pauseID;

        public virtual void OnContinue() {
            StartCoroutine(Movement());
        }

        public virtual void OnPause() {
            StopAllCoroutines();
        }

        public virtual void Start() {
            _pauseID = PauseManager.Register(this);
            PauseManager.SafeDestory(_pauseID, gameObject,lifeTime);
            // Rotate takes degrees, so scatter 5 gives a heading anywhere from -5 to 5 degrees off
            // the spawn rotation, and the forward motion follows that heading.
            transform.Rotate(Vector3.forward, Random.Range(-scatter, scatter));
            StartCoroutine(Movement());
        }

        protected IEnumerator Movement() {
            // The loop ends once the GameObject is destroyed, because a destroyed Unity object
            // compares as false.
            while (gameObject) {
                yield return new WaitForFixedUpdate();
                transform.Translate(new Vector3(0, speed, 0) * Time.deltaTime, Space.Self);
            }
        }

        /// <summary>
        /// 子弹与物体碰撞时，进行碰撞检测
        /// </summary>
        /// <param name="other">碰撞物体</param>
        protected virtual void OnTriggerEnter2D(Collider2D other) {
            // Any collider on a listed layer stops the ammo, but only objects tagged Shootable
            // take damage; the owner is skipped so the shooter cannot hit itself.
            if (!_isAlive)
                return;
            bool flag = false;
            foreach (string i in layers) {
                if (other.gameObject.layer == LayerMask.NameToLayer(i)) {
                    flag = true;
                    break;
                }
            }

            if (flag & !other.gameObject.Equals(owner)) {
                _isAlive = false;
                if (other.CompareTag("Shootable")) {
                    other.GetComponent<AttackableItem>().ReduceHP(damage);
                }

                img.sprite = effect;
                ani.Play("Ammo_Destory");
                StopAllCoroutines();
                // Movement has stopped, so the destroy animation plays in place, and removal waits
                // for its length plus 0.1 seconds.
                PauseManager.SafeDestory(_pauseID, gameObject, ani["Ammo_Destory"].length + 0.1f);
            }
        }

        /// <summary>
        /// Cleared on the first valid hit, so contacts during the destroy animation are ignored.
        /// </summary>
        protected bool _isAlive = true;
    }
}
