using UnityEngine;

namespace Welnolor.Stars
{
    public class EditSign : MonoBehaviour
    {

        public static GameObject current;
        private void Awake()
        {
            // Awake sets the static reference before Start hides the sign, so other scripts can
            // still reach it while it is inactive.
            current = gameObject;
        }

        // Start is called before the first frame update
        private void Start()
        {
            gameObject.SetActive(false);
        }
    }
}
