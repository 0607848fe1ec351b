/*
 * Turns a drag over a round background into stick input. OnDrag places the handle at the pointer,
 * clamped to a circle, and the getters scale the handle offset by that circle's radius. Ending a
 * drag or leaving pause starts a coroutine that eases the handle back to the centre. Pausing stops
 * that coroutine and blocks the pointer handlers. The object registers with PauseManager in Start
 * to receive those calls.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Welnolor.Stars
{
    public class HJoyStick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler, IPauseable, IEndDragHandler
    {
        public RectTransform stick; //手柄
        public RectTransform bg; //背景
        public Animation ani;

        private float _radius; //半径
        private bool _isDragging;
        private bool _isPaused;

        private void Start()
        {
            PauseManager.Register(this);
            // Radius is half the background width less 10: a 210-wide background gives 100.
            _radius = (bg.rect.width - 10) / 2;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (!_isPaused)
            {
                ani.Play("Joystick_DragEnter");
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (_isPaused)
            {
                return;
            }
            _isDragging = true;
            // Recomputed on each drag, so a background resized after Start is still measured
            // correctly.
            _radius = (bg.rect.width - 10) / 2;
            // InverseTransformPoint puts the pointer in the background's local space, and
            // ClampMagnitude keeps it inside the radius. With radius 100, a pointer at (120, 160)
            // puts the handle at (60, 80).
            stick.anchoredPosition = Vector2.ClampMagnitude(bg.InverseTransformPoint(eventData.position), _radius);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (!_isPaused)
            {
                ani.Play("Joystick_DragEnd");
            }
        }


        /// <summary>
        /// 摇杆回归原位的协程。
        /// </summary>
        private IEnumerator MoveBack()
        {
            // Stops early once a new drag sets _isDragging. Otherwise each frame moves the handle
            // a tenth of the remaining distance until it is under 0.01 away.
            while (!_isDragging && Vector2.Distance(stick.anchoredPosition, Vector2.zero) >= 0.01f)
            {
                yield return 0;
                stick.anchoredPosition = Vector2.Lerp(stick.anchoredPosition, Vector2.zero, 0.1f);
            }
            stick.anchoredPosition = Vector2.zero;
        }

        public float GetX()
        {
            // Stays between -1 and 1 because the handle never leaves the radius; (60, 80) over 100
            // gives 0.6.
            return stick.anchoredPosition.x / _radius;
        }

        public float GetY()
        {
            return stick.anchoredPosition.y / _radius;
        }

        public float GetMagnitude()
        {
            // (60, 80) over 100 gives 1, the full deflection.
            return stick.anchoredPosition.magnitude / _radius;
        }

        public float GetAngle()
        {
            if (stick.anchoredPosition != Vector2.zero)
            {
                // Degrees from straight up, positive anticlockwise.
                return Vector2.SignedAngle(Vector2.up, stick.anchoredPosition);
            }
            else
            {
                // 181 lies outside SignedAngle's -180 to 180 range, so callers can tell a centred
                // handle from any real direction.
                return 181f;
            }
        }

        public void OnPause()
        {
            _isPaused = true;
            // Stopping coroutines freezes the handle where it is until play continues.
            StopAllCoroutines();
        }

        public void OnContinue()
        {
            _isPaused = false;
            StartCoroutine(MoveBack());
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            _isDragging = false;
            StartCoroutine(MoveBack());
        }
    }

}
