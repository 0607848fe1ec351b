/*
 * Resumes the game, plays the canvas darkening animation, waits for its length and then loads the
 * "MainMenu" scene.
 */
using Welnolor.Stars;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace Welnolor.Stars
{
    public class HomeButton : HButton
    {
        public override void OnPointerClick(PointerEventData eventData)
        {
            // Unpauses before the wait, so the coroutine's timed wait can run.
            PauseManager.Continue();
            MainUI.GetAnimation().Play("Canva_Dark");
            StartCoroutine(_Dark());
        }

        IEnumerator _Dark()
        {
            yield return new UnityEngine.WaitForSeconds(MainUI.GetAnimation()["Canva_Dark"].length);
            SceneManager.LoadScene("MainMenu");
        }

    }

}
