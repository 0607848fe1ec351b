/*
 * Switches the locked target to a "Shootable" collider within the turret's range that is not the
 * current target.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Welnolor.Stars
{
    public class SwitchTargetButton : HButton
    {
        Player player;

        protected override void Start()
        {
            base.Start();
            player = Player.current;

        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            base.OnPointerClick(eventData);
            // Picks the first match in OverlapCircleAll's order, not the nearest one; with no
            // other match the target stays.
            foreach(Collider2D i in Physics2D.OverlapCircleAll(player.transform.position, player.turret.GetRange(), LayerMask.GetMask("Main")))
            {
                if(i.transform.CompareTag("Shootable") && i.transform != EnemyInfoPanel.GetTargetTransform())
                {
                    EnemyInfoPanel.SetTarget(i.GetComponent<AttackableItem>());
                    return;
                }
            }
        }
    }

}
