/*
 * Keeps this object at a fixed world-space offset from a target each frame; the offset follows the
 * target's position but not its rotation.
 */
using UnityEngine;

namespace Welnolor.Stars
{
    /*
     * 保持相对位置，将该组件绑到目标上，
     * 可实现该物体和绑定物体之间的相对位置不发生改变
     */
    public class KeepRelatedLocation : MonoBehaviour
    {
        public Transform parent; //目标物体的Transform组件
        public Vector3 location; //相对位置

        private void Update()
        {
            transform.position = parent.position + location;
        }
    }
}
