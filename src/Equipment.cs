using UnityEngine;

namespace Welnolor.Stars {
    /// <summary>
    /// Usable ship gear. It is a plain object, so it borrows the ship for coroutines and the ship's
    /// EquipmentEffect child for its visuals.
    /// </summary>
    public class Equipment : Item, IReloadable {
        /// <summary>
        /// 装备动画
        /// </summary>
        public Animation ani;
        /// <summary>
        /// 装备贴图
        /// </summary>
        public Sprite effectImg;
        /// <summary>
        /// 所有者
        /// </summary>
        public Spaceship ship;
        /// <summary>
        /// 装备冷却
        /// </summary>
        public float speed;
        /// <summary>
        /// 装备类型
        /// </summary>
        public EquipmentType type;
        /// <summary>
        /// 消耗
        /// </summary>
        public float cost;
        /// <summary>
        /// 冷却计数
        /// </summary>
        protected float coolDown;
        /// <summary>
        /// 贴图渲染器
        /// </summary>
        protected SpriteRenderer r;
        /// <summary>
        /// 冷却锁
        /// </summary>
        protected bool isReloading;

        /// <summary>
        /// Does nothing while cooling down or when energy is below cost; otherwise it shows the
        /// effect sprite and pays the cost. Returns whether it was used.
        /// </summary>
        public virtual bool OnUse() {
            if (isReloading)
                return false;
            if (ship.energy < cost)
                return false;
            r.sprite = effectImg;
            ship.energy -= cost;
            return true;
        }

        /// <summary>
        /// Share of the cooldown that has passed: 1 when ready and 0 just after use. speed 6 with
        /// coolDown 3 gives 0.5; speed must not be 0.
        /// </summary>
        public override float GetState() {
            return (speed - coolDown) / speed;
        }

        public void OnReload(float amount) {
            coolDown -= amount;
            if (coolDown <= 0) {
                isReloading = false;
            }
        }

        public bool GetReloading() {
            return isReloading;
        }

        /// <summary>
        /// The ship needs an Effects/EquipmentEffect child with a SpriteRenderer and an Animation.
        /// Constructors call this last, after ship is set.
        /// </summary>
        protected void OnCreate() {
            r = ship.transform.Find("Effects").Find("EquipmentEffect").GetComponent<SpriteRenderer>();
            ani = r.GetComponent<Animation>();
        }

        protected Sprite LoadEffect(string name) {
            return Resources.Load<Sprite>("Texture/Item/Equipment/Effect/" + name);
        }

        protected override Sprite LoadIcon(string name) {
            return Resources.Load<Sprite>("Texture/Item/Equipment/Icon/" + name);
        }

        /// <summary>
        /// 保持显示转角不变
        /// </summary>
        public void KeepDisplay() {
            r.transform.localRotation = new Quaternion(0, 0, -ship.transform.rotation.z, ship.transform.rotation.w);
        }

        /// <summary>
        /// OnCreate does not run again here, so r and ani still belong to the ship they were
        /// created for.
        /// </summary>
        public void SetOwner(Spaceship ship) {
            this.ship = ship;
        }
    }
}
