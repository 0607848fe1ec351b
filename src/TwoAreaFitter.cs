/*
 * Sizes one RectTransform to fill what is left of a parent after another rect and a margin, along
 * one axis.
 */
using UnityEngine;

namespace Welnolor.Stars
{
    class TwoAreaFitter : MonoBehaviour
    {
        public RectTransform self, other, hParent;
        public bool isVertical;
        public float margin;

        private void Start()
        {
            if (isVertical)
            {
                // A parent 800 high, another rect 200 high and a margin of 20 give a height of
                // 580; the other sizeDelta component is set to zero.
                self.sizeDelta = new Vector2(0f, hParent.rect.height - other.rect.height - margin);
            }
            else
            {
                self.sizeDelta = new Vector2(hParent.rect.width - other.rect.width - margin, 0f);
            }
        }
    }
}
