/*
 * A hotbar slot for one equipment: each frame it reads the player's equipment at `index`, shows
 * it, and swaps the background sprite when the player's energy is below the item's cost. A press
 * held over one second shows the item's name, and the click that follows is swallowed. A normal
 * click uses the item unless it is reloading or the game is paused. While `p.isEditingEquipment`
 * is set, a click drops the old item in a Box and puts `Global.change.item` in the slot.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Welnolor.Stars
{
    public class EquipmentButton : ItemButton
    {
        public Sprite normalSprite;
        public Sprite disabledSprite;
        public Image img;
        public int index;
        public GameObject box;
        Player p;
        Equipment e;
        /// <summary>
        /// Set by OnPointerDown and cleared by OnPointerUp or when the long press fires; while set,
        /// Update adds frame time to `dragTime`.
        /// </summary>
        bool flag;
        /// <summary>
        /// Set when a long press has shown the item name. OnPointerUp does not clear it, so the
        /// click that follows the release sees it and is ignored.
        /// </summary>
        bool isLong;
        float dragTime;

        protected override void Start()
        {
            base.Start();
            p = Player.current;
        }

        private void Update()
        {
            // The slot is read again every frame, so changes made elsewhere to `p.equipments` show
            // up without notice.
            if(p.equipments[index] != null)
            {
                e = p.equipments[index];
            }
            else
            {
                e = null;
            }


            SetItem(e);

            if(e != null)
            {
                // For an empty slot the override sprite is left as it was.
                if(p.energy < e.cost)
                {
                    img.overrideSprite = disabledSprite;
                }
                else
                {
                    img.overrideSprite = normalSprite;
                }
            }

            if(flag)
            {
                dragTime += Time.deltaTime;
            }

            // With `dragTime > 1`, a press held for 1.2 s shows the name once, because `flag` is
            // cleared here.
            if(flag  && dragTime > 1 && e != null)
            {
                Player.current.floatText.ShowText(e.Hname, 1);
                flag = false;
                isLong = true;
            }

        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            base.OnPointerClick(eventData);
            if (PauseManager.GetState())
                return;

            // Consumes the click that ends a long press, so holding to read the name never also
            // uses the item.
            if(isLong)
            {
                isLong = false;
                return;
            }

            // An empty slot only reacts to clicks while equipping.
            if (e == null && !p.isEditingEquipment)
                return;


            if (p.isEditingEquipment)
            {
                if(p.equipments[index] != null)
                {
                    // The current item is not lost: it goes into a new Box at the player's
                    // position.
                    Instantiate(box, p.transform.position, Quaternion.identity).GetComponent<Box>().SetItem(p.equipments[index]);
                }
                p.equipments[index] = Global.change.item as Equipment;
                p.isEditingEquipment = false;
                // The object that carried the new item is removed once the item is in the slot.
                Destroy(Global.change.gameObject);
                return;
            }

            // A reloading item cannot be used.
            if(e.GetReloading())
            {
                return;
            }

            e.OnUse();
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            flag = true;
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
            flag = false;
            dragTime = 0;
        }
    }

}
