/*
 * On Start, fills Global's toast prefab and ToastManager object, loading the prefab from Resources
 * and finding the manager by name.
 */
using UnityEngine;

namespace Welnolor.Stars {
    public class StaticLoader : MonoBehaviour {
        void Start() {
            Global.toast = Resources.Load<GameObject>("Prefab/UI/Toast").GetComponent<Toast>();
            Global.toastManager = GameObject.Find("ToastManager");
        }
    }
}
