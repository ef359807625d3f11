/*
 * Spins a group of fish for a set time and then lets them swim off. InitData stores the rotation
 * time, speed, leave speed and axis and arms movement. Update rotates this transform until
 * RotateTime runs out, then starts a coroutine once. The coroutine moves every live fish in
 * MyFishList under the shared fish parent, gives each a two-point path along its current facing,
 * and destroys this object half a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game_40000102
{
    public class RoundFishControl_40000102 : MonoBehaviour
    {
        public float RotateTime;
        public float RotateSpeed;
        public float LeaveSpeed;
        public Vector3 RotateDirection;
        public bool CanStartMove;

        public List<Fish_40000102> MyFishList = new List<Fish_40000102>();

        Transform MyTransform;


        // Use this for initialization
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
        }

        // Update is called once per frame
        void Update()
        {
            // Once RotateTime drops to zero or below, this condition fails, so the coroutine is
            // started only once.
            if (CanStartMove && RotateTime > 0)
            {

                // RotateDirection sets the axis and RotateSpeed scales it into degrees per second.
                MyTransform.Rotate(RotateDirection * Time.deltaTime * RotateSpeed);

                RotateTime -= Time.deltaTime;

                if (RotateTime <= 0)
                {
                    StartCoroutine(ChangeFishParent());

                }
            }
        }

        IEnumerator ChangeFishParent()
        {

            for (int i = 0; i < MyFishList.Count; i++)
            {
                Fish_40000102 fish = MyFishList[i];

                if (fish == null || fish.IsDead)
                    continue;


                // The parent changes before localPosition is read, so both path points are in the
                // shared fish parent's space.
                fish.transform.parent = GameUIManager_40000102.Instance.Parent_Fish;
                List<FishPoint> fishPointList = new List<FishPoint>();
                FishPoint fishPoint = new FishPoint();
                fishPoint.MovePoint = fish.transform.localPosition;
                fishPoint.MoveSpeed = LeaveSpeed;
                FishPoint fishPoint1 = new FishPoint();

                fishPoint1.MoveSpeed = LeaveSpeed;
                // The fish's world forward direction, expressed in the space of this object's
                // parent; the end point lies 10 units along it from the start point.
                Vector3 forwordDirct = MyTransform.parent.InverseTransformDirection(fish.transform.TransformDirection(Vector3.forward));
                fishPoint1.MovePoint = fish.transform.localPosition + forwordDirct * 10;

                fishPointList.Add(fishPoint);
                fishPointList.Add(fishPoint1);
                fish.FishPointList = fishPointList;
                fish.InitMoveData();
            }


            // Live fish were moved out above, so destroying this object no longer takes them with
            // it. Dead fish still under it are destroyed along with it.
            yield return new WaitForSeconds(0.5f);
            Destroy(this.gameObject);

        }
    }
}
