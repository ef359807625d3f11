/*
 * During the GameState_Jiesuan state, each attached object at or right of the water wave's x
 * position is shown when bgId matches the current background index and hidden otherwise.
 */
using System.Collections.Generic;
using Game_Fish;
using UnityEngine;
using LitJson;

namespace Game_40000112
{
public class BackgroundAttachment_40000112 : MonoBehaviour
{
    public int bgId;
    public List<GameObject> attachmentList;

    void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	    if (GameManager_40000112.Instance.CurrentGameState == GameState.GameState_Jiesuan)
	    {
	        foreach (GameObject t in attachmentList)
	        {
	            // Objects with x below the wave's x keep their current state; the test repeats
	            // every frame.
	            if (t.transform.localPosition.x >=
	                GameUIManager_40000112.Instance.Trans_WaterWave.localPosition.x)
	            {
                    if (bgId == GameUIManager_40000112.Instance.curBgIndex)
                    {
                        t.SetActive(true);
                    }
                    else
                    {
                        t.SetActive(false);
                    }
	            }
	        }
	    }
	}
}
}
