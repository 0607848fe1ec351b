/*
 * A station that turns player energy into hp. Each use spends `cost` energy and adds `amount`, for
 * at most `useTime` uses. After the last use it shows the `broken` sprite and turns on `effect`
 * for 2 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Welnolor.Stars
{
    public class RepairShop : InteractiveStructure
    {
        public FloatText text;
        public float cost;
        public float amount;
        public int useTime;
        public Sprite broken;
        public GameObject effect;
        int used;

        public override void OnInteract()
        {
            // The energy check comes first, so at low energy the energy message shows even when
            // the shop is used up.
            if(player.energy < cost)
            {
                text.ShowText("能量不足", 1);
                return;
            }

            if(used >= useTime)
            {
                text.ShowText("系统已瘫痪", 1);
                return;
            }
            // With cost 10, amount 20 and useTime 3: three uses give +60 hp for 30 energy, and a
            // fourth attempt is refused.
            player.hp += amount;
            player.energy -= cost;

            used++;
            text.ShowText("修复成功", 1);
            // Checked right after the increment, so the break happens on the final successful use.
            if(used >= useTime)
            {
                GetComponent<SpriteRenderer>().sprite = broken;
                StartCoroutine(_Break());
            }

        }

        IEnumerator _Break()
        {
            effect.gameObject.SetActive(true);
            yield return new WaitForSeconds(2f);
            effect.gameObject.SetActive(false);
        }

        protected override void OnTriggerEnter2D(Collider2D other)
        {
            base.OnTriggerEnter2D(other);
            // The price text shows for any collider that enters, while the base class shows the
            // button only for the player's layer.
            text.ShowText(cost + "GJ能量 -> " + amount + " 护甲", 2);
        }
    }

}
