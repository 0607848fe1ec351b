/*
 * Displays one warp destination: SetSite stores the site, shows its name, and picks an icon by
 * site type; GetSite returns the stored site to the warp button.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Welnolor.Stars
{
    public class WarpPad : MonoBehaviour
    {
        /// <summary>
        /// Needs four entries, indexed by the switch below.
        /// </summary>
        public Sprite[] icons; //图标sprite
        public Image icon; //图标组件
        public Text title; //文字组件
        private Site target; //传送到的站点

        /// <summary>
        /// 传入目标站点的信息来填充界面。
        /// </summary>
        public void SetSite(Site site)
        {
            target = site;
            switch (site.type)
            {
                // Icons follow Combat, StarGate, Relic, Shop, which is not the SiteType
                // declaration order.
                case SiteType.Combat:
                    icon.overrideSprite = icons[0];
                    break;
                case SiteType.StarGate:
                    icon.overrideSprite = icons[1];
                    break;
                case SiteType.Relic:
                    icon.overrideSprite = icons[2];
                    break;
                case SiteType.Shop:
                    icon.overrideSprite = icons[3];
                    break;
            }

            title.text = site.hname;
        }

        public Site GetSite()
        {
            return target;
        }

    }
}
