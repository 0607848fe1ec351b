/*
 * Base for UI buttons. Pointer down and begin-drag play a press animation and set isClicked,
 * pointer up and end-drag reverse both, and a click plays the click sound. While PauseManager
 * reports a pause, every handler returns at once, so isClicked keeps whatever value it had.
 * Subclasses override OnPointerClick and Start and call the base versions to keep the sound and
 * component lookups.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Welnolor.Stars
{
    /// <summary>
    /// 所有UI按钮的模板。
    /// </summary>
    public class HButton : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IPointerDownHandler, IPointerClickHandler, IPointerUpHandler
    {
        /// <summary>
        /// 是否已点击。
        /// </summary>
        [HideInInspector]
        public bool isClicked;
        public AudioClip clip; //点击音效

        /// <summary>
        /// Gates only the press animations and isClicked; clicks still play the sound when false.
        /// </summary>
        protected bool isEnabled = true; //是否可用
        protected Animation ani; //动画
        protected AudioSource source; //音源


        protected virtual void Start()
        {
            // Needs an Animation and an AudioSource on the same object.
            ani = GetComponent<Animation>();
            source = GetComponent<AudioSource>();
            source.clip = clip;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (PauseManager.GetState())
            {
                return;
            }

            if (isEnabled)
            {
                ani.Play("Btn_BeginDrag");
                isClicked = true;
            }
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (PauseManager.GetState())
            {
                return;
            }

            if (isEnabled)
            {
                ani.Play("Btn_EndDrag");
                isClicked = false;
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (PauseManager.GetState())
            {
                return;
            }

            // The clip is set again on every click, so a subclass that swaps source.clip still
            // gets the normal sound here.
            source.clip = clip;
            source.Play();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (PauseManager.GetState())
            {
                return;
            }

            if (isEnabled)
            {
                ani.Play("Btn_BeginDrag");
                isClicked = true;
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (PauseManager.GetState())
            {
                return;
            }

            if (isEnabled)
            {
                ani.Play("Btn_EndDrag");
                isClicked = false;
            }
        }
    }
}
