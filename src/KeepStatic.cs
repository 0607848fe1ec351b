/*
 * Resets the world rotation to identity every frame, cancelling any rotation inherited from
 * parents.
 */
using UnityEngine;

namespace Welnolor.Stars
{
    /// <summary>
    /// 绑定到物体上可使物体一直保持不旋转。
    /// </summary>
    public class KeepStatic : MonoBehaviour
    {
        private void Update()
        {
            transform.rotation = Quaternion.identity;
        }
    }
}
