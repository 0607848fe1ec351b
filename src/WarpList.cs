/*
 * The warp list panel. SwitchState shows or hides it through animation coroutines, only when the
 * requested state differs from the current one. CreateWarpPad and ClearWarpPad fill and empty a
 * container with pad objects built from a template. The static current set in Awake lets buttons
 * reach it.
 */
using System.Collections;
using UnityEngine;

namespace Welnolor.Stars
{
    /// <summary>
    /// 传送列表。
    /// </summary>
    public class WarpList : MonoBehaviour
    {
        /// <summary>
        /// 当前实例。
        /// </summary>
        public static WarpList current;
        public GameObject container; //含有组件的游戏对象
        public GameObject warpPad; //传送按钮模板

        private Animation ani;
        private Player player;
        /// <summary>
        /// Mirrors whether the list is shown, and lets repeated requests be ignored without
        /// restarting an animation.
        /// </summary>
        private bool currentState; //当前状态

        private void Awake()
        {
            current = this;
        }

        private void Start()
        {
            player = Player.current;
            ani = GetComponent<Animation>();
            // The list counts as shown at start only if its x scale is exactly 1.
            currentState = transform.localScale.x == 1;
        }

        /// <summary>
        /// 切换状态。False为隐藏，true为显示。
        /// </summary>
        public void SwitchState(bool to)
        {
            if (to && !currentState)
            {
                // The state is stored before the animation runs, so a second call during the clip
                // sees the new state.
                currentState = to;
                StartCoroutine(_Show());
            }
            else if (!to && currentState)
            {
                currentState = to;
                StartCoroutine(_Hide());
            }
        }

        /// <summary>
        /// 显示传送列表的协程。
        /// </summary>
        private System.Collections.IEnumerator _Show()
        {
            gameObject.SetActive(true);
            ani.Play("WarpList_Show");
            yield return new WaitForSeconds(ani["WarpList_Show"].length);
        }

        /// <summary>
        /// 隐藏传送列表的协程。
        /// </summary>
        private System.Collections.IEnumerator _Hide()
        {
            ani.Play("WarpList_Hide");
            yield return new WaitForSeconds(ani["WarpList_Hide"].length);

            gameObject.SetActive(true);
        }

        /// <summary>
        /// 创建传送按钮。
        /// </summary>
        public void CreateWarpPad(Site site)
        {
            GameObject target = Instantiate(warpPad, container.transform);

            // The template must have a WarpPad component, which receives the site.
            target.GetComponent<WarpPad>().SetSite(site);
        }

        /// <summary>
        /// 清空当前所有传送按钮。
        /// </summary>
        public void ClearWarpPad()
        {
            // Destroy takes effect at the end of the frame, so the child count stays the same
            // while this loop runs and every child is reached.
            for (int i = 0; i < container.transform.childCount; i++)
            {
                Destroy(container.transform.GetChild(i).gameObject);
            }
        }


    }
}
