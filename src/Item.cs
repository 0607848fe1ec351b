/*
 * Base for items. It holds a display name and icon, loads sprites from Resources, and maps an
 * ItemType to a new instance bound to an owner ship. Equipment overrides icon loading and
 * GetState.
 */
using UnityEngine;

namespace Welnolor.Stars {
    /// <summary>
    /// 道具基类
    /// </summary>
    public class Item {
        /// <summary>
        /// 道具名称
        /// </summary>
        public string Hname;
        public Sprite icon;
        /// <summary>
        /// 加载贴图
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        protected virtual Sprite LoadIcon(string name) {
            // The base version loads by bare name from the Resources root; Equipment adds its own
            // folder prefix.
            return Resources.Load<Sprite>(name);
        }
        /// <summary>
        /// 获取道具状态
        /// </summary>
        /// <returns></returns>
        public virtual float GetState() {
            // Items without a state report 0; Equipment reports its cooldown progress, which is 0
            // right after use and rises toward 1.
            return 0;
        }
        /// <summary>
        /// 根据道具类型返回道具实例
        /// </summary>
        /// <param name="type"></param>
        /// <param name="owner"></param>
        /// <returns></returns>
        public static Item GetItem(ItemType type, Spaceship owner) {
            // Each call builds a fresh instance. The equipment constructors shown read
            // owner.transform in OnCreate, so owner must be non-null for those types.
            switch (type) {
                case ItemType.RG1:
                    return new RG1(owner);
                case ItemType.RG2:
                    return new RG2(owner);
                case ItemType.L1:
                    return new L1(owner);
                case ItemType.L2:
                    return new L2(owner);
                case ItemType.Bomber1:
                    return new Bomber1(owner);
                case ItemType.Bomber2:
                    return new Bomber2(owner);
                case ItemType.SG1:
                    // SG1 and SG2 map to the Rescuer shield rechargers, and ER1 and ER2 map to the
                    // ChargePal energy regainers.
                    return new Rescuer1(owner);
                case ItemType.SG2:
                    return new Rescuer2(owner);
                case ItemType.ER1:
                    return new ChargePal1(owner);
                case ItemType.ER2:
                    return new ChargePal2(owner);
                case ItemType.AR1:
                    return new AR1(owner);
                case ItemType.AR2:
                    return new AR2(owner);
                default:
                    // Unlisted types yield null, which callers such as CombatSite pass straight to
                    // SetItem.
                    return null;
            }
        }
    }
}
