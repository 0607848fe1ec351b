/*
 * Base for world objects the player can use: entering the trigger with a collider on the "Player"
 * layer shows the shared InteractionButton and binds it to this structure. Leaving unbinds it and
 * hides it. Subclasses put their action in OnInteract, which the button calls.
 */
using UnityEngine;

namespace Welnolor.Stars
{
    public class InteractiveStructure : Structure
    {
        public Sprite img;
        protected InteractionButton btn;
        protected Player player;
        public virtual void OnInteract()
        {

        }

        protected override void Start() 
        {
            base.Start();
            // Depends on InteractionButton and Player having set their `current` in Awake.
            btn = InteractionButton.current;
            player = Player.current;
            btn.img.sprite = img;
        }

        protected virtual void OnTriggerEnter2D(Collider2D other)
        {
            // Only the player's layer toggles the button; other colliders are ignored.
            if(other.gameObject.layer != LayerMask.NameToLayer("Player"))
            {
                return;
            }
            btn.Show();
            btn.SetStructure(this);
        }

        protected virtual void OnTriggerExit2D(Collider2D other)
        {
            if (other.gameObject.layer != LayerMask.NameToLayer("Player"))
            {
                return;
            }

            btn.Hide();
            btn.SetStructure(null);
        }

    }
}
