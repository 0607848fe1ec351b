/*
 * Button that toggles the warp list. The flag field drives both the list's state and, each frame,
 * the button sprite. Show and Hide fade the button with animations inherited from HButton, and
 * Hide also closes the list. WarpList.current and Player.current are read in Start, after every
 * Awake has published the statics.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Welnolor.Stars
{
    /// <summary>
    /// 传送按钮。
    /// </summary>
    public class WarpButton : HButton
    {
        public static WarpButton current;
        public Sprite normalImg, chosenImg; //用于切换状态的图片

        private WarpList list; //列表
        private Player player; //玩家
        private Image image; //图片组件
        /// <summary>
        /// True shows the chosen sprite; the click toggles it along with the list.
        /// </summary>
        private bool flag; //切换状态依赖的flag


        private void Awake()
        {
            current = this;
        }

        protected override void Start()
        {
            base.Start();
            flag = false;

            list = WarpList.current;
            player = Player.current;
            image = GetComponent<Image>();

        }

        private void Update()
        {
            // Reapplied every frame, so the sprite always reflects flag.
            if (flag)
            {
                image.overrideSprite = chosenImg;
            }
            else
            {
                image.overrideSprite = normalImg;
            }
        }

        /// <summary>
        /// 单击时切换传送列表状态。
        /// </summary>
        public override void OnPointerClick(PointerEventData eventData)
        {
            base.OnPointerClick(eventData);

            // Checked again because the base handler's early return does not stop this override.
            if (PauseManager.GetState())
            {
                return;
            }

            flag = !flag;
            // The list ignores a request for the state it is already in.
            list.SwitchState(flag);
        }

        /// <summary>
        /// 显示传送按钮。
        /// </summary>
        public void Show()
        {
            // Resets to the normal sprite, matching a closed list.
            flag = false;
            StartCoroutine(_Show());
        }

        /// <summary>
        /// 隐藏传送按钮。
        /// </summary>
        public void Hide()
        {
            flag = true;
            list.SwitchState(false);
            StartCoroutine(_Hide());
        }

        /// <summary>
        /// 显示传送按钮的协程。
        /// </summary>
        private System.Collections.IEnumerator _Show()
        {
            gameObject.SetActive(true);
            ani.Play("WarpBtn_FadeIn");
            yield return new WaitForSeconds(ani["WarpBtn_FadeIn"].length);
        }

        /// <summary>
        /// 隐藏传送按钮的协程。
        /// </summary>
        private System.Collections.IEnumerator _Hide()
        {
            ani.Play("WarpBtn_FadeOut");
            yield return new WaitForSeconds(ani["WarpBtn_FadeOut"].length);

            gameObject.SetActive(true);
        }
    }
}
