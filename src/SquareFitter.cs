/*
 * Makes a RectTransform square, sized once in Start. Anchored at a point, it becomes a square
 * whose side is a fraction of the screen height or width. With split anchors, the rect's measured
 * height or width is written into one sizeDelta component and the other is zeroed.
 */
using UnityEngine;

namespace Welnolor.Stars
{
    /// <summary>
    /// 正方形自适应生成器。
    /// </summary>
    public class SquareFitter : MonoBehaviour
    {
        public RectTransform rtf; //Rect Transform组件
        public bool isVertical; //参照宽/长
        public float percent; //占比

        private void Start()
        {
            // Taken before any change, so the split-anchor case uses the original size.
            Rect rect = rtf.rect;

            // 如果该物体自适应，则略过自适应
            if (!rtf.anchorMax.Equals(rtf.anchorMin))
            {
                if (isVertical)
                {
                    rtf.sizeDelta = new Vector2(rect.height, 0f);
                }
                else
                {
                    rtf.sizeDelta = new Vector2(0f, rect.width);
                }
                return;
            }

            if (isVertical)
            {
                // On a 1080-high screen with percent 0.25, the square is 270 by 270.
                rtf.sizeDelta = new Vector2(Screen.height * percent, Screen.height * percent);
            }
            else
            {
                rtf.sizeDelta = new Vector2(Screen.width * percent, Screen.width * percent);
            }
        }
    }
}
