using UnityEngine;

namespace Welnolor.Stars {
    public class MoveWAD : MonoBehaviour {
        /// <summary>
        /// 移动的对象
        /// </summary>
        public GameObject obj;
        /// <summary>
        /// 参考对象
        /// </summary>
        public Transform relatedTo;
        /// <summary>
        /// 目标位置
        /// </summary>
        public Vector3 location;
        /// <summary>
        /// 相对位置计算策略
        /// 使用参考对象的局部坐标系
        /// 即返回坐标 = 参考对象坐标 + 按参考对象方向旋转后的目标位置
        /// </summary>
        public bool useSelfSpace;
        /// <summary>
        /// Set on the first clear so the move happens only once.
        /// </summary>
        bool flag;
        // Update is called once per frame
        void Update() {
            if (EnemyManager.isCleared() & !flag) {
                flag = true;
                if (relatedTo!=null) {
                    // useSelfSpace turns location by relatedTo's rotation: (0,5,0) on a reference
                    // rotated 90° becomes (-5,0,0).
                    obj.transform.position = useSelfSpace ? relatedTo.position + relatedTo.TransformDirection(location) : relatedTo.position + location;
                } else {
                    // Without a reference, location is a world position.
                    obj.transform.position = location;
                }
            }

        }
    }
}
