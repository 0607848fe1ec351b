namespace Welnolor.Stars {
    public class StarGateSite : Site {
        /// <summary>
        /// 星门
        /// </summary>
        public StarGate starGate;
        /// <summary>
        /// 设置该星门的目的地
        /// </summary>
        /// <param name="target"></param>
        public void SetTargetScene(string target) {
            // Scene the gate loads; MapManager sets it from its own nextScene.
            starGate.target = target;
        }
    }
}
