/*
 * Animates a pooled coin. Init restarts its sprite animation and stores a target; 0.1 seconds
 * later, Update starts moving the coin toward that target at 0.8 units per second. When the coin
 * is within 0.1 units of the target, it goes back to the gold spawn pool.
 */
using UnityEngine;
namespace Game_40000112
{
public class MoneyGold_40000112 : MonoBehaviour
{
    private UISpriteAnimation SpriteAni;
    Vector3 TargetPos;
    bool IsCanMove;
    Transform MyTransform;
    public void Init(Vector3 targetPos)
    {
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
    void InvokeStartMove()
    {
        IsCanMove = true;
    }

    void Update()
    {
        if (IsCanMove)
        {
            MyTransform.position = Vector3.MoveTowards(MyTransform.position, TargetPos, Time.deltaTime * 0.8f);
            if ((MyTransform.position - TargetPos).sqrMagnitude < (0.01f))
            {
                // The flag is cleared before the despawn, so a reused coin stays still until its
                // next Init.
                IsCanMove = false;
                GamePoolManager_40000112.Instance.GoldSpawnPool.Despawn(transform);
            }
        }
    }
}
}
