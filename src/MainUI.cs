/*
 * Holds the main canvas as a singleton and exposes its Animation through a static getter. It also
 * has helpers that make all child panels, or just the "UI" child, transparent.
 */
using UnityEngine;

namespace Welnolor.Stars
{
    public class MainUI : MonoBehaviour
    {
        public static MainUI current;
        Animation ani;

        private void Awake()
        {
            current = this;
            ani = GetComponent<Animation>();
        }

        public static Animation GetAnimation()
        {
            // Needs Awake to have run, as `current` is only set there.
            return current.ani;
        }

        public void HideAll()
        {
            for(int i = 0; i < transform.childCount; i++)
            {
                // Every direct child needs a CanvasGroup; only alpha is changed, so the children
                // stay active.
                transform.GetChild(i).GetComponent<CanvasGroup>().alpha = 0;
            }
        }

        public void HideHUD()
        {
            Transform t = transform.Find("UI");
            t.GetComponent<CanvasGroup>().alpha = 0;
            t.gameObject.SetActive(false);
        }
    }

}
