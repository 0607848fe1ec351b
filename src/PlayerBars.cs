/*
 * Copies the player's hit-point, shelter and energy percentages into three progress bars every
 * frame, which then ease toward them.
 */
using System.Collections;
using UnityEngine;

namespace Welnolor.Stars
{
    /// <summary>
    /// 血量、护盾量、能量条。
    /// </summary>
    public class PlayerBars : MonoBehaviour
    {
        public HProgressBar hpBar; //血量条
        public HProgressBar shelterBar; //护盾量条
        public HProgressBar energyBar; //能量条


        protected void Start()
        {
            StartCoroutine(UpdateInfo());
        }
            

        /// <summary>
        /// 更新进度条的协程。
        /// </summary>
        private IEnumerator UpdateInfo()
        {
            // Waits one frame before caching Player.current, which is read once and never
            // refreshed.
            yield return 0;
            Player p = Player.current;
            while (gameObject != null)
            {
                yield return 0;

                hpBar.SetValue(p.GetPercentHP());
                shelterBar.SetValue(p.GetPercentShelter());
                energyBar.SetValue(p.GetPercentEnergy());
            }

            yield break;
        }
    }
}
