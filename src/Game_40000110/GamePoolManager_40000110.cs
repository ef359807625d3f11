/*
 * Preloads pooled copies of bullet, net, coin and coin-value prefabs so they can be spawned during
 * play instead of being created on demand. Each Init method wraps an assigned prefab Transform in
 * a PrefabPool, sets how many copies to preload, turns its logging off and registers it with one
 * of four SpawnPool fields. A single scene instance is reached through the static Instance
 * property, which looks it up lazily and is reset when the object is destroyed.
 */
namespace Game_40000110 {
using UnityEngine;

public class GamePoolManager_40000110 : MonoBehaviour {
	public SpawnPool BulletSpawnPool;
	public SpawnPool NetSpawnPool;
	public SpawnPool GoldSpawnPool;
	public SpawnPool GoldNumSpawnPool;
	

	public Transform Trans_Bullet_2;
	public Transform Trans_Bullet_3;

	public Transform Trans_BulletBlue_2;
	public Transform Trans_BulletBlue_3;

	public Transform Trans_BulletRed_2;
	public Transform Trans_BulletRed_3;

	//所有网
	public Transform Trans_Net_2;
	public Transform Trans_Net_3;
	
	public Transform Trans_NetBlue_2;
	public Transform Trans_NetBlue_3;
	
	public Transform Trans_NetRed_2;
	public Transform Trans_NetRed_3;
	
	public Transform Trans_NetGreen_2;
	public Transform Trans_NetGreen_3;
	
	public Transform Trans_NetYellow_2;
	public Transform Trans_NetYellow_3;	
	
	public Transform Trans_NetPurple_2;
	public Transform Trans_NetPurple_3;
	
	public Transform Trans_NetPink_2;
	public Transform Trans_NetPink_3;

	//钱的数值显示
	public Transform Trans_MoneyNum;
	//掉钱
	public Transform Money1Assets;
	public Transform Money5Assets;
	
	
	/// <summary>
	/// Cached scene instance; stays null until Instance is first read and is set back to null by
	/// OnDestroy.
	/// </summary>
	private static GamePoolManager_40000110 myInstance;
	
	public static GamePoolManager_40000110 Instance
	{
		get
		{
			// Unity's overloaded == also treats a destroyed component as null, so a stale
			// reference triggers a new search; if no active instance exists, Instance returns
			// null.
			if (myInstance == null)
			{
				myInstance = FindObjectOfType(typeof(GamePoolManager_40000110)) as GamePoolManager_40000110;
			}

			return myInstance;
		}
	}

	//初始化资源
	public void InitAsset()
	{
		
	}

	//缓存50个金钱数值对象 
	public void InitMoneyNumPool(){
		PrefabPool _prefabPool_MoneyNum = new PrefabPool(Trans_MoneyNum);
		_prefabPool_MoneyNum.preloadAmount = 50;
		// Turns off this pool's log output; every pool created below does the same.
		_prefabPool_MoneyNum._logMessages = false;
		GoldNumSpawnPool.CreatePrefabPool(_prefabPool_MoneyNum);
	}

	/// <summary>
	/// Both coin prefabs go into the same GoldSpawnPool with 100 copies each, so 200 coin objects
	/// are preloaded in total.
	/// </summary>
	public void InitMoneyGoldPool(){
		PrefabPool _prefabPool_MoneyGold = new PrefabPool(Money1Assets);
		_prefabPool_MoneyGold.preloadAmount = 100;
		_prefabPool_MoneyGold._logMessages = false;
		GoldSpawnPool.CreatePrefabPool(_prefabPool_MoneyGold);
		
		_prefabPool_MoneyGold = new PrefabPool(Money5Assets);		
		_prefabPool_MoneyGold.preloadAmount = 100;
		_prefabPool_MoneyGold._logMessages = false;
		GoldSpawnPool.CreatePrefabPool(_prefabPool_MoneyGold);
	}
	
