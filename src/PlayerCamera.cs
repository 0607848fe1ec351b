/*
 * Moves the camera each frame to the player's position plus `location`, but only while the
 * player's `cameraTrack` is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Welnolor.Stars
{
    public class PlayerCamera : MonoBehaviour
    {
        Player target;
        public Vector3 location;
        // Start is called before the first frame update
        protected virtual void Start()
        {
            // Requires Player.Awake to have run.
            target = Player.current;
            StartCoroutine(Move());
        }

        IEnumerator Move()
        {
            while(true)
            {
                yield return 0;
                if (target != null)
                {
                    if(target.cameraTrack)
                    {
                        // Sets the position every frame with no smoothing.
                        transform.position = target.transform.position + location;
                    }
                }
            }
        }
    }

}
