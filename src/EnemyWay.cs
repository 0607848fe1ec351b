/*
 * Static lane allocator with 512 slots. Take claims the first free slot at or after the given
 * index, and Release or ReleaseAll free slots again.
 */
namespace Welnolor.Stars {
    /// <summary>
    /// 线路管理
    /// 为敌人机分配线路，防止过度重叠
    /// </summary>
    public class EnemyWay {
        /// <summary>
        /// A new bool array is all false, which means every slot is taken, so Init must run before
        /// Take.
        /// </summary>
        private static bool[] isEmpty = new bool[512];

        public static void Init() {
            for (int i = 0; i < isEmpty.Length; i++) {
                isEmpty[i] = true;
            }
        }
        /// <summary>
        /// 从指定线路向后搜寻空余的线路
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public static int Take(int i) {
            if (!isEmpty[i]) {
                return Take(i + 1);
            } else {
                isEmpty[i] = false;
                // The returned value is the slot index plus 2: with slots 3 and 4 taken, Take(3)
                // claims slot 5 and returns 7.
                return i + 2;
            }
        }

        public static void Release(int i) {
            isEmpty[i] = true;
        }

        public static void ReleaseAll() {
            for (int i = 0; i < isEmpty.Length; i++) {
                isEmpty[i] = true;
            }
        }
    }
}
