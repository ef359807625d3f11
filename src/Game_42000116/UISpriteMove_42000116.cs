/*
 * Scrolls a background to the left at speed × 2048 units per second, starting from x = -568 each
 * time it is enabled. A speed of 0.1 gives 204.8 units per second.
 */
using UnityEngine;

namespace Game_42000116
{
    /// <summary>
    /// 移动UISprite(背景移动)
    /// </summary>
    public class UISpriteMove_42000116 : MonoBehaviour
    {

        /// <summary>
        /// 移动速度
        /// </summary>
        public float speed = 0.1f;

        /// <summary>
        /// 背景单张图宽度
        /// </summary>
        public float spriteWidth = 2048;

        void OnEnable()
        {
            this.transform.localPosition = new Vector3(-568, 0, 0);
        }

        // Update is called once per frame
        void Update()
        {
            float dis = speed * Time.deltaTime * 2048;
            this.transform.localPosition -= new Vector3(dis, 0, 0);
        }
    }
}
