/*
 * Scene controller that resets the lane allocator and watches for the player's death, then fades
 * out and returns to the main menu.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Welnolor.Stars {
    public class GameManager : MonoBehaviour {
        private void Start() {
            StartCoroutine(AfterDeath());
            EnemyWay.Init();
        }
        /// <summary>
        /// 检测玩家死亡。死亡后，画面变暗，2秒后返回主菜单
        /// </summary>
        /// <returns></returns>
        private IEnumerator AfterDeath() {
            while (Player.current.hp > 0) {
                yield return null;
            }
            EnemyWay.ReleaseAll();
            // This wait uses scaled time and covers the ship's destroy animation plus 1 second;
            // the later waits are realtime, so timeScale does not stretch them.
            yield return new WaitForSeconds(Player.current.ani["Spaceship_Destory"].length + 1);
            MainUI.current.HideHUD();
            Animation ani = MainUI.GetAnimation();
            ani.Play("Canva_Dark");
            yield return new WaitForSecondsRealtime(ani["Canva_Dark"].length);
            MainUI.current.HideHUD();
            PauseManager.Pause();
            yield return new WaitForSecondsRealtime(2);
            // Pause followed by Continue gives a 2 second hold before the MainMenu scene loads.
            PauseManager.Continue();
            SceneManager.LoadScene("MainMenu");
        }
    }
}
