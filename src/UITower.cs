/*
 * Drives the tower and plate prize wheel. Awake binds 24 color panels and 24 plates from the
 * scene, and the Load coroutines fetch halo textures and animal models from asset bundles. In each
 * round, NotyfyUserBet lays out the animals and colors and GameOpenPrize spins both turntables to
 * the winning slot. The plate table's finish callback then swings the winning plate out while
 * Update turns it by hand. GameAccounts and OnCameraBack send the plate and camera back and reset
 * the shared prize indices to -1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UITower : MonoBehaviour
{
	public UITurnTable Turn_Tower;
	public UITurnTable Turn_Dunzi;

	public GameObject Obj_Camera;
	
	[HideInInspector]
	public List<GameObject> listDunzi;

	[HideInInspector]
	public List<MeshRenderer> listColorPanel;
	public UILight				mLight;

	public Material[] listMaterial;

	/// <summary>
	/// Degrees per second that Update turns the winning plate. CurTurnTime and TotalTurnTime time
	/// that turn, and the turn keeps running only while TotalTurnTime is above zero.
	/// </summary>
	private float AnimalSpreed = 0.0f;
	private float CurTurnTime = 0.0f;
	private float TotalTurnTime = 0.0f;

	[HideInInspector]
	public Texture[] mTexture = new Texture[3];

	[HideInInspector]
	public Object[] Obj_Animal = new GameObject[4];
	//显示在动物、塔、盘子上的光环图片资源

	private List<GameObject> listAnimal = new List<GameObject>();
		//显示在盘子上的动物小模型

	private List<UICycle> listCycle = new List<UICycle>();
	//显示在动物、塔、盘子上的光环脚本
	private int nPrizeIndex = -1;
	/// <summary>
	/// The prize indices are -1 between rounds. A non-negative nAnimalIndex means a plate is still
	/// turned out and must be sent back before the next spin.
	/// </summary>
	private int nColorIndex = -1;
	private int nAnimalIndex = -1;

	/// <summary>
	/// One entry per slot: ArrayColor picks a material from listMaterial, and ArrayAnimal picks a
	/// model from Obj_Animal (0 to 3).
	/// </summary>
	private byte[] ArrayColor  = new byte[24];	
	private 	byte[] ArrayAnimal = new byte[24];

	private float WaiteTime = 0.5f;
	private float WaiteEnd = 6.5f;	//开奖时保留时间
	private float TurnTime = 3.5f;	//转动时间

	void Awake()
	{
		for(int i = 1; i <= 24; ++i)
		{
			// PadLeft gives two-digit names, so i = 3 finds Pan03; the scene must hold all 24
			// panels and plates.
			string path = "SLWH_Tower/Pan" + i.ToString().PadLeft(2,'0');
			listColorPanel.Add(GameObject.Find(path).GetComponent<MeshRenderer>());
		}
		for(int i = 1; i <= 24; ++i)
		{
			string path = "SLWH_Tower/Dunzi/Dun" + i.ToString().PadLeft(2,'0');
			listDunzi.Add(GameObject.Find(path));

			GameObject cycle = listDunzi[i - 1].transform.GetChild(0).gameObject;
			UICycle script = cycle.AddComponent<UICycle>();
			script.Init();
			listCycle.Add(script);
		}
	}

	// Use this for initialization
	public IEnumerator Start()
	{
		// The plate table's finish starts the plate swing-out; the tower table's finish only
		// informs the UI.
		Turn_Dunzi.SetOnFinished(OnTurnFinish);
		Turn_Tower.SetOnFinished(OnTowerTurnFinish);
		yield return new WaitForEndOfFrame();
	}

	//加载动物、塔、盘子上光圈图片
	public IEnumerator LoadTexture()
	{
		WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Image/Cycle/Huan_Red.u3d"));
		yield return assets;
		if (assets.assetBundle != null)
		{
			mTexture[0] = assets.assetBundle.mainAsset as Texture;
			assets.assetBundle.Unload(false);
		}
		assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Image/Cycle/Huan_Green.u3d"));
		yield return assets;
		if (assets.assetBundle != null)
		{
			mTexture[1] = assets.assetBundle.mainAsset as Texture;
			assets.assetBundle.Unload(false);
		}
		assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Image/Cycle/Huan_Yellow.u3d"));
		yield return assets;
		if (assets.assetBundle != null)
		{
			mTexture[2] = assets.assetBundle.mainAsset as Texture;
			assets.assetBundle.Unload(false);
		}
	}

	//加载盘子上的动物小模型（只加载小模型资源，不实例化）
	public IEnumerator LoadAnimal()
	{
		WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/NGUI/Animal_Lion.u3d"));
		yield return assets;
		if (assets.assetBundle != null)
		{
			Obj_Animal[0] = assets.assetBundle.mainAsset;
			assets.assetBundle.Unload(false);
		}
		assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/NGUI/Animal_Panda.u3d"));
		yield return assets;
		if (assets.assetBundle != null)
		{
			Obj_Animal[1] = assets.assetBundle.mainAsset;
			assets.assetBundle.Unload(false);
		}
		assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/NGUI/Animal_Monkey.u3d"));
		yield return assets;
		if (assets.assetBundle != null)
		{
			Obj_Animal[2] = assets.assetBundle.mainAsset;
			assets.assetBundle.Unload(false);
		}
		assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/NGUI/Animal_Rabit.u3d"));
		yield return assets;
		if (assets.assetBundle != null)
		{
			Obj_Animal[3] = assets.assetBundle.mainAsset;
			assets.assetBundle.Unload(false);
		}

		yield return StartCoroutine(mLight.LoadTexture());
	}

	//设置盘子上的颜色外壳
	public IEnumerator SetPanelColor()
	{
		// Panels are recolored from last to first, 0.01 s apart; a null material is skipped
		// without waiting.
		for(int i = listColorPanel.Count - 1; i >= 0; --i)
		{
			int nIndex = (int)ArrayColor[i];
			if(null != listMaterial[nIndex])
			{
				listColorPanel[i].material= listMaterial[nIndex];
				yield return new WaitForSeconds(0.01f);
			}
		}
	}

	//请空盘子上的动物小模型
	public void ResetAnimal()
	{
		// Nothing is built until LoadAnimal has filled the first model slot, so earlier calls
		// leave the plates empty.
		if(null == Obj_Animal[0])
		{
			return;
		}
		for(int i = 0; i < listAnimal.Count; ++i)
		{
			GameManager_10905800.Instance.DestroyGameObject(listAnimal[i]);
		}
		listAnimal.Clear();

		for(int i = 0; i < 24; ++i)
		{
			GameObject obj = Instantiate(Obj_Animal[(int)ArrayAnimal[i]]) as GameObject;
			obj.transform.parent = listDunzi[i].transform;
			obj.transform.localPosition = new Vector3(0.0f,0.06f, 0.13f);
			obj.transform.localEulerAngles =  new Vector3(90.0f, 0, 0);
			obj.transform.localScale =  new Vector3(0.38f, 0.38f, 0.38f);
			obj.SetActive(true);

			listAnimal.Add(obj);
		}
	}

	//进入下注阶段：停止灯板闪烁，收回上次开奖的盘子和镜头，重置动物和颜色，隐藏光环
	public void NotyfyUserBet(NoteUserBet Note)
	{
		mLight.StopFlash();
		if(0 <= nAnimalIndex)
		{
			Obj_Camera.animation.Play("CameraBack");
			string name = "PanBack" + (nAnimalIndex+1).ToString();
			listDunzi[nAnimalIndex].animation.Play(name);
			nAnimalIndex = -1;
		}
		ResetAnimalAndColor(Note.byAnimal,Note.byColor);

		for(int i = 0; i < listCycle.Count; ++i)
		{
			listCycle[i].Hide();
		}
	}

	public void ResetAnimalAndColor(byte[] byAnimal, byte[] byColor)
	{
		// Because the count starts at 1, arrays with fewer than two non-zero entries (for example
		// all zeros) are skipped and the previous layout is kept.
		int nAnimalCount = 1;
		for(int i = 0; i < byAnimal.Length; ++i)
		{
			if(byAnimal[i] == 0)
			{
				nAnimalCount++;
			}
		}
		if(byAnimal.Length <= nAnimalCount)
		{
			return ;
		}
		System.Array.Copy(byAnimal, 0, ArrayAnimal, 0, ArrayAnimal.Length);
		ResetAnimal();

		System.Array.Copy(byColor, 0, ArrayColor, 0, ArrayColor.Length);
		StartCoroutine(SetPanelColor());
	}

	//游戏开奖，游戏中，塔和转盘先转出倒数第二圈
	public IEnumerator GameOpenPrize1(OpenPrise Prise)
	{
		// Same as GameOpenPrize, except that as a coroutine it starts the plate table 0.2 s after
		// the tower.
		if(0 <= nAnimalIndex)
		{
			Obj_Camera.animation.Play("CameraBack");
			string name = "PanBack" + (nAnimalIndex+1).ToString();
			listDunzi[nAnimalIndex].animation.Play(name);
		}
		nPrizeIndex = Prise.chPriseIndex;
		nAnimalIndex = Prise.chAnimalIndex;
		nColorIndex = Prise.chColorIndex;

		// Each slot is 15 degrees (24 × 15 = 360). For color 5 and animal 20, the plate offset is
		// (5 − 20 + 24) % 24 = 9.
		int Relative = GetRelativeIndex(nColorIndex, nAnimalIndex);

		// Time left for spinning after WaiteEnd seconds are kept for the result; with iLeaveTime
		// 20000 it is 20 − 6.5 = 13.5.
		float overtime = Prise.iLeaveTime / 1000 - WaiteEnd;
		// With too little time, both tables snap with duration 0, which in UITurnTable also fires
		// their finish callbacks at once.
		if(overtime <= TurnTime)
		{
			Turn_Tower.Play(0, nColorIndex * 15 - 360);
			Turn_Dunzi.Play(0, Relative * 15);
		}
		else
		{
			// Whole extra turns are clamped to 1 to 6. For example, 13.5 / 3.5 gives 3 turns, so
			// the tower ends at color × 15 − 1080 and the plates at offset × 15 + 1080, spinning
			// opposite ways.
			int nTurn = (int)(overtime / TurnTime);
			if(6 < nTurn)
			{
				nTurn = 6;
			}
			else if(nTurn <= 0)
			{
				nTurn = 1;
			}
			// The tower finishes 5 s before the plates; if that would be negative, it takes 70 %
			// of the time instead (overtime 4 gives 2.8 s).
			float towertime = overtime - 5.0f;
			if(towertime < 0)
			{
				towertime = overtime * 7/10;
			}
			Turn_Tower.Play(towertime, nColorIndex * 15 - nTurn * 360);
			yield return new WaitForSeconds(0.2f);
			Turn_Dunzi.Play(overtime, Relative * 15 + nTurn * 360);
		}
	}

	public void GameOpenPrize(OpenPrise Prise)
	{
		if(0 <= nAnimalIndex)
		{
			Obj_Camera.animation.Play("CameraBack");
			string name = "PanBack" + (nAnimalIndex+1).ToString();
			listDunzi[nAnimalIndex].animation.Play(name);
		}
		nPrizeIndex = Prise.chPriseIndex;
		nAnimalIndex = Prise.chAnimalIndex;
		nColorIndex = Prise.chColorIndex;
		
		int Relative = GetRelativeIndex(nColorIndex, nAnimalIndex);
		
		float overtime = Prise.iLeaveTime / 1000 - WaiteEnd;
		if(overtime <= TurnTime)
		{
			Turn_Tower.Play(0, nColorIndex * 15 - 360);
			Turn_Dunzi.Play(0, Relative * 15);
		}
		else
		{
			int nTurn = (int)(overtime / TurnTime);
			if(6 < nTurn)
			{
				nTurn = 6;
			}
			else if(nTurn <= 0)
			{
				nTurn = 1;
			}
			float towertime = overtime - 5.0f;
			if(towertime < 0)
			{
				towertime = overtime * 7/10;
			}
			Turn_Tower.Play(towertime, nColorIndex * 15 - nTurn * 360);
			Turn_Dunzi.Play(overtime, Relative * 15 + nTurn * 360);
		}
	}

	//转盘停止后，塔和转盘直接定位到开奖位置，盘子转出
	public void OnTurnFinish()
	{
		if(0 <= nAnimalIndex)
		{
			if(0 <= nColorIndex)
			{
				int Relative = GetRelativeIndex(nColorIndex, nAnimalIndex);
				// Duration -1 snaps both tables to the exact prize angle without firing onFinished
				// again, so this callback is not re-entered.
				Turn_Tower.Play(-1, nColorIndex * 15 - 360);
				Turn_Dunzi.Play(-1, Relative * 15);
			}
			Obj_Camera.animation.Play("Camera");
			string name = "Pan" + (nAnimalIndex+1).ToString();

			Animation dunzi = listDunzi[nAnimalIndex].animation;
			if(null != dunzi)
			{
				dunzi.Play(name);
				//盘子转出
				CurTurnTime = 0.0f;
				TotalTurnTime = dunzi.GetClip(name).length;
				// The speed makes the plate turn by 180 minus its current Y angle between
				// WaiteTime and the clip's end. For example, from 30 degrees with a 2.5 s clip, it
				// turns 150 / 2 = 75 degrees per second.
				AnimalSpreed = (180.0f -  listDunzi[nAnimalIndex].transform.eulerAngles.y) / (TotalTurnTime - WaiteTime);
			}
			// A negative prize index gives a negative remainder in C#, which skips the lamp flash
			// and halo.
			int nLightIndex = nPrizeIndex % 3;
			if(0 <= nLightIndex)
			{
				//闪烁灯板
				mLight.StartFlash(nLightIndex);
				//显示光环
				listCycle[nAnimalIndex].ShowColor(nLightIndex);
			}
		}
		GameUIManager_10905800.Instance.OnTurnFinish();
	}

	public void OnAnimalPlayFinish()
	{
	}

	//塔转动结束时通知界面
	public void OnTowerTurnFinish()
	{
		GameUIManager_10905800.Instance.OnTowerTurnFinish();
	}

	//结算消息到来
	public void GameAccounts(GameAccounts Accounts)
	{
		Debug.LogError(" UITower 结算消息到来！");
		// Acts only when a plate is out. It snaps to the final angles without callbacks, sends
		// plate and camera back, and calls OnCameraBack once the CameraBack clip has played.
		if(0 <= nAnimalIndex)
		{
			nPrizeIndex = Accounts.chPriseIndex;
			nAnimalIndex = Accounts.chAnimalIndex;
			nColorIndex = Accounts.chColorIndex;

			if(0 <= nColorIndex)
			{
				int Relative = GetRelativeIndex(nColorIndex, nAnimalIndex);
				Turn_Tower.Play(-1, nColorIndex * 15 - 360);
				Turn_Dunzi.Play(-1, Relative * 15);
			}

			string name = "PanBack" + (nAnimalIndex+1).ToString();
			listDunzi[nAnimalIndex].animation.Play(name);
			Obj_Camera.animation.Play("CameraBack");
			float backtime = Obj_Camera.animation.GetClip("CameraBack").length;
			Invoke("OnCameraBack", backtime);
		}
	}

	public void OnCameraBack()
	{
		if(0 <= nAnimalIndex)
		{
			Transform star = listDunzi[nAnimalIndex].transform.GetChild(1);
			if(null != star)
			{
				Animator animator = star.gameObject.GetComponent<Animator>();
				if(null != animator)
				{
					animator.SetBool("bPlay", false);
				}
			}
			listCycle[nAnimalIndex].Hide();
			mLight.StopFlash();
		}

		// Clearing the indices marks the round as done, so the next NotyfyUserBet or spin does not
		// send a plate back again.
		nColorIndex = -1;
		nAnimalIndex = -1;
		nPrizeIndex = -1;
	}

	//手动转动
	void Update()
	{
		if(0 < TotalTurnTime)
		{
			CurTurnTime += Time.deltaTime;
			if(nAnimalIndex < 0)
			{
				TotalTurnTime = 0;
				Debug.LogError("开奖出错！");
				return;
			}

			GameObject dunzi = listDunzi[nAnimalIndex];
			if(null == dunzi)
			{
				TotalTurnTime = 0;
				Debug.LogError("开奖出错！");
				return;
			}
			if(CurTurnTime < TotalTurnTime)
			{
				if(WaiteTime <= CurTurnTime)
				{
					dunzi.transform.Rotate(0, AnimalSpreed * Time.deltaTime, 0);
				}
			}
			else
			{
				// When the time is up, the plate's second child gets its animator flag set. The
				// timer is then cleared so this block runs once, and the UI is told the swing has
				// ended.
				Transform star = dunzi.transform.GetChild(1);
				if(null != star)
				{
					Animator animator = star.gameObject.GetComponent<Animator>();
					if(null != animator)
					{
						animator.SetBool("bPlay", true);
					}
				}
				CurTurnTime = 0;
				TotalTurnTime = 0;
				GameUIManager_10905800.Instance.OnAnimalTurnFinush();
				Debug.LogError(" 转动结束");
			}
		}
	}

	public int GetRelativeIndex(int nColorIndex, int nAnimalIndex)
	{
		int Relative = (nColorIndex - nAnimalIndex + 24) % 24;
		return Relative;
	}
	
	public void OnDestroy()
	{
	}
}
