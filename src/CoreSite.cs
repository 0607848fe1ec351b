/*
 * Core-defense battle. Entering starts a coroutine that spawns the enemy list in repeated waves.
 * The site ends only when the core's AttackableItem reaches zero hp. At that point every live
 * enemy is set to zero hp, warping is restored and a supply box is dropped, with no relic roll,
 * before the site is removed.
 */
using System.Collections;
using UnityEngine;

namespace Welnolor.Stars {
    /// <summary>
    /// Combat site built around a core. Waves keep coming while the core has hp, and the site
    /// finishes once the core's hp reaches 0.
    /// </summary>
    public class CoreSite : CombatSite {
        /// <summary>
        /// 核心
        /// </summary>
        public GameObject core;
        /// <summary>
        /// 每一波敌人生成的间隔时间
        /// </summary>
        public float time;
        /// <summary>
        /// 场上敌人数量限制
        /// </summary>
        public int limit;
        /// <summary>
        /// Fetched in Start, so the core object must carry an AttackableItem.
        /// </summary>
        private AttackableItem coreItem;
        protected override void Start() {
            base.Start();
            coreItem = core.GetComponent<AttackableItem>();
        }
        /// <summary>
        /// Replaces the base Update entirely, so clearing all enemies does not finish this site.
        /// </summary>
        protected override void Update() {
            if (finished)
                return;
            if(coreItem.hp <= 0) {
                finished = true;
                foreach (Enemy i in EnemyManager.GetEnemies())
                    i.hp = 0;
                player.OnEnableWarp();
                Box b = Instantiate(box, player.transform.position + Vector3.down * 2, Quaternion.identity).GetComponent<Box>();
                b.money = Mathf.FloorToInt(Random.Range(minMoney, maxMoney));
                if (Random.Range(0, 100) < itemPossibility * 100)
                    b.SetItem(Item.GetItem(item ,player));
                MapManager.current.RemoveSite(this);
            }
        }

        protected override void OnTriggerEnter2D(Collider2D other) {
            if (finished)
                return;
            if (other.gameObject.layer == LayerMask.NameToLayer("Player") & !enemySpawned) {
                player.OnDisableWarp();
                // Set before the coroutine starts, so a second player contact cannot start another
                // spawner.
                enemySpawned = true;
                StartCoroutine(Spawn());
            }
        }

        private IEnumerator Spawn() {
            // Checks every second. With limit or more live enemies the wave is skipped and checked
            // again a second later.
            while(coreItem.hp > 0) {
                yield return new WaitForSeconds(1);
                if(coreItem.hp > 0 && EnemyManager.GetEnemies().Count < limit) {
                    foreach (EnemySpawnInfo enemySpawnInfo in enemies) {
                        for (int i = 0; i < enemySpawnInfo.count; i++) {
                            Enemy e = Instantiate(enemySpawnInfo.prefab, transform.position + (Vector3)GetRandomPos(), Quaternion.identity).GetComponent<Enemy>();
                            if (enemySpawnInfo.relateToSite) {
                                e.Enter(enemySpawnInfo.location + (Vector2)transform.position + Vector2.right * i * 1.5f, enemySpawnInfo.delay);
                            } else {
                                e.Enter(enemySpawnInfo.location + Vector2.right * i * 1.5f, enemySpawnInfo.delay);
                            }
                        }
                    }
                    // After a spawned wave, the next check comes time plus 1 seconds later; time 4
                    // means waves at most every 5 seconds.
                    yield return new WaitForSeconds(time);
                }
            }
        }
    }
}
