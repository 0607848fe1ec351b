/*
 * Sets a RectTransform's size once from screen size. Each axis uses either the screen width or the
 * screen height times its percent, or keeps its current size. The axes are independent, so the
 * width can follow the screen height.
 */
using UnityEngine;

namespace Welnolor.Stars
{
    /// <summary>
    /// 特殊自适应形状生成器。
    /// </summary>
    public class SpecialFitter : MonoBehaviour
    {
        public RectTransform rtf;
        public FitType horizontalType, verticalType;
        public float horizontalPercent, verticalPercent;

        /// <summary>
        /// Names which screen dimension feeds an axis, not which axis is being set.
        /// </summary>
        public enum FitType
        {
            Horizontal, Vertical, None
        }

        private void Start()
        {
            Vector2 v = new Vector2();

            switch (horizontalType)
            {
                case FitType.Horizontal:
                    v.x = Screen.width * horizontalPercent;
                    break;
                case FitType.Vertical:
                    // A Vertical horizontal type with percent 0.2 on a 1080-high screen gives a
                    // width of 216.
                    v.x = Screen.height * horizontalPercent;
                    break;
                case FitType.None:
                    v.x = rtf.sizeDelta.x;
                    break;
            }

            switch (verticalType)
            {
                case FitType.Horizontal:
                    v.y = Screen.width * verticalPercent;
                    break;
                case FitType.Vertical:
                    v.y = Screen.height * verticalPercent;
                    break;
                case FitType.None:
                    v.y = rtf.sizeDelta.y;
                    break;
            }

            // Applied once; later screen changes are not followed.
            rtf.sizeDelta = v;
        }
    }
}
