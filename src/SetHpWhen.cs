/*
 * Adds amount to the player's hp once, on the first frame with no live enemies, then disables
 * itself.
 */
namespace Welnolor.Stars {
    public class SetHpWhen : UnityEngine.MonoBehaviour {
        /// <summary>
        /// 玩家血量增量
        /// </summary>
        public float amount;
        private bool flag;
        private void Update() {
            if (EnemyManager.isCleared() & !flag) {
                flag = true;
                Player.current.hp += amount;
                this.enabled = false;
            }
        }
    }
}
