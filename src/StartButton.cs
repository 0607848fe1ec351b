/*
 * Main-menu start button: a click plays the click sound, hides the menu, and switches scene 0.3 s
 * later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Welnolor.Stars
{
    /// <summary>
    /// 开始游戏按钮。
    /// </summary>
    public class StartButton : HButton
    {
        public MainMenu menu; //主菜单
        public SceneChanger changer; //场景切换器

        public override void OnPointerClick(PointerEventData eventData)
        {
            // The base pause check only skips the sound; the hide and scene change run regardless.
            base.OnPointerClick(eventData);

            menu.Hide();
            StartCoroutine(ChangeScene());
        }

        /// <summary>
        /// 切换场景的协程。
        /// </summary>
        private IEnumerator ChangeScene()
        {
            // The delay lets the menu's hide animation start before the scene changes.
            yield return new WaitForSeconds(0.3f);
            changer.Change();
        }
    }
}
