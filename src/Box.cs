/*
 * A pickup that holds an item or money. Interacting with a weapon box swaps the player's weapon
 * and drops the old one as a new box. Interacting with an equipment box switches equipment-edit
 * mode on or off and keeps the box. In every other case the box pays out its money and is
 * destroyed. Entering the trigger shows the item's name, and leaving it cancels edit mode.
 */
using UnityEngine;

namespace Welnolor.Stars
{
    public class Box : InteractiveStructure
    {

        [HideInInspector] public Item item;
        [HideInInspector] public float money;

        public FloatText text;

        protected override void Start()
        {
            base.Start();

            if (item != null)
            {
                // The button shows the item's icon, or the box's own img when it holds no item.
                btn.img.overrideSprite = item?.icon;
            }
            else
            {
                btn.img.overrideSprite = img;
            }
        }

        public override void OnInteract()
        {
            if (item != null)
            {
                if (item is Weapon)
                {
                    Weapon w = (Weapon)item;
                    if (player.turret.GetWeapon() != null)
                    {
                        // Clones this box at the player's position and relabels the copy with the
                        // replaced weapon and zero money, so the old weapon stays collectable.
                        GameObject g = Instantiate(gameObject, player.transform.position, Quaternion.identity);
                        g.GetComponent<Box>().SetItemAndMoney(player.turret.GetWeapon(), 0);
                    }
                    player.turret.SetWeapon(w);
                    player.SetWeapon(w, player.GetWeaponCode());
                    WeaponSwicher.current.Refresh();
                }
                else if (item is Equipment)
                {
                    if (!player.isEditingEquipment)
                    {
                        // Global.change records this box as the one being edited.
                        Global.change = this;
                        player.isEditingEquipment = true;
                        StopAllCoroutines();
                        EditSign.current.SetActive(true);
                    }
                    else
                    {
                        player.isEditingEquipment = false;
                        EditSign.current.SetActive(false);
                    }
                    // Only the equipment branch returns early; a weapon swap falls through, so
                    // that box is also paid out and destroyed.
                    return;
                }
            }

            // Reached by money boxes, empty boxes and weapon swaps.
            Global.money += money;
            Destroy(gameObject);
        }

        protected override void OnTriggerEnter2D(Collider2D other)
        {
            base.OnTriggerEnter2D(other);

            if (item != null)
            {
                text.ShowText(item.Hname, 1f);
            }
        }

        protected override void OnTriggerExit2D(Collider2D other)
        {
            base.OnTriggerExit2D(other);

            // Leaving the trigger clears edit mode whatever the box holds.
            player.isEditingEquipment = false;
            EditSign.current.SetActive(false);
        }

        public void SetItem(Item item)
        {
            this.item = item;
        }

        public void SetItemAndMoney(Item item, float money)
        {
            this.item = item;
            this.money = money;
        }
    }
}
