/*
 * A button singleton; Player reads its `isClicked` each frame to fire.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Welnolor.Stars
{
    public class ShootButton : HButton
    {
        public static ShootButton current;
        private void Awake()
        {
            current = this;
        }
    }
}
