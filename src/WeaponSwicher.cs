/*
 * Button that cycles the player's weapon code on click and can refresh its item display from the
 * player's turret. It publishes itself as a static current in Awake and caches Player.current in
 * Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Welnolor.Stars
{
    public class WeaponSwicher : ItemButton
    {
        public static WeaponSwicher current;

        private Player player;

        private void Awake()
        {
            current = this;
        }


        protected override void Start()
        {
            base.Start();
            player = Player.current;
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            base.OnPointerClick(eventData);

            // Checked again because the base handler's early return does not stop this override.
            if (PauseManager.GetState())
            {
                return;
            }

            // Codes below 1 step up by one and anything else wraps to 0, so the cycle is 0, 1, 0;
            // a negative code climbs one step per click.
            if (player.GetWeaponCode() < 1)
            {
                player.SetWeaponCode(player.GetWeaponCode() + 1);
            }
            else
            {
                player.SetWeaponCode(0);
            }
        }

        public void Refresh()
        {
            // Must run after Start, since player is only set there.
            SetItem(player.turret.GetWeapon());
        }
    }
}
