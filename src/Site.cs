/*
 * Base for map sites. It holds a name and type, caches Player.current in Start for subclasses, and
 * exposes the finished flag that subclasses set.
 */
using UnityEngine;

namespace Welnolor.Stars {
    public class Site : MonoBehaviour {
        public string hname;
        /// <summary>
        /// 战场类型
        /// </summary>
        public SiteType type;
        protected bool finished = false;
        protected Player player;
        // Use this for initialization
        protected virtual void Start() {
            player = Player.current;
        }

        public bool isFinished() {
            return finished;
        }
    }
}
