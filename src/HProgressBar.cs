/*
 * Draws a bar whose fill eases toward a target fraction. Callers set value, and a per-frame
 * coroutine started from Start clamps it to 0..1, moves the shown fraction toward it, and sizes
 * the fill along one axis. Start waits one frame before reading the bar length and starting the
 * loop.
 */
using UnityEngine;

namespace Welnolor.Stars
{
    /// <summary>
    /// UI 进度条物体。
    /// </summary>
    public class HProgressBar : MonoBehaviour
    {
        public RectTransform bar; //Bar的Transform
        public RectTransform fill; //Fill的Transform
        public float value; //填充大小
        /// <summary>
        /// Gap below which the shown fraction jumps straight to the target instead of easing.
        /// </summary>
        public float limit;
        public bool isVertical; //是否为竖直方向

        /// <summary>
        /// Read once, so a bar resized after that first frame keeps its old length.
        /// </summary>
        private float _length; //条的长度
        private float _last;

        protected virtual System.Collections.IEnumerator Start()
        {
            yield return 0;

            _length = isVertical ? bar.rect.height : bar.rect.width;
            _last = value;

            StartCoroutine(UpdateVal());
        }

        /// <summary>
        /// 更新进度条的协程。
        /// </summary>
        protected virtual System.Collections.IEnumerator UpdateVal()
        {
            while (gameObject != null)
            {
                yield return 0;

                // Values outside 0..1 are clamped in place, so GetValue later returns the clamped
                // number.
                if (value > 1f)
                {
                    value = 1f;
                }
                if (value < 0)
                {
                    value = 0;
                }

                // With limit 0.01, _last 1 and value 0.5, the bar shows 0.95, then 0.905, and so
                // on, and jumps to 0.5 once the gap drops below 0.01.
                if (Mathf.Abs(_last - value) < limit)
                {
                    _last = value;
                }
                else
                {
                    _last = Mathf.Lerp(_last, value, 0.1f);
                }

                // Only the chosen axis gets a size; a 200-long horizontal bar at 0.5 gets
                // sizeDelta (100, 0).
                fill.sizeDelta = (isVertical ? Vector2.up : Vector2.right) * _last * _length;
            }

            yield break;
        }

        /// <summary>
        /// 设置目标进度。
        /// </summary>
        public void SetValue(float amount)
        {
            value = amount;
        }

        /// <summary>
        /// 获取进度。
        /// </summary>
        public float GetValue()
        {
            return value;
        }
    }
}
