/*
 * Sells one item at a price rolled in Start. The item is created once; each purchase takes
 * `Global.money` and spawns a Box 3 units below the shop holding that item with 0 money. Entering
 * with a Player shows the item's name and price.
 */
using UnityEngine;

namespace Welnolor.Stars
{
    public class Shop : InteractiveStructure
    {
        public FloatText text;
        public GameObject box;
        [HideInInspector]
        public ShopItem item;
        Item real;
        protected override void Start()
        {
            base.Start();
            // Random.Range with floats includes both ends, and Floor makes the price whole: min
            // 100 and max 150 give 100 to 150.
            item.money = Mathf.Floor(Random.Range(item.minMoney, item.maxMoney));
            // The same instance is handed to every Box this shop spawns.
            real = Item.GetItem(item.item, player);
        }

        public override void OnInteract()
        {
            if(Global.money >= item.money)
            {
                Global.money -= item.money;
                Instantiate(box, transform.position + Vector3.down * 3, Quaternion.identity).GetComponent<Box>().SetItemAndMoney(real, 0);
            }
            else
            {
                text.ShowText("余额不足", 1);
            }
            
        }

        protected override void OnTriggerEnter2D(Collider2D other)
        {
            base.OnTriggerEnter2D(other);

            // Unlike the base class's layer test, this checks for a Player component.
            if(other.GetComponent<Player>())
                text.ShowText(real.Hname + "\n" + item.money, 1);
        }
    }

}
