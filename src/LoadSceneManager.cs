/*
 * Runs the loading screen. It starts an async load of Global.nextScene with activation held back.
 * Each fixed step it fills the progress bar by a random amount that does not depend on the real
 * load. Once the bar reaches 1, it plays the disappear animation and then lets the new scene
 * activate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Welnolor.Stars
{
    public class LoadSceneManager : MonoBehaviour
    {
        public HProgressBar bar;
        public Animation switchAni;
        private bool flag = true;
        private AsyncOperation operation;
        private float i;

        /// <summary>
        /// 载入场景
        /// </summary>
        void Start()
        {
            switchAni.Play("Scene_Appear");
            StartCoroutine(Run());
        }

        /// <summary>
        /// 异步载入场景
        /// </summary>
        /// <returns></returns>
        private IEnumerator Run()
        {

            operation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(Global.nextScene);
            // The loaded scene cannot replace this one until Change sets activation back to true.
            operation.allowSceneActivation = false;
            yield return operation;
        }

        private IEnumerator Change()
        {
            switchAni.Play("Scene_Disappear");
            yield return new WaitForSeconds(switchAni["Scene_Disappear"].length);
            operation.allowSceneActivation = true;
        }

        private void FixedUpdate()
        {
            bar.SetValue(i);
            // The increment averages 0.0025 per step, so at 50 fixed steps a second the bar takes
            // about 8 s to fill.
            i += Random.Range(0, 0.005f);
            if (i >= 1 && flag)
            {
                // The flag makes sure Change starts only once.
                flag = false;
                StartCoroutine(Change());
            }
        }
    }
}
