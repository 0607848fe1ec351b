using UnityEngine;

namespace Welnolor.Stars {
    /// <summary>
    /// 挂载在对象上，对象会在所有敌人清除后显现
    /// </summary>
    public class ShowWhenAllDestroyed : MonoBehaviour {
        public GameObject obj;

        // Update is called once per frame
        void Update() {
            // Checked every frame, so obj hides again whenever an enemy is registered.
            obj.SetActive(EnemyManager.isCleared());
        }
    }
}
