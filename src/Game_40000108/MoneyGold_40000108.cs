/*
 * Flies a pooled coin sprite to a target world position and returns it to the gold pool on
 * arrival. Init restarts the sprite animation and stores the target. After a 0.1 s delayed invoke,
 * Update moves the coin at 0.8 units per second and despawns it once it is within 0.1 units.
 */
using UnityEngine;

namespace Game_40000108
{
    public class MoneyGold_40000108 : MonoBehaviour
    {
        private UISpriteAnimation SpriteAni;
        private Vector3 TargetPos;

        private bool IsCanMove;

        private Transform MyTransform;





        public void Init(Vector3 targetPos) {

            // Looked up only on the first Init, so a coin reused from the pool keeps the cached
            // component.
            if (SpriteAni == null) {
                SpriteAni = GetComponent<UISpriteAnimation>();
            }

            MyTransform = transform;

            SpriteAni.ResetToBeginning();
            TargetPos = targetPos;

            SpriteAni.enabled = true;

            Invoke("InvokeStartMove", 0.1f);
        }

        void InvokeStartMove() {
            IsCanMove = true;
        }

        // Update is called once per frame
        void Update()
        {
            if (IsCanMove)
            {
                MyTransform.position = Vector3.MoveTowards(MyTransform.position, TargetPos, Time.deltaTime * 0.8f);
                Vector3 a = MyTransform.position - TargetPos;

                // A squared distance of 0.01 means the coin is within 0.1 units of the target.
                if (a.sqrMagnitude < 0.01f)  //减法比较省性能吧，检测浮点数，最终是会变成0，暂时不买乘方的帐
                {
                    // Cleared before despawning, so a reused coin stays still until its next Init.
                    IsCanMove = false;
                    GamePoolManager_40000108.Instance.GoldSpawnPool.Despawn(transform);
                }
            }
        }
    }
}
