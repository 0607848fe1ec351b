/*
 * A gate that sends the player to scene `target`. A use fades the HUD, takes control and turns the
 * ship to the gate's angle, making the sequence last at least 1.8 s. It then hides the ship behind
 * a fade effect, darkens the canvas, saves the player and loads the scene. Two clips play in
 * order, so `clips` needs at least two entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Welnolor.Stars
{
    public class StarGate : InteractiveStructure
    {
        public float relaxAngle;
        public float wait;
        public string target;
        public GameObject eff;
        public AudioClip[] clips;

        public override void OnInteract()
        {
            StartCoroutine(Go());
        }

        protected override void Start()
        {
            base.Start();
            eff.SetActive(false);
        }

        IEnumerator Go()
        {
            MainUI.current.GetComponent<Animation>().Play("Canva_FadeOut");
            float input = 0;
            Animation ani = MainUI.GetAnimation();
            AudioSource src = GetComponent<AudioSource>();
            // Control and camera follow stay off; the scene change ends the sequence.
            player.moveable = false;
            player.cameraTrack = false;

            src.clip = clips[0];
            src.Play();

            // Compares the wrapped difference between the ship and gate angles against
            // `relaxAngle`, counting the time spent in `input`.
            while(Mathf.Abs(GetAngle(player.transform.eulerAngles.z - transform.eulerAngles.z)) > relaxAngle)
            {
                yield return 0;
                player.RotateTo(GetAngle(transform.eulerAngles.z));
                input += Time.deltaTime;
            }

            // Tops the turn up to 1.8 s: a turn of 0.5 s is followed by a 1.3 s wait.
            if(1.8f - input >= 0)
            {
                yield return new WaitForSeconds(1.8f - input);
            }


            player.gameObject.SetActive(false);
            src.Stop();

            src.clip = clips[1];
            src.Play();

            eff.SetActive(true);
            // The deactivated player's transform still gives the spot where the ship vanished.
            eff.transform.position = player.transform.position;
            Animation a = eff.GetComponent<Animation>();
            a.Play("Sprite_FadeOut");

            yield return new WaitForSeconds(a["Sprite_FadeOut"].length + wait);
            ani.Play("Canva_Dark");

            yield return new WaitForSeconds(ani["Canva_Dark"].length);
            // Saving before LoadScene lets Player.Start in the next scene read the values from
            // Global.
            player.Save();

            SceneManager.LoadScene(target);
        }

        /// <summary>
        /// Wraps an angle into [−180, 180] by recursion: 350 becomes −10, and −200 becomes 160.
        /// </summary>
        float GetAngle(float z)
        {
            if (z > 180)
            {
                return GetAngle(z - 360);
            }
            else if (z < -180)
            {
                return GetAngle(z + 360);
            }
            return z;
        }



    }

}
