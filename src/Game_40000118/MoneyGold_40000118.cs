/*
 * Moves one coin sprite in world space toward a target after a short delay, then despawns it to
 * the gold pool or destroys it.
 */
using UnityEngine;

namespace Game_40000118
{
public class MoneyGold_40000118 : MonoBehaviour
{
    private UISpriteAnimation SpriteAni;
    private Vector3 TargetPos;
    private bool IsCanMove=false;
    private Transform MyTransform;
    /// <summary>
    /// 是否是对象池中的物体.
    /// </summary>
    private bool _isSpawn;

    /// <summary>
    /// 初始化.
    /// </summary>
    /// <param name="targetPos"></param>
    /// <param name="isSpawn">是否是对象池中的物体.</param>
    public void Init(Vector3 targetPos, bool isSpawn = true)
    {
        _isSpawn = isSpawn;
        if (SpriteAni == null)
        {
            SpriteAni = GetComponent<UISpriteAnimation>();
        }
        MyTransform = transform;
        SpriteAni.ResetToBeginning();
        TargetPos = targetPos;
        SpriteAni.enabled = true;
        // Movement begins 0.1 seconds later, after the sprite animation has been reset to its
        // first frame.
        Invoke("InvokeStartMove", 0.1f);
    }

    private void InvokeStartMove()
    {
        IsCanMove = true;
    }

    // Update is called once per frame
	void Update () 
    {
        if (IsCanMove)
        {
            // Moves at a fixed 0.8 world units per second. Arrival counts once the squared
            // distance drops below 0.01, which is within 0.1 units.
            MyTransform.position = Vector3.MoveTowards(MyTransform.position, TargetPos, Time.deltaTime*0.8f);
            if ((MyTransform.position - TargetPos).sqrMagnitude < 0.01f)
            {
                // Cleared before despawning, so a reused pooled coin stays still until its next
                // Init.
                IsCanMove = false;
                if (_isSpawn)
                {
                    GamePoolManager_40000118.Instance.GoldSpawnPool.Despawn(transform);
                }
                else
                {
                    Destroy(gameObject);
                }
            }
        }
	}
}
}
