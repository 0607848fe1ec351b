/*
 * Counts the displayed money toward `Global.money` by one per physics step and writes it into the
 * Text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Welnolor.Stars
{
    public class MoneyText : MonoBehaviour
    {
        public static MoneyText current;
        public float shown;
        Text text;

        private void Awake()
        {
            current = this;
        }

        private void Start()
        {
            // The coroutine runs up to its first yield right away, and that yield is
            // WaitForFixedUpdate, so `text` is assigned before it is first used.
            StartCoroutine(Change());
            text = GetComponent<Text>();
        }

        IEnumerator Change()
        {
            while (true)
            {
                yield return new WaitForFixedUpdate();

                // Moves by one unit per step: from 0 to 100 takes 100 fixed steps, 2 s at a 0.02 s
                // fixed step.
                if (shown > Global.money)
                {
                    shown--;
                }
                else if (shown < Global.money)
                {
                    shown++;
                }
                text.text = shown + "";
            }
        }
    }

}
