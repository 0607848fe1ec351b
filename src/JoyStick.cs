/*
 * Joystick built on ScrollRect. The dragged content is held inside a circle of half the control's
 * width, and its offset is reported as a 0..1 magnitude, a unit direction, or an angle from
 * straight up. The stored value resets to zero when a drag ends.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Welnolor.Stars
{
    public class JoyStick : ScrollRect
    {
        public Animation ani;
        private float mRadius;
        private Vector2 mValue;

        protected override void Start()
        {
            base.Start();
            // Uses sizeDelta.x, so the radius is taken from the width alone.
            mRadius = (transform as RectTransform).sizeDelta.x * 0.5f;
        }

        public override void OnDrag(PointerEventData eventData)
        {
            base.OnDrag(eventData);
            mValue = content.anchoredPosition;

            // ScrollRect moves the content first, then anything beyond the radius is pulled back
            // onto the circle along the same direction.
            if (mValue.magnitude > mRadius)
            {
                mValue = mValue.normalized * mRadius;
                SetContentAnchoredPosition(mValue);
            }
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            base.OnEndDrag(eventData);
            mValue = Vector2.zero;
        }

        public float GetValue()
        {
            return mValue.magnitude / mRadius;
        }

        public Vector2 GetVector()
        {
            // A centred stick normalizes to the zero vector, so the angle getters then give 0.
            return mValue.normalized;
        }

        public float GetAngle()
        {
            float f = Vector2.SignedAngle(Vector2.up, GetVector());
            if (f < 0f)
            {
                // Maps -180..180 into 0..360; pointing right gives -90, returned as 270.
                return f + 360;
            }
            else
            {
                return f;
            }
        }

        public float GetRawAngle()
        {
            return Vector2.SignedAngle(Vector2.up, GetVector());
        }
    }
}
