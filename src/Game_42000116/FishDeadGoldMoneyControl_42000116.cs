/*
 * Keeps a gold-number label on top of its fish, and returns the label to the gold-number pool once
 * the fish is gone.
 */
using UnityEngine;

namespace Game_42000116
{
    /// <summary>
    /// 鱼死亡后金币数值
    /// </summary>
    public class FishDeadGoldMoneyControl_42000116 : MonoBehaviour
    {

        /// <summary>
        /// 鱼的位置
        /// </summary>
        [HideInInspector]
        public Transform FishTrans;

        // Use this for initialization
        void Start()
        {

        }

        /// <summary>
        /// LateUpdate runs after every Update, so the label follows the position the fish has in
        /// this frame.
        /// </summary>
        void LateUpdate()
        {
            if (FishTrans)
            {
                this.transform.position = FishTrans.position;
                // The world position is copied first, and then local z is forced to -1000.
                this.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -1000);
            }
            else
            {
                transform.parent = GamePoolManager_42000116.Instance.GoldNumSpawnPool.transform;
                GamePoolManager_42000116.Instance.GoldNumSpawnPool.Despawn(this.transform);
            }
        }
    }
}
