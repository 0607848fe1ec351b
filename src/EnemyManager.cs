/*
 * Scene-wide registry of live enemies. Awake stores the instance in current and the static helpers
 * read its list, so they rely on that Awake having run.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Welnolor.Stars {
    public class EnemyManager : MonoBehaviour {
        /// <summary>
        /// 唯一实例
        /// </summary>
        public static EnemyManager current;
        private void Awake() {
            current = this;
        }
        /// <summary>
        /// 当前处于活跃状态的敌人
        /// </summary>
        public List<Enemy> activeEnemys = new List<Enemy>();
        public void Add(Enemy enemy) {
            activeEnemys.Add(enemy);
        }
        public void Remove(Enemy enemy) {
            activeEnemys.Remove(enemy);
        }

        public static bool isCleared() {
            return current.activeEnemys.Count == 0;
        }

        /// <summary>
        /// Returns the live list itself, so callers see later Add and Remove changes.
        /// </summary>
        public static List<Enemy> GetEnemies() {
            return current.activeEnemys;
        }
    }
}
