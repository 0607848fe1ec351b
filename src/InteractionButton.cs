/*
 * A single on-screen interaction button, reachable through `current`, shown while the player is
 * near an InteractiveStructure. Clicks are passed to that structure's OnInteract. Show and Hide
 * play their animations only on a real change of state, tracked by `isShowing`, and drags only
 * pass to the base class while the button is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Welnolor.Stars
{
    public class InteractionButton : HButton
    {
        public Image img;
        InteractiveStructure structure;
        bool isShowing;
        public static InteractionButton current;

        private void Awake()
        {
            // Set in Awake so structures can fetch it in their Start.
            current = this;
        }

        protected override void Start()
        {
            base.Start();
            // The icon starts hidden until the first Show.
            img.gameObject.SetActive(false);
        }

        public void Show()
        {
            // Guards against replaying the show animation on repeated trigger entries.
            if(isShowing)
            {
                return;
            }
            isShowing = true;
            // Cancels a pending _Hide, so showing again during the hide animation is not undone
            // when that coroutine ends.
            StopAllCoroutines();
            ani.Stop();
            ani.Play("InteractionBtn_Show");
            img.gameObject.SetActive(true);
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            if(!isShowing)
            {
                return;
            }
            // The Hide animation plays, then _Hide turns the object and the image off.
            isShowing = false;
            ani.Stop();
            ani.Play("InteractionBtn_Hide");
            StartCoroutine(_Hide());

        }

        IEnumerator _Hide()
        {
            yield return new WaitForSeconds(ani["InteractionBtn_Hide"].length);
            gameObject.SetActive(false);
            img.gameObject.SetActive(false);
        }

        public void SetStructure(InteractiveStructure structure)
        {
            this.structure = structure;
            // Passing null clears the icon.
            img.overrideSprite = structure != null ? structure.img : null;
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            base.OnPointerClick(eventData);
            // Clicks during the hide animation do nothing, because `isShowing` is already false.
            if(isShowing)
            {
                structure.OnInteract();
            }
        }

        public override void OnBeginDrag(PointerEventData eventData)
        {
            if(isShowing)
            {
                base.OnBeginDrag(eventData);
            }
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            if (isShowing)
            {
                base.OnEndDrag(eventData);
            }
        }
    }
}
