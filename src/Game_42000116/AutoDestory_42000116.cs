/*
 * Destroys its game object after delayTime seconds, 100 by default, by subtracting each frame's
 * time from that value.
 */
using UnityEngine;

namespace Game_42000116
{
    /// <summary>
    /// 用于防止某些地方错误时自动销毁
    /// </summary>
    public class AutoDestory_42000116 : MonoBehaviour
    {

        /// <summary>
        /// 延迟销毁时间
        /// </summary>
        public float delayTime = 100f;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            delayTime -= Time.deltaTime;
            // delayTime is used up as it counts down, so changing it later shortens or extends the
            // time that remains.
            if (delayTime <= 0)
            {
                Destroy(this.gameObject);
            }
        }
    }
}
