/*
 * Shows an item's icon and drives a progress bar from `_item.GetState()`. A coroutine runs every
 * frame, sets the bar to 0 and hides the icon while no item is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Welnolor.Stars
{
    public class ItemFrame : MonoBehaviour
    {
        public Image display;
        public HProgressBar progressBar;
        Item _item;

        protected virtual void Start()
        {
            StartCoroutine(SetProgress());
        }

        /// <summary>
        /// A null argument is ignored, so the previously set item stays.
        /// </summary>
        public void SetItem(Item item)
        {
            if (item == null)
                return;
            _item = item;
            display.overrideSprite = item.icon;
        }

        IEnumerator SetProgress()
        {
            // Polls once per frame, and keeps the bar and the icon's visibility in step with
            // `_item`.
            while(gameObject != null)
            {
                yield return 0;
                progressBar.SetValue(_item != null ? _item.GetState() : 0);
                if(_item == null)
                {
                    display.gameObject.SetActive(false);
                }
                else
                {
                    display.gameObject.SetActive(true);
                }
            }
        }
    }

}
