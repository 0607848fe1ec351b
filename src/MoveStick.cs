/*
 * Joystick subclass that stores the last awakened instance in a static field.
 */
using UnityEngine;

namespace Welnolor.Stars
{
    public class MoveStick : JoyStick
    {
        public static MoveStick current; //实例

        protected override void Awake()
        {
            current = this;
        }
    }
}
