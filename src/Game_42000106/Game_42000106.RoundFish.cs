/*
 * Spins a group of fish as one object, then releases them. InitData sets the timing, speeds and
 * axis, and starts a real-time clock. Update turns the group each frame until RotateTime seconds
 * have passed. ChangeFishParent then moves every live fish under the shared fish parent, gives it
 * a straight two-point path along its current facing and starts its movement. Half a second later
 * it destroys the group object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game_Fish;





namespace Game_42000106
{
    public class RoundFishControl_42000106 : MonoBehaviour
    {
        public float RotateTime;       //旋转时间
        public float RotateSpeed;       //旋转速度
        public float LeaveSpeed;        //旋转后, 鱼离开的速度
        public Vector3 RotateDirection;  // 旋转方向
        public bool CanStartMove;        // 是否开始旋转
        public List<Fish_42000106> MyFishList = new List<Fish_42000106>();
        Transform MyTransform;
        float start_rotate_time;

        /// <summary>
        /// Update compares against RotateTime on every frame, so calling this during the spin
        /// lengthens or shortens the spin that is already running.
        /// </summary>
        public void SetRotateTime(float _time)
        {
            RotateTime = _time;
        }

        void Start()
        {
        }

        public void InitData(float rotateTime, float rotateSpeed, float leaveSpeed, Vector3 rotateDirection)
        {
            RotateTime = rotateTime;
            RotateSpeed = rotateSpeed;
            LeaveSpeed = leaveSpeed;
            RotateDirection = rotateDirection;
            MyTransform = this.transform;
            CanStartMove = true;
            start_rotate_time = Time.realtimeSinceStartup;
        }



        void Update()
        {
            if (CanStartMove)
            {
                // Elapsed time comes from realtimeSinceStartup, which Time.timeScale does not
                // affect. The rotation step below uses scaled deltaTime.
                float delta_time = Time.realtimeSinceStartup - start_rotate_time;
                if (RotateTime > delta_time)
                {
                    // The turn per frame is RotateDirection × deltaTime × RotateSpeed degrees
                    // around world axes. For example, direction (0,0,1) with speed 30 turns the
                    // group 30° per second around world z.
                    MyTransform.Rotate(RotateDirection * Time.deltaTime * RotateSpeed, Space.World);

                }
                else
                {
                    // The flag is cleared before the coroutine starts, so the fish are released
                    // only once.
                    CanStartMove = false;
                    StartCoroutine(ChangeFishParent());

                }
            }
        }

        IEnumerator ChangeFishParent()
        {
            for (int i = 0; i < MyFishList.Count; i++)
            {
                Fish_42000106 fish = MyFishList[i];
                // Null or dead fish are skipped and stay children of this object, so they go with
                // it when it is destroyed.
                if (fish == null || fish.IsDead) { continue; }
                fish.transform.parent = GameUIManager_42000106.Instance.Parent_Fish;
                List<FishPoint> fishPointList = new List<FishPoint>();
                FishPoint fishPoint1 = new FishPoint();
                fishPoint1.MovePoint = fish.transform.localPosition;
                fishPoint1.MoveSpeed = LeaveSpeed;
                FishPoint fishPoint2 = new FishPoint();
                fishPoint2.MoveSpeed = LeaveSpeed;
                // The fish's world forward is expressed in the axes of this group's parent, which
                // must exist. The second point lies 10 of those units ahead of the fish's current
                // local position.
                Vector3 forwordDirct = MyTransform.parent.InverseTransformDirection(fish.transform.TransformDirection(Vector3.forward));
                fishPoint2.MovePoint = fish.transform.localPosition + forwordDirct * 10;
                fishPointList.Add(fishPoint1);
                fishPointList.Add(fishPoint2);
                fish.FishPointList = fishPointList;
                // InitMoveData runs after FishPointList is assigned, so the fish moves along the
                // new two-point path at LeaveSpeed.
                fish.InitMoveData();
            }
            yield return new WaitForSeconds(0.5f);
            Destroy(this.gameObject);
        }


    }
}
