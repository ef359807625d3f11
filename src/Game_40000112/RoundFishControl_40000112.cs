/*
 * Spins a fish formation, then releases its fish. InitData starts the spin at once or after
 * waitTime, while InitDataOnly only stores the settings. When RotateTime runs out in Update, each
 * living fish is reparented to the fish layer, given a two-point straight path and started. The
 * formation object is destroyed half a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Game_Fish;

namespace Game_40000112
{
public class RoundFishControl_40000112 : MonoBehaviour 
{
	public float RotateTime;
	public float RotateSpeed;
	public float LeaveSpeed;
	public Vector3 RotateDirection;
	public bool CanStartMove;
	public List<Fish_40000112> MyFishList = new List<Fish_40000112>();
	Transform MyTransform;
	bool _isStart;
	void Start () 
	{
	
	}
	public void InitData(float rotateTime,float rotateSpeed,float leaveSpeed,Vector3 rotateDirection,float waitTime=0)
	{
		RotateTime = rotateTime;
		RotateSpeed = rotateSpeed;
		LeaveSpeed = leaveSpeed;
		RotateDirection = rotateDirection;
		// Update and the release coroutine use MyTransform, so one of the init methods must run
		// before CanStartMove becomes true.
		MyTransform = transform;

		if(waitTime > 0)
		{
			StartCoroutine(DelaySetStart(waitTime));
		}else
		{
			CanStartMove = true;
		}
	}

	public void InitDataOnly(float rotateTime,float rotateSpeed,float leaveSpeed,Vector3 rotateDirection)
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
		CanStartMove = true;
	}
	
	void Update () 
	{
		if(CanStartMove)
		{
			if(RotateTime > 0)
			{
				MyTransform.Rotate(RotateDirection * Time.deltaTime * RotateSpeed);
				RotateTime -= Time.deltaTime;
				// RotateTime crosses zero only once, so the release coroutine starts once.
				if(RotateTime <= 0)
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
			Fish_40000112 fish = MyFishList[i];
			if(fish == null || fish.IsDead)
			{
				continue;
			}
			
			fish.transform.parent = GameUIManager_40000112.Instance.Parent_Fish;
			List<FishPoint> fishPointList = new List<FishPoint>();
			FishPoint fishPoint = new FishPoint();
			fishPoint.MovePoint = fish.transform.localPosition;
			fishPoint.MoveSpeed = LeaveSpeed;
			
			FishPoint fishPoint1 = new FishPoint();
			fishPoint1.MoveSpeed = LeaveSpeed;
			// The fish's facing is expressed in the formation parent's local space, and the second
			// point lies 10 units along it. For example, a fish at local (2,0,0) facing local +z
			// gets (2,0,10).
			Vector3 forwordDirct = MyTransform.parent.InverseTransformDirection(fish.transform.TransformDirection(Vector3.forward));
			fishPoint1.MovePoint = fish.transform.localPosition + (forwordDirct*10);
			
			fishPointList.Add(fishPoint);
			fishPointList.Add(fishPoint1);
			fish.FishPointList = fishPointList;
			fish.InitMoveData();
		}
		yield return new WaitForSeconds(0.5f);
		Destroy(this.gameObject);
	}
}
}
