/*
 * Shows one result: takes the icon from GameUIManager_11000800.strIcon by the result byte, toggles
 * the newest marker and resizes to the texture.
 */
using UnityEngine;
using Game_11000800;

public class UIRecordIterm : MonoBehaviour {

	public UITexture UISprite_Icon;

	public UnityEngine.GameObject Obj_First;

	void Start () {
	
	}

	public void ReSet(byte Index, bool bFirst)
	{
		Obj_First.SetActive (bFirst);
		// A null entry keeps the previously shown texture.
		if(GameUIManager_11000800.Instance.strIcon[Index]!=null)
			UISprite_Icon.mainTexture = GameUIManager_11000800.Instance.strIcon[Index];

		UISprite_Icon.MakePixelPerfect ();


	}
}
