/*
 * Cycles a label through the values received in StatUpdate, then settles on the final value with
 * EndUpdate. The list holds the given values followed by the last value.
 */
using UnityEngine;
using System.Collections.Generic;
using Game_11000800;

public class UICaijing : MonoBehaviour 
{
	[SerializeField]private UILabel UIL_Caijin;
	[System.NonSerialized]public List<int> mListHandsel = new List<int> ();
	
	private float timeout = 0.5f;
	private float updatetime = 0;
	private float curtime = 0;
	private int curindex = 0;
	
	void Start () 
	{
	
	}
	
	void Update ()
	{

		if (mListHandsel.Count > 0)
		{
			// The index steps each frame modulo Count-1. With three entries it cycles 0,1,0,1, and
			// with two it stays at 0, so the appended last value is not reached.
			curindex = mListHandsel.Count > 1 ? (curindex + 1) % (mListHandsel.Count-1) : 0;
			updatetime += Time.deltaTime;
			curtime += Time.deltaTime;
			// Below timeout minus 3 seconds the label changes about once a second, and after that
			// every 0.3 s. With the starting timeout of 0.5, the fast rate applies at once.
			if (updatetime < timeout - 3)
			{
				if (curtime > 1)
				{
					curtime = 0;
					
					UIL_Caijin.text = mListHandsel[curindex].ToString();
				}
				
			}
			else
			{
				if (curtime > 0.3f)
				{
					curtime = 0;
					
					UIL_Caijin.text = mListHandsel[curindex].ToString();
				}
			}
		}
	}

	public void StatUpdate(GameStateUpdate_Note msg)
	{
		updatetime = 0;
		curtime = 0;
		timeout = msg.Tick / 1000;

		mListHandsel.Clear ();
		for (int i = 0; i < msg.mHandselCount; i++)
		{
			mListHandsel.Add(msg.mHandselData[i]);
		}
		mListHandsel.Add (msg.mLastHandsel);
	}

	public void StatUpdate(int[] mHandselData, int mHandselCount, int mLastHandsel, int Tick)
	{
		updatetime = 0;
		curtime = 0;
		// Integer division: a Tick of 2500 gives 2 seconds.
		timeout = Tick / 1000;
		
		mListHandsel.Clear ();
		for (int i = 0; i < mHandselCount; i++)
		{
			mListHandsel.Add(mHandselData[i]);
		}
		mListHandsel.Add (mLastHandsel);
	}

	public void EndUpdate()
	{
		if (mListHandsel.Count > 0)
		{
			// Holds the last value, which is the one left on the label.
			int lastindex = mListHandsel[mListHandsel.Count - 1];
			mListHandsel.Clear ();
			
			UIL_Caijin.text = lastindex.ToString();
		}
	}

	public void EndUpdate(int mLastHandsel)
	{
		UIL_Caijin.text = mLastHandsel.ToString();

	}
}
