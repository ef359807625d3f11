/*
 * Scrolls three strips through four vertical slots and stops with the strip chosen by chZXHIndex
 * in the middle slot, then fires onFinished and disables itself. GameOpenPrize sets the stop strip
 * and duration and starts the motion.
 */
using UnityEngine;
using System.Collections.Generic;

public class UITurnCtrl : MonoBehaviour
{
	public Transform[] mTrans;


	[HideInInspector]
	public float duration = 1f;
	[HideInInspector]
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
	private float mFactor = 0;

	private int[] posindex = new int[3];
	private Vector3[] position = new Vector3[4];

	private int stopindex = -1;

	[HideInInspector]
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	private float WaiteEnd = 6.5f;	//开奖时保留时间
	private float TurnTime = 3.5f;	//转动时间
	public void SetOnFinished(EventDelegate.Callback del)
	{
		EventDelegate.Set(onFinished, del);
	}

	void Awake()
	{
		for(int i = 0; i < position.Length; ++i)
		{
			// Slots sit at y = −60, 0, 60 and 120; the three strips start in the first three.
			position[i] = new Vector3(0, (i - 1) * 60, 0);
		}

		for(int i = 0; i < 3; ++i)
		{
			posindex[i] = i;
			mTrans[i].localPosition = position[posindex[i]];
		}
	}

	void Update()
	{
		mFactor += RealTime.deltaTime * 1f / duration;
		// The per-frame step grows along the ease curve and stops growing once the factor passes
		// 0.95.
		float temp = animationCurve.Evaluate(Mathf.Clamp(mFactor, 0, 0.95f)) * 10f;
		for(int i = 0; i < 3; ++i)
		{
			mTrans[i].localPosition = Vector3.MoveTowards(mTrans[i].localPosition, position[posindex[i]], temp);
		}
		
		Vector3 tarVec = position[posindex[stopindex]] - mTrans[stopindex].localPosition;
		bool bFinish = false;
		// When the stop strip reaches its slot, all strips snap and move one slot up, and a strip
		// leaving y = 120 reappears at −60 heading for 0. The run ends at the first such arrival
		// at y = 0 after the factor reaches 0.95.
		if(tarVec.sqrMagnitude < 0.1f)
		{
			bFinish = (0.95f <= mFactor && 1 == posindex[stopindex]);
			for(int i = 0; i < 3; ++i)
			{
				mTrans[i].localPosition = position[posindex[i]];
				posindex[i] = (posindex[i] + 1) % 4;

				if(posindex[i] == 0)
				{
					mTrans[i].localPosition = position[posindex[i]];
					posindex[i] = 1;
				}
			}
		}

		if(bFinish)
		{
			if(null != onFinished)
			{
				EventDelegate.Execute(onFinished);
			}
			enabled = false;
		}
	}

	public void GameOpenPrize(OpenPrise Prise)
	{
		stopindex = Mathf.Abs(Prise.chZXHIndex % 3);
		// For example, iLeaveTime 20000 gives 20 − 6.5 − 7 = 6.5 s. Values above 8 are capped at
		// 8, and 3 or less becomes 0.1.
		duration = Prise.iLeaveTime / 1000 - WaiteEnd - 7.0f;
		if(8 < duration)
		{
			duration = 8;
		}
		else if(duration <= 3)
		{
			duration = 0.1f;
		}
		
		mFactor = 0;
		enabled = true;
		Update();
	}
}