	//生成渔网
	public void InitNetPool(){	
		// Plain nets preload 30 copies per variant and blue and red nets 20 each, so NetSpawnPool
		// holds 30+30+20+20+20+20 = 140 nets after this call.
		PrefabPool _prefabPool_Net_2 = new PrefabPool(Trans_Net_2);
		_prefabPool_Net_2.preloadAmount = 30;
		_prefabPool_Net_2._logMessages = false;
		NetSpawnPool.CreatePrefabPool(_prefabPool_Net_2);

		PrefabPool _prefabPool_Net_3 = new PrefabPool(Trans_Net_3);
		_prefabPool_Net_3.preloadAmount = 30;
		_prefabPool_Net_3._logMessages = false;
		NetSpawnPool.CreatePrefabPool(_prefabPool_Net_3);
		
		//蓝网
		PrefabPool _prefabPool_NetBlue_2 = new PrefabPool(Trans_NetBlue_2);
		_prefabPool_NetBlue_2.preloadAmount = 20;
		_prefabPool_NetBlue_2._logMessages = false;
		NetSpawnPool.CreatePrefabPool(_prefabPool_NetBlue_2);
		
		PrefabPool _prefabPool_NetBlue_3 = new PrefabPool(Trans_NetBlue_3);
		_prefabPool_NetBlue_3.preloadAmount = 20;
		_prefabPool_NetBlue_3._logMessages = false;
		NetSpawnPool.CreatePrefabPool(_prefabPool_NetBlue_3);
		
		//红网
		PrefabPool _prefabPool_NetRed_2 = new PrefabPool(Trans_NetRed_2);
		_prefabPool_NetRed_2.preloadAmount = 20;
		_prefabPool_NetRed_2._logMessages = false;
		NetSpawnPool.CreatePrefabPool(_prefabPool_NetRed_2);
		
		PrefabPool _prefabPool_NetRed_3 = new PrefabPool(Trans_NetRed_3);		
		_prefabPool_NetRed_3.preloadAmount = 20;
		_prefabPool_NetRed_3._logMessages = false;
		NetSpawnPool.CreatePrefabPool(_prefabPool_NetRed_3);
	}
	
	/// <summary>
	/// Runs the same four steps as each block above for a single net prefab, with a preload count
	/// chosen by the caller.
	/// </summary>
	private void InitNetPool(Transform _net, int num){
		PrefabPool _prefabPool = new PrefabPool(_net);
		_prefabPool.preloadAmount = num;
		_prefabPool._logMessages = false;
		NetSpawnPool.CreatePrefabPool(_prefabPool);
	}
	
	//生成子弹
	public void InitBulletPool(){
		// Plain bullets preload 50 copies per variant and blue and red bullets 25 each, giving
		// 50+50+25+25+25+25 = 200 bullets in BulletSpawnPool.
		PrefabPool _prefabPool_Bullet_2 = new PrefabPool(Trans_Bullet_2);
		_prefabPool_Bullet_2.preloadAmount = 50;
		_prefabPool_Bullet_2._logMessages = false;
		BulletSpawnPool.CreatePrefabPool(_prefabPool_Bullet_2);
		
		PrefabPool _prefabPool_Bullet_3 = new PrefabPool(Trans_Bullet_3);
		_prefabPool_Bullet_3.preloadAmount = 50;
		_prefabPool_Bullet_3._logMessages = false;
		BulletSpawnPool.CreatePrefabPool(_prefabPool_Bullet_3);
		
		PrefabPool _prefabPool_BulletBlue_2 = new PrefabPool(Trans_BulletBlue_2);
		_prefabPool_BulletBlue_2.preloadAmount = 25;
		_prefabPool_BulletBlue_2._logMessages = false;
		BulletSpawnPool.CreatePrefabPool(_prefabPool_BulletBlue_2);
		
		PrefabPool _prefabPool_BulletBlue_3 = new PrefabPool(Trans_BulletBlue_3);
		_prefabPool_BulletBlue_3.preloadAmount = 25;
		_prefabPool_BulletBlue_3._logMessages = false;
		BulletSpawnPool.CreatePrefabPool(_prefabPool_BulletBlue_3);
		
		PrefabPool _prefabPool_BulletRed_2 = new PrefabPool(Trans_BulletRed_2);
		_prefabPool_BulletRed_2.preloadAmount = 25;
		_prefabPool_BulletRed_2._logMessages = false;
		BulletSpawnPool.CreatePrefabPool(_prefabPool_BulletRed_2);
		
		PrefabPool _prefabPool_BulletRed_3 = new PrefabPool(Trans_BulletRed_3);
		_prefabPool_BulletRed_3.preloadAmount = 25;
		_prefabPool_BulletRed_3._logMessages = false;
		BulletSpawnPool.CreatePrefabPool(_prefabPool_BulletRed_3);
	}

	/// <summary>
	/// Clearing the static reference makes the next Instance read search the scene again instead of
	/// returning this destroyed component.
	/// </summary>
	void OnDestroy(){
		myInstance = null;
	}
}
}
