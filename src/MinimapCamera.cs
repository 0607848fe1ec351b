/*
 * Publishes the minimap camera through a static field set in Awake, for MinimapCanva to read in
 * its Start.
 */
using UnityEngine;

namespace Welnolor.Stars
{
    // 小地图摄像机，获取实例，设置参数。
    public class MinimapCamera : MonoBehaviour
    {
        public static Camera current;


        private void Awake()
        {
            current = GetComponent<Camera>();
        }

    }
}
