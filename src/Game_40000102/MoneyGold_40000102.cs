/*
 * Drives one pooled gold coin: Init restarts its sprite animation and stores a target, and after a
 * short delay Update slides the coin toward that target and returns its transform to the gold
 * spawn pool on arrival.
 */
using UnityEngine;

namespace Game_40000102
{
    public class MoneyGold_40000102 : MonoBehaviour
    {
        UISpriteAnimation SpriteAni;

        Vector3 TargetPos;

        bool IsCanMove;
        Transform MyTransform;

        public void Init(Vector3 targetPos)
        {
            if(SpriteAni == null)
            {
                SpriteAni = GetComponent<UISpriteAnimation>();
            }
            MyTransform = this.transform;

            SpriteAni.ResetToBeginning();
            TargetPos = targetPos;
            SpriteAni.enabled = true;

            // Movement starts only when this delayed call sets IsCanMove, 0.08 seconds after Init.
            Invoke("InvokeStartMove", 0.08f);
        }

        void InvokeStartMove()
        {
            IsCanMove = true;
        }

        void Update()
        {
            if(IsCanMove)
            {
                MyTransform.position = Vector3.MoveTowards(MyTransform.position, TargetPos, Time.deltaTime * 1.0f);
                // A squared distance under 0.01 means within 0.1 units of the target.
                if((MyTransform.position - TargetPos).sqrMagnitude < 0.01f)
                {
                    IsCanMove = false;
                    GamePoolManager_40000102.Instance.GoldSpawnPool.Despawn(transform);
                }
            }
        }
    }
}
