/*
 * Shows and hides the title and start button of the main menu. Start turns them on without
 * animation. Show and Hide run one coroutine that plays the matching appear or disappear clips
 * and, after the title clip ends, sets both to the requested state. The menu's own object stays
 * active after Hide; only the title and button are switched off.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Welnolor.Stars
{
    /// <summary>
    /// 主菜单界面。
    /// </summary>
    public class MainMenu : MonoBehaviour
    {
        public Animation titleAni; //标题动画控制器
        public Animation startBtnAni; //开始按钮动画控制器
        public CanvasGroup group; //画布


        private void Start()
        {
            SetAllActiveDirectly(true);
        }


        /// <summary>
        /// 显示主菜单。
        /// </summary>
        public void Show()
        {
            gameObject.SetActive(true);

            StartCoroutine(SetAllActive(true));

        }

        /// <summary>
        /// 隐藏主菜单。
        /// </summary>
        public void Hide()
        {
            StartCoroutine(SetAllActive(false));
        }

        #region 协程

        /// <summary>
        /// 显示隐藏主菜单的协程。
        /// </summary>
        /// <param name="flag">True 为显示，false为隐藏</param>
        private IEnumerator SetAllActive(bool flag)
        {
            // Both children are switched on before playing, so a disappear clip can play on them
            // even if they were hidden.
            gameObject.SetActive(true);
            string titleAniName = flag ? "Title_Appear" : "Title_Disappear";
            string btnAniName = flag ? "StartBtn_Appear" : "StartBtn_Disappear";

            titleAni.gameObject.SetActive(true);
            startBtnAni.gameObject.SetActive(true);

            titleAni.Play(titleAniName);
            startBtnAni.Play(btnAniName);

            // Only the title clip's length is awaited, so the button is switched off at that
            // moment whatever its own clip's length.
            yield return new WaitForSeconds(titleAni[titleAniName].length);

            titleAni.gameObject.SetActive(flag);
            startBtnAni.gameObject.SetActive(flag);
        }

        #endregion 

        /// <summary>
        /// 直接设置菜单显示与否。
        /// </summary>
        public void SetAllActiveDirectly(bool b)
        {
            titleAni.gameObject.SetActive(b);
            startBtnAni.gameObject.SetActive(b);
        }
    }
}
