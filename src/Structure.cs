/*
 * Base for world structures, with a virtual Start for subclasses to override and call.
 */
using UnityEngine;

namespace Welnolor.Stars
{
    public class Structure : MonoBehaviour
    {
        protected virtual void Start()
        {
            
        }
    }
}
