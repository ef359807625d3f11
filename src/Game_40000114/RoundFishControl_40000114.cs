/*
 * Spins a group of fish around this object's transform for a set time, then releases each live
 * fish into the shared fish parent on a two-point straight path along its facing. The group object
 * is destroyed half a second later. InitData stores the spin parameters and starts the spin at
 * once or after a delay. InitDataOnly only stores them, so CanStartMove must be set some other way
 * before Update rotates anything.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game_Fish;

namespace Game_40000114 {

	public class RoundFishControl_40000114 : MonoBehaviour {

		public float RotateTime;
		public float RotateSpeed;
		public float LeaveSpeed;
		public Vector3 RotateDirection;
		public bool CanStartMove;

		public List<Fish_40000114> MyFishList = new List<Fish_40000114>();
        private Transform MyTransform;

        private bool _isStart;
		void Start()
        {
             

        }
		
		public void InitData(float rotateTime,float rotateSpeed,float leaveSpeed,Vector3 rotateDirection,float waitTime=0)
        {
			RotateTime = rotateTime;
			RotateSpeed = rotateSpeed;
			LeaveSpeed = leaveSpeed;
			RotateDirection = rotateDirection;
			MyTransform = transform;
			if(waitTime>0)
			{
				StartCoroutine(DelaySetStart(waitTime));
			}
			else
			{
				CanStartMove = true;
			}

		}

		public void InitDataOnly(float rotateTime, float rotateSpeed, float leaveSpeed, Vector3 rotateDirection)
		{
			RotateTime = rotateTime;
			RotateSpeed = rotateSpeed;
			LeaveSpeed = leaveSpeed;
			RotateDirection = rotateDirection;
			MyTransform = transform;
		}

		IEnumerator DelaySetStart(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
			CanStartMove=true;
        }

		// Update is called once per frame
		void Update () {
			if(CanStartMove)
			{
				// RotateTime counts down by frame time. The release coroutine starts once, on the
				// frame the countdown crosses zero, because later frames fail the RotateTime>0
				// check.
				if(RotateTime>0)
				{
					MyTransform.Rotate(RotateDirection * Time.deltaTime * RotateSpeed);
					RotateTime -= Time.deltaTime;
					if(RotateTime<=0)
					{
						StartCoroutine(ChangeFishParent());
					}
				}
			}
		}

		IEnumerator ChangeFishParent()
		{
			for(int i=0;i<MyFishList.Count;i++)
			{
				Fish_40000114 fish = MyFishList[i];
				
				if(fish == null || fish.IsDead)
					continue;

				fish.transform.parent = GameUIManager_40000114.Instance.Parent_Fish;
				List<FishPoint> fishPointList = new List<FishPoint>();
                FishPoint fishPoint = new FishPoint();
                fishPoint.MovePoint = fish.transform.localPosition;
				fishPoint.MoveSpeed = LeaveSpeed;
                FishPoint fishPoint2 = new FishPoint();
				fishPoint2.MoveSpeed =LeaveSpeed;
				// Expresses the fish's world forward direction in the local space of the group's
				// parent. The second point is the fish's local position plus 10 units along that
				// direction.
				Vector3 forwordDirct = MyTransform.parent.InverseTransformDirection(fish.transform.TransformDirection(Vector3.forward));
				fishPoint2.MovePoint = fish.transform.localPosition + forwordDirct * 10f ;
				
				fishPointList.Add(fishPoint);
				fishPointList.Add(fishPoint2);
				fish.FishPointList = fishPointList;
				fish.InitMoveData();
			}
			yield return new WaitForSeconds(0.5f);
			Destroy(gameObject);
		}
	}
}
