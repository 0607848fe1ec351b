/*
 * Shows the stats of one selected target in a UI panel. Static calls set or clear the target. Each
 * frame, Update plays an appear or disappear animation when the target comes or goes, then copies
 * the hit-point and shelter percentages into the bars. Every static method goes through the single
 * instance stored in Start, so none of them may run before that Start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Welnolor.Stars
{
    /// <summary>
    /// 敌人属性UI面板。
    /// </summary>
    class EnemyInfoPanel : MonoBehaviour
    {
        [HideInInspector]
        public AttackableItem target; //敌人物体
        public Image icon; //敌人图标
        public Text hName; //敌人名称
        public HProgressBar hpBar, shelterBar, energyBar;

        /// <summary>
        /// Makes each appear or disappear animation play once per change instead of every frame.
        /// </summary>
        private bool _isShown; //当前UI是否已经展示
        private static EnemyInfoPanel _panel; //实例
        private Animation ani;

        private void Start()
        {
            _panel = this;
            ani = GetComponent<Animation>();
        }

        private void Update()
        {
            // With no target the bars keep their last values and are not updated.
            if (target == null)
            {
                if (_isShown)
                {
                    ani.Play("EIP_Disappear");
                    _isShown = false;
                }
                return;
            }

            if (!_isShown)
            {
                ani.Play("EIP_Appear");
                _isShown = true;
            }

            hpBar.SetValue(target.GetPercentHP());
            shelterBar.SetValue(target.GetPercentShelter());

            // Only Spaceship targets have energy; any other target sets the energy bar to zero.
            if (target is Spaceship)
            {
                energyBar.SetValue((target as Spaceship).GetPercentEnergy());
                return;
            }
            energyBar.SetValue(0);

        }

        /// <summary>
        /// 设定当前信息界面展示的敌人目标
        /// </summary>
        public static void SetTarget(AttackableItem ship)
        {
            // Clearing leaves the old name and icon in place; the panel hides through Update on
            // the next frame.
            if (ship == null)
            {
                _panel.target = null;
                return;
            }

            _panel.target = ship;
            _panel.hName.text = ship.hname;
            // The target must carry a SpriteRenderer, whose sprite becomes the icon.
            _panel.icon.overrideSprite = ship.GetComponent<SpriteRenderer>().sprite;
        }

        /// <summary>
        /// 获取当前targetlock的物体的Transform组件。
        /// </summary>
        public static Transform GetTargetTransform()
        {
            if (_panel.target != null)
            {
                return _panel.target.transform;
            }
            return null;
        }

        public static bool HasTarget()
        {
            return _panel.target != null;
        }

        public static AttackableItem GetTarget()
        {
            return _panel.target;
        }
    }
}
