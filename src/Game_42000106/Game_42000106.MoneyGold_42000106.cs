/*
 * Moves one pooled coin to a target point. Init rewinds its sprite animation and stores the
 * target. After a 0.1 s delay, Update moves the coin toward that point at 0.8 world units per
 * second, using scaled time. Once the coin is within 0.1 units, it goes back to the gold spawn
 * pool.
 */
using UnityEngine;

namespace Game_42000106
{
    public class MoneyGold_42000106 : MonoBehaviour
    {
        UISpriteAnimation SpriteAni;
        Vector3 TargetPos;
        bool IsCanMove = false;
        Transform MyTransform;
        public void Init(Vector3 targetPos)
        {
            if (SpriteAni == null)
            {
                SpriteAni = this.GetComponent<UISpriteAnimation>();
            }
            MyTransform = this.transform;
            SpriteAni.ResetToBeginning();

            TargetPos = targetPos;
            SpriteAni.enabled = true;
            // The flag is raised through Invoke rather than directly, so the coin shows its first
            // animation frames in place for 0.1 s before it starts to move.
            Invoke("InvokeStartMove", 0.1f);
        }

        void InvokeStartMove()
        {
            IsCanMove = true;
        }

        void Update()
        {
            if (IsCanMove)
            {
                MyTransform.position = Vector3.MoveTowards(MyTransform.position, TargetPos, Time.deltaTime * 0.8f);
                float diffs = (MyTransform.position - TargetPos).sqrMagnitude;
                // Squared distance below 0.01 means the coin is closer than 0.1 units. Comparing
                // squares avoids a square root.
                if (diffs < 0.01f)
                {
                    IsCanMove = false;
                    GamePoolManager_42000106.Instance.GoldSpawnPool.Despawn(this.transform);
                }
            }
        }
    }
}
