/*
 * A popup text that counts down fixed-update ticks from 90, then plays a fade-out clip and
 * destroys itself. MakeText only sets the text and does not restart the countdown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Welnolor.Stars
{
    /// <summary>
    /// 弹出文本。
    /// </summary>
    public class Toast : MonoBehaviour
    {
        public Text text; //显示文本
        public Animation ani; //动画控制器

        private void Start()
        {
            StartCoroutine(Count());
        }

        /// <summary>
        /// 计时并在时间到时消失的协程。
        /// </summary>
        private IEnumerator Count()
        {
            // One tick per fixed step; with a 0.02 s fixed step, 90 ticks last 1.8 s.
            while(counter > 0)
            {
                counter--;
                yield return new WaitForFixedUpdate();
            }
            ani.Play("Toast_FadeOut");
            yield return new WaitForSeconds(ani["Toast_FadeOut"].length);
            // The object is destroyed only after the whole fade clip has played.
            Destroy(gameObject);
        }

        /// <summary>
        /// 制作弹出文本。
        /// </summary>
        /// <param name="text">需要显示的文字</param>
        public void MakeText(string text)
        {
            this.text.text = text;
        }

        /// <summary>
        /// 长度。
/// </summary>
        public const int length = 90;

/// <summary>
/// 计时器。
/// </summary>
    private int counter = length;
    }
}
