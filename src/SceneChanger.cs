/*
 * Stores the target scene in Global.nextScene, plays the disappear animation and then loads
 * LoadScene. There LoadSceneManager loads whatever Global.nextScene holds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Welnolor.Stars
{
    public class SceneChanger : MonoBehaviour
    {
        public string target;
        public Animation switchAni;

        public void Change()
        {
            Global.nextScene = target;
            StartCoroutine(Run());
        }

        private IEnumerator Run()
        {
            switchAni.Play("Scene_Disappear");
            yield return new WaitForSeconds(switchAni["Scene_Disappear"].length);
            UnityEngine.SceneManagement.SceneManager.LoadScene("LoadScene");
        }
    }
}
