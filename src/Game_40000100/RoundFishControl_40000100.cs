/*
 * Spins a ring of fish as one body, then sends each living fish off on its own. InitData sets the
 * timing and speeds and arms the spin. Update rotates the ring each frame until RotateTime runs
 * out, then starts a coroutine. The coroutine reparents every fish still alive to the shared fish
 * parent, gives it a two-point straight path along its facing, and destroys the ring half a second
 * later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Debuger;

namespace Game_40000100
{
    public class RoundFishControl_40000100 : MonoBehaviour
    {
        /// <summary>
        /// Entries may be null or dead by the end of the spin; those are skipped when the ring
        /// breaks up.
        /// </summary>
        public List<Fish_40000100> MyFishList = new List<Fish_40000100>();//圆圈上的鱼的集合

        public float RotateTime;                                        //整体旋转的时间（往左旋转+右旋转的时间）
        public float RotateSpeed;                                      //整体旋转的速度
        public float LeaveSpeed;                                      //鱼退场的速度

        public Vector3 RotateDirection;                               //旋转的方向      这里（0，-1）是往左          （0，1）是往右
        public bool CanStartMove;                                     //是否可以开始移动
        private Transform MyTransform;                                //自己的位置信息

        void Start()
        {
        }

        /// <summary>
        /// 鱼群的初始化信息
        /// </summary>
        /// <param name="rotateTime"></param>
        public void InitData(float rotateTime, float rotateSpeed, float leaveSpeed, Vector3 rotateDirection)
        {
            RotateTime = rotateTime;
            RotateSpeed = rotateSpeed;
            LeaveSpeed = leaveSpeed;
            RotateDirection = rotateDirection;
            MyTransform = transform;
            CanStartMove = true;
        }
        void Update()
        {
            if (CanStartMove && RotateTime > 0)          //整体旋转
            {
                // Turns in world space by RotateDirection times RotateSpeed degrees per second.
                // For example, direction (0,-1,0) and speed 30 turn the ring 30 degrees a second
                // about the world Y axis, 120 degrees over a RotateTime of 4.
                MyTransform.Rotate(RotateDirection * Time.deltaTime * RotateSpeed, Space.World);
                RotateTime -= Time.deltaTime;

                // RotateTime crosses zero once, and after that the outer check stays false, so the
                // coroutine starts a single time.
                if (RotateTime <= 0)                        //旋转结束（接下来是鱼群退场）
                {
                    StartCoroutine(ChangeFishParent());
                }
            }
        }
        IEnumerator ChangeFishParent()
        {
            for (int i = 0; i < MyFishList.Count; i++)             //改变鱼的父级（脱离自己）
            {
                Fish_40000100 fish = MyFishList[i];
                if (fish == null || fish.IsDead || fish.transform == null)            //鱼已经死亡时（不往下执行）
                {
                    continue;
                }

                // Reparenting first keeps the fish alive when the ring is destroyed; fish skipped
                // above stay children and are destroyed with it.
                fish.transform.parent=GameUIManager_40000100.Instance.Parent_Fish;          //改变了父级（脱离自己干自己的）

                List<Game_Fish.FishPoint> fishPointList = new List<Game_Fish.FishPoint>();
                Game_Fish.FishPoint fishPoint1 = new Game_Fish.FishPoint();
                fishPoint1.MovePoint = fish.transform.localPosition;
                fishPoint1.MoveSpeed = LeaveSpeed;

                Game_Fish.FishPoint fishPoint2 = new Game_Fish.FishPoint();
                fishPoint2.MoveSpeed = LeaveSpeed;
                // The fish's forward axis is taken to world space and then into the space of the
                // ring's parent to give the exit direction. The second point lies 10 units along
                // it from the first.
                Vector3 forwordDirct = MyTransform.parent.InverseTransformDirection(fish.transform.TransformDirection(Vector3.forward));  //这个鱼最后要往前飞的方向
                fishPoint2.MovePoint = fish.transform.localPosition + forwordDirct * 10;

                fishPointList.Add(fishPoint1);
                fishPointList.Add(fishPoint2);

                fish.FishPointList = fishPointList;
                fish.InitMoveData();
            }
            yield return new WaitForSeconds(0.5f);
            Destroy(gameObject);                                                                      //延时安全起见，也可以不用延时（提前保险）

        }
    }

}
