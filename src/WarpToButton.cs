/*
 * Flies the player to the site held by its WarpPad when clicked. The click locks player movement,
 * closes the warp list and calls OnDisableWarp. A coroutine then plays the warp sound, turns off
 * the player's collider, turns the player to face the site, and moves it there in two easing
 * phases. At the end, movement and the collider come back, and OnEnableWarp is called unless the
 * site is a Combat site.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Welnolor.Stars
{
    /// <summary>
    /// 传送到指定站点的按钮。
    /// </summary>
    public class WarpToButton : HButton
    {
        public WarpPad pad; //按钮内容
        public AudioClip wrapClip;

        private Player player; //玩家


        protected override void Start()
        {
            base.Start();
            player = Player.current;
        }

        /// <summary>
        /// 单击按钮启用传送的协程。
        /// </summary>
        public override void OnPointerClick(PointerEventData eventData)
        {
            base.OnPointerClick(eventData);

            if (PauseManager.GetState())
            {
                return;
            }

            // With no site set, the click only plays the sound.
            if (pad.GetSite() != null)
            {
                player.moveable = false;
                WarpList.current.SwitchState(false);
                player.OnDisableWarp();
                StartCoroutine(_Warp());
            }
        }

        /// <summary>
        /// 传送的协程。
        /// </summary>
        private System.Collections.IEnumerator _Warp()
        {
            // 需要传送到的目标
            Transform siteT = pad.GetSite().transform;

            Site site = pad.GetSite();

            // 计算玩家所转角度与目标位置和自身位置连线的夹角
            float deltaZ = GetAngle(Mathf.Abs(player.transform.eulerAngles.z - Vector2.SignedAngle(Vector2.up, siteT.position - player.transform.position)));
            // Fetches the AudioSource again and swaps in the warp clip; the base click handler
            // sets the normal clip back on the next click.
            source = GetComponent<AudioSource>();

            source.clip = wrapClip;
            source.Play();

            // The collider stays off for the whole flight, from before the turn until arrival.
            player.GetComponent<Collider2D>().enabled = false;

            #region 调整朝向
            // 如果玩家方向与该角度夹角大于1度则调整朝向
            while (deltaZ > 1 && deltaZ < 359)
            {
                // 等待固定时间
                yield return new WaitForFixedUpdate();

                // 旋转并刷新夹角数值
                player.RotateTo(Vector2.SignedAngle(Vector2.up, siteT.position - player.transform.position));
                // eulerAngles.z lies in 0..360 while SignedAngle gives -180..180. A heading of 350
                // against a bearing of -10 differs by 360, which GetAngle leaves as 360 and the
                // loop treats as aligned. A heading of 10 against -10 gives 20 and keeps turning.
                deltaZ = GetAngle(Mathf.Abs(player.transform.eulerAngles.z - Vector2.SignedAngle(Vector2.up, siteT.position - player.transform.position)));
            }
            #endregion

            #region 加载曲线
            //看距离跳线移动速度
            while (Vector2.Distance(player.transform.position, siteT.position) > 150)
            {
                yield return 0;
                // Beyond 150 units, each frame covers 0.5% of the remaining distance: from 1000
                // units away, the first step is 5 units.
                player.transform.position = Vector3.Lerp(player.transform.position, siteT.position, 0.005f);
            }

            while (Vector2.Distance(player.transform.position, siteT.position) <= 150 && Vector2.Distance(player.transform.position, siteT.position) > 2)
            {
                yield return 0;
                // Inside 150 units, the fraction rises to 5% per frame until within 2 units. The
                // player stays where this loop stops and is not snapped onto the site.
                player.transform.position = Vector3.Lerp(player.transform.position, siteT.position, 0.05f);
            }
            #endregion

            player.moveable = true;

            player.GetComponent<Collider2D>().enabled = true;


            // Warping is re-enabled on arrival everywhere except Combat sites.
            if (site.type != SiteType.Combat)
            {
                player.OnEnableWarp();
            }
        }

        /// <summary>
        /// 获取z轴角度。
        /// </summary>
        private float GetAngle(float z)
        {
            // Folds by whole turns until within -360..360: 725 becomes 365 and then 5, while
            // exactly 360 is returned unchanged.
            if (z > 360f)
            {
                return GetAngle(z - 360f);
            }
            if (z < -360f)
            {
                return GetAngle(z + 360f);
            }

            return z;
        }
    }
}
