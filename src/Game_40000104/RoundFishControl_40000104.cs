/*
 * Spins a group of fish as one formation and then lets them go. InitData starts a timed rotation
 * in Update. When the timer runs out, a coroutine moves each live fish in MyFishList under the
 * shared fish parent and gives it a straight two-point exit path. It then destroys the formation
 * object half a second later.
 */
namespace Game_40000104
{
    using Game_Fish;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class RoundFishControl_40000104 : MonoBehaviour
    {
        public float RotateTime;
        public float RotateSpeed;
        public float LeaveSpeed;
        public Vector3 RotateDirection;
        public bool CanStartMove;
        private Transform MyTransform;
        public List<Fish_40000104> MyFishList = new List<Fish_40000104>();

        private void Start()
        {
        }

        public void InitData(float rotateTime, float rotateSpeed, float leaveSpeed, Vector3 rotateDirection)
        {
            RotateTime = rotateTime;
            RotateSpeed = rotateSpeed;
            LeaveSpeed = leaveSpeed;
            RotateDirection = rotateDirection;
            MyTransform = base.transform;
            CanStartMove = true;
        }

        private void Update()
        {
            // A rotateTime of zero or less means the formation never rotates and the fish are
            // never released.
            if (CanStartMove && RotateTime > 0f)
            {
                // RotateSpeed scales RotateDirection into degrees per second about the local axes;
                // for example, direction (0,0,1) with speed 30 turns 30 degrees a second.
                MyTransform.Rotate((RotateDirection * Time.deltaTime) * RotateSpeed, Space.Self);
                RotateTime -= Time.deltaTime;
                // The coroutine starts only once, because after this RotateTime is no longer
                // positive and the guard above stays false.
                if (RotateTime <= 0f)
                {
                    base.StartCoroutine(ChangeFishParent());
                }
            }
        }

        private IEnumerator ChangeFishParent()
        {
            int i = 0;
            for (; i < MyFishList.Count; i++)
            {
                Fish_40000104 fish = MyFishList[i];
                if (fish == null || fish.IsDead)
                {
                    continue;
                }
                // Reparenting keeps the fish's world position and keeps the fish alive when this
                // object is destroyed below, since Destroy also removes children.
                fish.transform.parent = GameUIManager_40000104.Instance.Parent_Fish;
                List<FishPoint> fishPointList = new List<FishPoint>();
                FishPoint fishPoint1 = new FishPoint();
                fishPoint1.MovePoint = fish.transform.localPosition;
                fishPoint1.MoveSpeed = LeaveSpeed;
                FishPoint fishPoint2 = new FishPoint();
                fishPoint2.MoveSpeed = LeaveSpeed;
                // This is the fish's world-space facing expressed in the space of the formation's
                // parent; the exit point lies 10 units along it and is reached at LeaveSpeed.
                Vector3 forwordDirct = MyTransform.parent.InverseTransformDirection(fish.transform.TransformDirection(Vector3.forward));
                fishPoint2.MovePoint = fish.transform.localPosition + forwordDirct * 10f;
                fishPointList.Add(fishPoint1);
                fishPointList.Add(fishPoint2);
                fish.FishPointList = fishPointList;
                fish.InitMoveData();
            }
            yield return new WaitForSeconds(0.5f);
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }
}
