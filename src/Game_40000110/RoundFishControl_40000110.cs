/*
 * Spins a ring of fish for a set time, then sends each live fish off on its own straight path and
 * removes the ring. InitData supplies the timing and speeds and arms Update. When the countdown
 * ends, Update starts ChangeFishParent, which hands each fish over to the shared fish layer before
 * the ring object is destroyed.
 */
namespace Game_40000110
{
    using Game_Fish;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class RoundFishControl_40000110 : MonoBehaviour
    {
        public float RotateTime;
        public float RotateSpeed;
        public float LeaveSpeed;
        public Vector3 RotateDirection;
        public List<Fish_40000110> MyFishList = new List<Fish_40000110>();
        public bool CanStartMove;

        private Transform MyTransform;

        private void Start()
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

        private void Update()
        {
            // RotateTime drops to zero or below on the frame that starts the coroutine, so this
            // branch and the coroutine run only once per InitData call.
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

        private IEnumerator ChangeFishParent()
        {
            for (int i = 0; i < MyFishList.Count; i++)
            {
                Fish_40000110 fish = MyFishList[i];
                if (fish == null || fish.IsDead)
                {
                    continue;
                }
                // Setting parent keeps the fish's world position, so localPosition below is
                // measured in the fish layer's space.
                fish.transform.parent = GameUIManager_40000110.Instance.Parent_Fish;
                List<FishPoint> fishPointList = new List<FishPoint>();
                FishPoint fishPoint1 = new FishPoint();
                fishPoint1.MovePoint = fish.transform.localPosition;
                fishPoint1.MoveSpeed = LeaveSpeed;
                FishPoint fishPoint2 = new FishPoint();
                fishPoint2.MoveSpeed = LeaveSpeed;
                // The fish's forward direction is converted into the local space of the ring's
                // parent. The second path point lies 10 units ahead along that direction, and both
                // points use LeaveSpeed.
                Vector3 forwordDirct = MyTransform.parent.InverseTransformDirection(fish.transform.TransformDirection(Vector3.forward));
                fishPoint2.MovePoint = fish.transform.localPosition + forwordDirct * 10;
                fishPointList.Add(fishPoint1);
                fishPointList.Add(fishPoint2);
                fish.FishPointList = fishPointList;
                fish.InitMoveData();
            }
            yield return new WaitForSeconds(0.5f);
            Destroy(gameObject);
        }
    }
}
