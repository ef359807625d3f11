/*
 * Flies a pooled gold coin to a target point. Init restarts its frame animation and stores the
 * target, and a 0.08 second Invoke delay lets the coin animate in place first. Update then moves
 * it in world space until it arrives and returns it to GoldSpawnPool.
 */
using UnityEngine;
using Debuger;

namespace Game_40000100
{
    public class MoneyGold_40000100 : MonoBehaviour
    {
        private UISpriteAnimation SpriteAni;                              //动态金币的动画

        private Vector3 TargetPos;                                      //金币移动的目标点
        private bool IsCanMove;                                          //是否可以移动
        private Transform MyTransform;                                  //物品的Transform
        /// <summary>
        /// Must run on every spawn from the pool, since it resets the animation and target; the
        /// animation component is looked up once and then cached.
        /// </summary>
        public void Init( Vector3 targetPos)
        {
            if (SpriteAni == null)
            {
                SpriteAni = GetComponent<UISpriteAnimation>();
            }
            MyTransform = transform;
            SpriteAni.ResetToBeginning();                               //金币动画重头开始放
            TargetPos = targetPos;                                      //传进来的飞行目标点
            SpriteAni.enabled = true;
            Invoke("InvokeStartMove", 0.08f);
        }

        void InvokeStartMove()
        {
            IsCanMove = true;
        }
        void Update()
        {
            if (IsCanMove)                                           //移动
            {
                // Speed is 1 world unit per second, so a target 3 units away takes about 3
                // seconds.
                MyTransform.position = Vector3.MoveTowards(MyTransform.position, TargetPos, Time.deltaTime * 1f);
                //飞往目标点
                if ((MyTransform.position - TargetPos).sqrMagnitude < 0.01f)                    //移动完成时
                {
                    // Arrival means within 0.1 units (squared distance below 0.01). Movement is
                    // turned off before despawning, so a reused coin stays still until its next
                    // Init.
                    IsCanMove = false;
                    GamePoolManager_40000100.Instance.GoldSpawnPool.Despawn(transform);
                }
            }

        }
    }

}
