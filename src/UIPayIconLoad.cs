/*
 * Loads an image packaged in the Android APK's assets folder through a jar:file URL and shows it
 * pixel-perfect on this object's UITexture; OnDisable unloads the request's asset bundle if it has
 * one.
 */
using UnityEngine;
using System.Collections;

public class UIPayIconLoad : MonoBehaviour {

	WWW www;
	// Use this for initialization
	IEnumerator Start ()
	{
		string url = string.Empty;
		url = "jar:file:" + Application.dataPath + "!/assets/dsf.png";  //图片在这个apk的具体路径的格式 ： jar:file:" + Application.dataPath + "!/assets/图片名   
		Debug.Log("pay icon url:" + url);
		if(!string.IsNullOrEmpty(url))
		{
			www = new WWW(url);
			yield return www;
			
			UITexture tex = GetComponent<UITexture>();
			tex.mainTexture = www.texture;
			tex.MakePixelPerfect();
		}
	}
	
	void OnDisable()
	{
		if(www != null && www.assetBundle != null)
		{
			www.assetBundle.Unload(true);
		}
	}
}
