/*
 * Static fields shared by all scenes, since statics outlive scene loads. hp, energy and weaponCode
 * start at -1 and money at 0.
 */
namespace Welnolor.Stars {
    public class Global {
        /// <summary>
        /// 存储下一个场景
        /// </summary>
        public static string nextScene;
        public static Toast toast;
        public static UnityEngine.GameObject toastManager;
        public static int weaponCode = -1;
        public static Weapon[] weapons;
        public static Equipment[] equipments;
        public static float hp = -1;
        public static float energy = -1;
        public static float money = 0;
        public static Box change;
    }
}
