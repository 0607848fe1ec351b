/*
 * Area-damage projectile. It flies like Ammo, but its first valid contact plays a sound and
 * damages every Shootable collider within radius on the listed layers. It then hides the shell and
 * trail, shows the blast effect and removes itself two seconds later.
 */
using UnityEngine;

namespace Welnolor.Stars {
    public class Bomb : Ammo {
        /// <summary>
        /// 爆炸半径
        /// </summary>
        public float radius;
        /// <summary>
        /// 爆炸特效
        /// </summary>
        public GameObject bombEff;
        public AudioClip clip;
        public override void Start() {
            base.Start();
            // The blast effect stays hidden until impact.
            bombEff.SetActive(false);
        }

        protected override void OnTriggerEnter2D(Collider2D other) {
            if (!_isAlive)
                return;
            bool flag = false;
            foreach (string i in layers) {
                if (other.gameObject.layer == LayerMask.NameToLayer(i)) {
                    flag = true;
                    break;
                }
            }
            if(!other.gameObject.Equals(owner)&flag) {
                _isAlive = false;
                AudioSource source = GetComponent<AudioSource>();
                source.clip = clip;
                source.Play();
                //获取所有受影响敌人
                Collider2D[] list = Physics2D.OverlapCircleAll(transform.position, radius, LayerMask.GetMask(layers));
                foreach (var i in list) {
                    // Every Shootable collider in the circle takes the full damage, with no
                    // falloff by distance.
                    if (i.transform.CompareTag("Shootable")) {
                        i.GetComponent<AttackableItem>().ReduceHP(damage);
                    }
                }
                // The object is kept alive so the sound and the blast can finish; only its visuals
                // are hidden.
                img.color = Color.clear;
                transform.Find("Trail").gameObject.SetActive(false);
                bombEff.SetActive(true);
                StopAllCoroutines();
                PauseManager.SafeDestory(_pauseID, gameObject, 2);
            }
        }
    }
}
