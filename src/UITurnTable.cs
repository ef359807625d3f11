/*
 * Eases a transform's local rotation from its current angle to a target. Play records the start
 * and end angles and runs the first Update at once, and Update interpolates until done, then fires
 * onFinished and disables itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class UITurnTable : MonoBehaviour
{
	[HideInInspector]
	public Vector3 from;
	[HideInInspector]
	public Vector3 to;

	[HideInInspector]
	public float duration = 1f;
	[HideInInspector]
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
	private float mFactor = 0;
	private Transform mTrans;
	[HideInInspector]
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	
	public void SetOnFinished(EventDelegate.Callback del)
	{
		EventDelegate.Set(onFinished, del);
	}

	void Awake()
	{
		mTrans = transform;
	}

	void Update()
	{
		if(duration <= 0)
		{
			// A zero duration snaps to the target and fires onFinished; a negative one only snaps,
			// which callers use to jump to an angle without callbacks.
			if(mTrans.localRotation.eulerAngles.y != to.z)
			{
				mTrans.localRotation = Quaternion.Euler(to.x,to.y,to.z);
			}
			if(null != onFinished && duration == 0)
			{
				EventDelegate.Execute(onFinished);
			}
			enabled = false;
		}
		else
		{
			mFactor += RealTime.deltaTime * 1f / duration;
			if(mFactor >= 1f)
			{
				mTrans.localRotation = Quaternion.Euler(to.x,to.y,to.z);
				mFactor = 0f;
				if(null != onFinished)
				{
					EventDelegate.Execute(onFinished);
				}
				enabled = false;
			}
			else
			{
				float temp = animationCurve.Evaluate(Mathf.Clamp01(mFactor));
				// Interpolating raw Euler values rather than quaternions lets targets such as
				// −1080 spin several full turns.
				mTrans.localRotation = Quaternion.Euler(new Vector3(Mathf.Lerp(from.x, to.x, temp), Mathf.Lerp(from.y, to.y, temp), Mathf.Lerp(from.z, to.z, temp)));
			}
		}
	}

	public void Play(float overtime, float endPos)
	{
		duration = overtime;
		from.z = (mTrans.localRotation.eulerAngles.y);
		to.z = endPos;

		mFactor = 0;
		enabled = true;
		Update();
	}
}
