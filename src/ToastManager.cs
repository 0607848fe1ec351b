/*
 * Caps the toasts under this object by destroying the first child whenever more than five exist.
 */
using UnityEngine;

namespace Welnolor.Stars
{
    /// <summary>
    /// 弹出文本的管理器。
    /// </summary>
    public class ToastManager : MonoBehaviour
    {
        private void Update()
        {
            // 如果子物体长度大于5，将最早加入进去的一个弹出文本移除
            if (transform.childCount > 5)
            {
                // Only one child is removed per frame, so with eight children the count falls back
                // to five over three frames.
                Destroy(transform.GetChild(0).gameObject);
            }
        }
    }
}
