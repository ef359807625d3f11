/*
 * Flies a coin sprite to a target point. Init restarts its sprite animation, and after a delay
 * Update glides it in world space until it nearly arrives. It is then handed back to the gold
 * spawn pool for reuse.
 */
namespace Game_40000104
{
    using UnityEngine;

    public class MoneyGold_40000104 : MonoBehaviour
    {
        private UISpriteAnimation SpriteAni;
        private Vector3 TargetPos;
        private bool IsCanMove;
        private Transform MyTransform;

        public void Init(Vector3 targetPos, float waittime)
        {
            // The component is looked up only once, so a pooled coin that Init reuses keeps the
            // cached reference.
            if (SpriteAni == null)
            {
                SpriteAni = GetComponent<UISpriteAnimation>();
            }
            MyTransform = base.transform;
            SpriteAni.ResetToBeginning();
            TargetPos = targetPos;
            SpriteAni.enabled = true;
            base.Invoke("InvokeStartMove", waittime);
        }

        private void InvokeStartMove()
        {
            IsCanMove = true;
        }

        private void Update()
        {
            if (IsCanMove)
            {
                MyTransform.position = Vector3.MoveTowards(MyTransform.position, TargetPos, Time.deltaTime * 1f);
                // The coin stops within 0.1 units (squared 0.01); MoveTowards never overshoots, so
                // the check is always reached.
                if ((MyTransform.position - TargetPos).sqrMagnitude < 0.01f)
                {
                    IsCanMove = false;
                    GamePoolManager_40000104.Instance.GoldSpawnPool.Despawn(base.transform);
                }
            }
        }
    }
}
