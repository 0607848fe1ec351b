/*
 * Pauses the game through PauseManager and opens the pause menu.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Welnolor.Stars
{
    public class PauseButton : HButton
    {
        public GameObject pauseMenu;
        public override void OnPointerClick(PointerEventData eventData)
        {
            PauseManager.Pause();
            pauseMenu.SetActive(true);
        }
    }
}
