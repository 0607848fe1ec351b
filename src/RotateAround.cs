/*
 * Spins this object around its local up axis at speed degrees per second, scaled by frame time.
 */
using UnityEngine;

namespace Welnolor.Stars
{
    /// <summary>
    /// 绑定到物体上实现物体自动旋转。
    /// </summary>
    public class RotateAround : MonoBehaviour
    {
        public float speed;

        private void Update()
        {
            // 该物体绕向上的轴旋转
            transform.Rotate(Vector3.up, speed * Time.deltaTime);
        }
    }
}
