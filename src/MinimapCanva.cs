/*
 * Feeds the minimap camera's view into a RawImage. Once at Start, it creates a RenderTexture the
 * size of the canvas rect and sets it as both the camera's target and the image's texture. This
 * relies on MinimapCamera.current, which Unity's Awake-before-Start order sets first for objects
 * loaded together.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Welnolor.Stars
{
    // 小地图画布，透过摄像机将其每帧画上。
    class MinimapCanva : MonoBehaviour
    {
        public RectTransform rectTransform; //画布rectTransform
        public RawImage image; //目标显示的RawImage

        private Camera minimapCamera; //小地图拍摄摄像机

        private void Start()
        {
            // 如果画布没有被显示，则不进行渲染
            if (!rectTransform.gameObject.activeInHierarchy)
            {
                // A canvas hidden at Start never gets a texture, even if shown later.
                return;
            }

            minimapCamera = MinimapCamera.current;

            // 提取画布的Rect为RenderTexture
            RenderTexture texture = new RenderTexture(Mathf.RoundToInt(rectTransform.rect.width), Mathf.RoundToInt(rectTransform.rect.height), 0);

            // 给摄像机绑定RenderTexture，摄像机每帧记录该RenderTexture
            minimapCamera.targetTexture = texture;

            // 将RenderTexture贴在画布上
            image.texture = texture;
        }
    }
}
