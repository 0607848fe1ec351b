/*
 * A static registry of pausable objects keyed by increasing ids. Pause sets the time scale to 0
 * and calls OnPause on each entry, and Continue restores it to 1 and calls OnContinue. SafeDestory
 * delays destruction by a number of fixed steps that stop counting while paused, then unregisters
 * and destroys the object. Awake must run before any Register call, since it rebuilds the static
 * state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Welnolor.Stars
{
    public class PauseManager : MonoBehaviour
    {

        private static PauseManager manager;
        private static Dictionary<int, IPauseable> pauseList;

        private static int _index;
        private static bool isPaused;

        private void Awake()
        {
            // A new manager discards all earlier registrations and restarts ids at 0.
            pauseList = new Dictionary<int, IPauseable>();
            manager = this;
            _index = 0;
            isPaused = false;
        }

        public static int Register(IPauseable self)
        {
            // Ids only grow, so removed ids are never handed out again.
            pauseList.Add(_index, self);
            _index += 1;
            return _index - 1;
        }

        public static void SafeDestory(int id, GameObject obj, float time)
        {
            manager.StartCoroutine(Del(id, obj, time));
        }

        public static void Pause()
        {
            isPaused = true;
            Time.timeScale = 0;
            foreach (KeyValuePair<int, IPauseable> i in pauseList)
            {
                if (i.Value != null) i.Value.OnPause();
            }
        }

        public static void Continue()
        {
            isPaused = false;
            Time.timeScale = 1;
            foreach (KeyValuePair<int, IPauseable> i in pauseList)
            {
                if (i.Value != null) i.Value.OnContinue();
            }
        }

        private static IEnumerator Del(int id, GameObject obj, float time)
        {
            // Seconds become fixed steps at 50 per second, so a 0.8 s animation waits 40 steps.
            float i = time * 50;
            while (i > 0)
            {
                yield return new WaitForFixedUpdate();
                if (!isPaused) i -= 1;
            }
            // The entry is unregistered first, so Pause and Continue no longer reach the destroyed
            // object.
            pauseList.Remove(id);
            Destroy(obj);
        }

        public static bool GetState()
        {
            return isPaused;
        }
    }
}
