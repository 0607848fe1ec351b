/*
 * Zeroes the sizeDelta in Awake, so the rect exactly spans its anchors.
 */
using UnityEngine;

namespace Welnolor.Stars
{
    class SingleAreaFitter : MonoBehaviour
    {
        public RectTransform rtf;

        private void Awake()
        {
            rtf.sizeDelta = Vector2.zero;
        }
    }
}
