/*
 * Spins a fish formation for a set time, then sends each live fish off on its own straight path.
 * InitData stores the spin time, the spin and leave speeds and the axis, and enables movement.
 * Update rotates the transform around RotateDirection by RotateSpeed per second and counts
 * RotateTime down. When the count reaches zero, a coroutine moves every fish under the shared fish
 * parent and gives it a two-point path leading 10 units along its current facing. The formation
 * object is destroyed half a second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game_Fish;

namespace Game_40000108
{
    public class RoundFishControl_40000108 : MonoBehaviour
    {
        public float RotateTime;

        public float RotateSpeed;

        public float LeaveSpeed;

        public Vector3 RotateDirection;

        public bool CanStartMove;

        public List<Fish_40000108> MyFishList = new List<Fish_40000108>();

        private Transform MyTransform;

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

            MyTransform = transform;

            CanStartMove = true;
        }

        // Update is called once per frame
        void Update()
        {
            // RotateTime is never positive again after the countdown ends, so the release
            // coroutine starts only once.
            if (CanStartMove && RotateTime > 0)
            {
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
                Fish_40000108 fish = MyFishList[i];

                // Skipped fish stay children of this object and are removed along with it when it
                // is destroyed.
                if (fish == null || fish.IsDead)
                {
                    continue;
                }

                fish.transform.parent = GameUIManager_40000108.Instance.Parent_Fish;

                List<FishPoint> fishPointList = new List<FishPoint>();

                FishPoint fishPoint1 = new FishPoint();
                // Unity keeps the world position when the parent changes, so this local position
                // is the fish's current spot under the new parent.
                fishPoint1.MovePoint = fish.transform.localPosition;
                fishPoint1.MoveSpeed = LeaveSpeed;

                FishPoint fishPoint2 = new FishPoint();
                fishPoint2.MoveSpeed = LeaveSpeed;
                // Takes the fish's forward direction to world space and then into the space of
                // this formation's parent, so the second point is 10 units ahead of where the fish
                // is facing at release.
                Vector3 forwordDirct = MyTransform.parent.InverseTransformDirection(fish.transform.TransformDirection(Vector3.forward));
                fishPoint2.MovePoint = fish.transform.localPosition + forwordDirct * 10;

                fishPointList.Add(fishPoint1);
                fishPointList.Add(fishPoint2);

                fish.FishPointList = fishPointList;

                fish.InitMoveData();
            }


            // The formation object lasts another half second after its fish are released.
            yield return new WaitForSeconds(0.5f);
            Destroy(gameObject);
        }

    }
}
