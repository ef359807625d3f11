/*
 * Flies a pooled coin sprite to a target. Init restarts its animation, and 0.1 seconds later
 * Update starts moving the coin until it arrives, then returns it to the gold pool.
 */
namespace Game_40000110
{
    using Game_Fish;
    using UnityEngine;

    public class MoneyGold_40000110 : MonoBehaviour
    {
        private UISpriteAnimation SpriteAni;
        private Vector3 TargetPos;
        private bool IsCanMove;

        private Transform MyTransform;

        public void Init(Vector3 targetPos)
        {
            // The component is looked up only once, so a coin reused from the pool keeps its
            // cached reference.
            if (SpriteAni == null)
            {
                SpriteAni = GetComponent<UISpriteAnimation>();
            }
            MyTransform = transform;
            SpriteAni.ResetToBeginning();
            TargetPos = targetPos;
            SpriteAni.enabled = true;
            Invoke("InvokeStartMove", 0.1f);
        }

        private void InvokeStartMove()
        {
            IsCanMove = true;
        }

        private void Update()
        {
            if (IsCanMove)
            {
                MyTransform.position = Vector3.MoveTowards(MyTransform.position, TargetPos, Time.deltaTime * 0.8f);
                // A squared distance under 0.01 means the coin is within 0.1 units. IsCanMove is
                // cleared first so the coin is despawned only once.
                if ((MyTransform.position - TargetPos).sqrMagnitude < 0.01f)
                {
                    IsCanMove = false;
                    GamePoolManager_40000110.Instance.GoldSpawnPool.Despawn(transform);
                }
            }
        }
    }
}
