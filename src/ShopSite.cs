/*
 * Shop site. On Start it places count shop objects in a row, each given a different randomly
 * chosen ShopItem from items.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Welnolor.Stars {
    /// <summary>
    /// Serializable so that the items array shows in the Inspector.
    /// </summary>
    [System.Serializable]
    public class ShopItem {
        /// <summary>
        /// 出售道具
        /// </summary>
        public ItemType item;
        /// <summary>
        /// 道具价格下限
        /// </summary>
        public float minMoney;
        /// <summary>
        /// 道具价格上限
        /// </summary>
        public float maxMoney;
        /// <summary>
        /// 道具价格
        /// </summary>
        [HideInInspector]
        public float money;
    }
    public class ShopSite : Site {
        /// <summary>
        /// 商店预制体
        /// </summary>
        public GameObject shop;
        /// <summary>
        /// 商品列表
        /// </summary>
        public ShopItem[] items;
        /// <summary>
        /// 出售道具的数量
        /// </summary>
        public int count;
        /// <summary>
        /// 生成起始位置
        /// </summary>
        public Vector3 startLocation;
        /// <summary>
        /// 商店间距
        /// </summary>
        public float devide;
        /// <summary>
        /// Indices already handed out during Start, used to keep each shop's item distinct.
        /// </summary>
        private List<int> list;
        protected override void Start() {
            list = new List<int>();
            for(int i = 0; i < count;i++) {
                Instantiate(shop, transform.position + startLocation, Quaternion.identity).GetComponent<Shop>().item = items[FindNumber()];
                // The field itself is shifted, so shops sit devide apart: startLocation (-4,0,0)
                // with devide 4 and count 3 places them at x -4, 0 and 4 from the site.
                startLocation += Vector3.right * devide;
            }
        }
        private int FindNumber() {
            // Redraws until an unused index comes up, so count must not exceed items.Length, or no
            // unused index would remain.
            int number = Random.Range(0, items.Length);
            if (!list.Contains(number)) {
                list.Add(number);
                return number;
            }
            return FindNumber();
        }
    }
}
