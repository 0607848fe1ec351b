/*
 * Shows a piece of 3D text for a set time. The text floats in, stays for the given seconds, floats
 * out, and is then cleared and switched off. A new ShowText call cancels any display still
 * running, so timing always restarts from the newest call.
 */
using System.Collections;
using UnityEngine;

namespace Welnolor.Stars
{
    /// <summary>
    /// 浮空字幕。
    /// </summary>
    public class FloatText : MonoBehaviour
    {
        protected TextMesh text; //文字组件
        protected Animation ani; //动画控制器

        private void Awake()
        {
            text = GetComponent<TextMesh>();
            ani = GetComponent<Animation>();

        }

        /// <summary>
        /// 显示一定时长的字幕。
        /// </summary>
        public void ShowText(string text, float time)
        {
            StopAllCoroutines();
            // The object is activated before StartCoroutine, because Unity cannot start a
            // coroutine on an inactive object.
            gameObject.SetActive(true);
            this.text.text = text;
            StartCoroutine(_Show(time));
        }

        /// <summary>
        /// 显示字幕的协程。
        /// </summary>
        private System.Collections.IEnumerator _Show(float time)
        {
            ani.Play("3DText_FloatIn");
            // Total visible time is the FloatIn clip length plus time plus the FloatOut clip
            // length.
            yield return new WaitForSeconds(ani["3DText_FloatIn"].length);
            yield return new WaitForSeconds(time);
            ani.Play("3DText_FloatOut");
            yield return new WaitForSeconds(ani["3DText_FloatOut"].length);
            text.text = "";
            gameObject.SetActive(false);
        }
    }
}
