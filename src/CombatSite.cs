/*
 * Battle site. When the player enters, warping is blocked and every enemy group is spawned
 * off-site and sent to its assigned position. Update then waits for EnemyManager to report no live
 * enemies. At that point the site is marked finished and warping is allowed again. A relic site
 * may be added, a supply box is dropped below the player, and the site is removed from MapManager,
 * which may add the core or star gate site.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Welnolor.Stars {
    public class CombatSite : Site {
        
        /// <summary>
        /// 战斗开始时的敌人生成信息
        /// </summary>
        public List<EnemySpawnInfo> enemies;
        /// <summary>
        /// 遗迹出现的可能性
        /// </summary>
        public float relicPossibility;
        /// <summary>
        /// 战斗完成时生成的补给箱
        /// </summary>
        public GameObject box;
        /// <summary>
        /// 补给箱随机金额下限
        /// </summary>
        public float minMoney = 0;
        /// <summary>
        /// 补给箱随机金额上限
        /// </summary>
        public float maxMoney = 0;
        /// <summary>
        /// 战斗完成时，补给箱内装载的道具
        /// </summary>
        public ItemType item;
        /// <summary>
        /// 道具箱出现的可能性
        /// </summary>
        public float itemPossibility;
        /// <summary>
        /// Set once the wave has been spawned; without it, the empty enemy list before the player
        /// arrives would count as a win.
        /// </summary>
        protected bool enemySpawned;
        protected override void Start() {
            base.Start();
            type = SiteType.Combat;
        }
        protected virtual void Update() {
            if (finished)
                return;
            if (EnemyManager.isCleared() & enemySpawned) {
                // 敌人全部消失，玩家可以跃迁，生成补给箱，移除战场
                finished = true;
                player.OnEnableWarp();
                // Integer Random.Range excludes 100, so the roll runs from 0 to 99; with
                // relicPossibility 0.3, values 0 to 29 pass, a 30% chance.
                if (Random.Range(0, 100) < relicPossibility * 100)
                    MapManager.current.SpawnRelicSite();
                Box b = Instantiate(box, player.transform.position + Vector3.down * 2, Quaternion.identity).GetComponent<Box>();
                // The float roll is floored, so minMoney 10 and maxMoney 20 give whole amounts
                // from 10 to 20.
                b.money = Mathf.FloorToInt(Random.Range(minMoney, maxMoney));
                if (Random.Range(0, 100) < itemPossibility * 100)
                    b.SetItem(Item.GetItem(item,player));
                // Removal comes last because MapManager may respond by adding the core or star
                // gate site.
                MapManager.current.RemoveSite(this);
            }
        }
        protected virtual void OnTriggerEnter2D(Collider2D other) {
            if (finished)
                return;
            if (other.gameObject.layer == LayerMask.NameToLayer("Player") & !enemySpawned) {
                // 玩家进入时，不能跃迁，依次生成敌人
                player.OnDisableWarp();
                foreach (EnemySpawnInfo enemySpawnInfo in enemies) {
                    for (int i = 0; i < enemySpawnInfo.count; i++) {
                        // Each enemy appears at the site plus a random offset, and Enter then
                        // sends it to location spaced 1.5 units right per index. For example,
                        // count 3 at (0,5) targets (0,5), (1.5,5) and (3,5), shifted by the site
                        // position when relateToSite is set.
                        Enemy e = Instantiate(enemySpawnInfo.prefab, transform.position + (Vector3)GetRandomPos(), Quaternion.identity).GetComponent<Enemy>();
                        if (enemySpawnInfo.relateToSite) {
                            e.Enter(enemySpawnInfo.location + (Vector2)transform.position + Vector2.right * i * 1.5f, enemySpawnInfo.delay);
                        } else {
                            e.Enter(enemySpawnInfo.location + Vector2.right * i * 1.5f, enemySpawnInfo.delay);
                        }
                    }
                }
                enemySpawned = true;
            }
        }
        protected Vector2 GetRandomPos() {
            // Integer Random.Range excludes the max, so the case is 0 or 1 and x is -100 or 0; the
            // offset lies 100 units above or below the site.
            switch (Random.Range(0, 2)) {
                case 0:
                    return new Vector2(100 * Random.Range(-1, 1), 100);
                case 1:
                    return new Vector2(100 * Random.Range(-1, 1), -100);
                default:
                    return new Vector2(0, 0);
            }
        }

    }
}
