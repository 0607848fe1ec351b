/*
 * Adds press and release animations to an ItemFrame: pointer down plays "Btn_BeginDrag", pointer
 * up plays "Btn_EndDrag", and the click handler is empty for subclasses to fill in.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Welnolor.Stars
{
    public class ItemButton : ItemFrame, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        public Animation ani;

        public virtual void OnPointerClick(PointerEventData eventData)
        {

        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            ani.Play("Btn_BeginDrag");
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            ani.Play("Btn_EndDrag");
        }


    }
}
