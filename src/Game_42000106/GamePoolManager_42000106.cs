/*
 * Registers prefab pools for bullets, nets, gold coins, coin-value popups and thunder effects,
 * each preloading a fixed number of instances. Each Init method builds one PrefabPool per prefab,
 * turns off its logging and adds it to the SpawnPool for that kind of object. The SpawnPool fields
 * and prefab transforms must be assigned before any Init method runs. A static property finds the
 * scene's manager on first use and caches it until that manager is destroyed.
 */
using UnityEngine;
namespace Game_42000106
{
	public class GamePoolManager_42000106 : MonoBehaviour 
	{



		/// <summary>
		/// Every Init method dereferences one of these pools, so each must be assigned before its
		/// matching Init call.
		/// </summary>
		public SpawnPool BulletSpawnPool;
		public SpawnPool NetSpawnPool;
		public SpawnPool GoldSpawnPool;
		public SpawnPool GoldNumSpawnPool;
		public SpawnPool ThunderSpawnPool;

		#region ASSETS

		/// <summary>
		/// Each colour has a _2 and a _3 prefab, and each one gets its own PrefabPool and preload
		/// count.
		/// </summary>
		public Transform Trans_Bullet_2;
		public Transform Trans_Bullet_3;
		public Transform Trans_BulletBlue_2;
		public Transform Trans_BulletBlue_3;
		public Transform Trans_BulletRed_2;
		public Transform Trans_BulletRed_3;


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
		public Transform Trans_NetOrange_2;
		public Transform Trans_NetOrange_3;


		/// <summary>
		/// Trans_MoneyNum feeds GoldNumSpawnPool, while Money1Assets and Money5Assets both feed
		/// GoldSpawnPool.
		/// </summary>
		public Transform Trans_MoneyNum;
		public Transform Trans_ThunderBlue;
		public Transform Trans_ThunderPink;
		public Transform Trans_ThunderYellow;

		public Transform Money1Assets;
		public Transform Money5Assets;
		#endregion



		public void InitAsset()
		{
		}




		public void InitThunderPool()
		{



			PrefabPool ThunderPool_2 = new PrefabPool(Trans_ThunderBlue);
			ThunderPool_2.preloadAmount = 50;
			ThunderPool_2._logMessages = false;
			ThunderSpawnPool.CreatePrefabPool(ThunderPool_2);



			// The pink thunder prefab is registered in ThunderSpawnPool with 50 instances
			// preloaded.
			PrefabPool ThunderPool_3 = new PrefabPool(Trans_ThunderPink);
			ThunderPool_3.preloadAmount = 50;
			ThunderPool_3._logMessages = false;
			ThunderSpawnPool.CreatePrefabPool(ThunderPool_3);







		}

		public void InitMoneyNumPool()
		{



			PrefabPool MoneyNumPool_2 = new PrefabPool(Trans_MoneyNum);
			MoneyNumPool_2.preloadAmount = 50;
			MoneyNumPool_2._logMessages = false;
			GoldNumSpawnPool.CreatePrefabPool(MoneyNumPool_2);



		}


		public void InitMoneyGoldPool()
		{

			// Both coin prefabs share GoldSpawnPool at 100 each, so after this method it preloads
			// 200 coins in total.
			PrefabPool GoldPool_2 = new PrefabPool(Money1Assets);
			GoldPool_2.preloadAmount = 100;
			GoldPool_2._logMessages = false;
			GoldSpawnPool.CreatePrefabPool(GoldPool_2);

			PrefabPool GoldPool_3 = new PrefabPool(Money5Assets);
			GoldPool_3.preloadAmount = 100;
			GoldPool_3._logMessages = false;
			GoldSpawnPool.CreatePrefabPool(GoldPool_3);








		}



		public void InitNetPool()
		{

			// Plain nets preload 30 each and every coloured variant preloads 20. After this method
			// NetSpawnPool holds 2×30 + 12×20 = 300 preloaded nets.
			PrefabPool NetPool_2 = new PrefabPool(Trans_Net_2);
			NetPool_2.preloadAmount = 30;
			NetPool_2._logMessages = false;
			NetSpawnPool.CreatePrefabPool(NetPool_2);

			PrefabPool NetPool_3 = new PrefabPool(Trans_Net_3);
			NetPool_3.preloadAmount = 30;
			NetPool_3._logMessages = false;
			NetSpawnPool.CreatePrefabPool(NetPool_3);

			PrefabPool NetBluePool_2 = new PrefabPool(Trans_NetBlue_2);
			NetBluePool_2.preloadAmount = 20;
			NetBluePool_2._logMessages = false;
			NetSpawnPool.CreatePrefabPool(NetBluePool_2);

			PrefabPool NetBluePool_3 = new PrefabPool(Trans_NetBlue_3);
			NetBluePool_3.preloadAmount = 20;
			NetBluePool_3._logMessages = false;
			NetSpawnPool.CreatePrefabPool(NetBluePool_3);


			PrefabPool NetRedPool_2 = new PrefabPool(Trans_NetRed_2);
			NetRedPool_2.preloadAmount = 20;
			NetRedPool_2._logMessages = false;
			NetSpawnPool.CreatePrefabPool(NetRedPool_2);

			PrefabPool NetRedPool_3 = new PrefabPool(Trans_NetRed_3);
			NetRedPool_3.preloadAmount = 20;
			NetRedPool_3._logMessages = false;
			NetSpawnPool.CreatePrefabPool(NetRedPool_3);


			// The remaining colours go through the two-argument overload, which repeats the same
			// steps as the blocks above.
			InitNetPool (Trans_NetGreen_2, 20);
			InitNetPool (Trans_NetGreen_3, 20);
			InitNetPool (Trans_NetYellow_2, 20);
			InitNetPool (Trans_NetYellow_3, 20);
			InitNetPool (Trans_NetPurple_2, 20);
			InitNetPool (Trans_NetPurple_3, 20);
			InitNetPool (Trans_NetPink_2, 20);
			InitNetPool (Trans_NetPink_3, 20);






		}


		/// <summary>
		/// Wraps one prefab in a PrefabPool with num instances to preload, disables its logging and
		/// adds it to NetSpawnPool.
		/// </summary>
		void InitNetPool(Transform _net,int num)
		{

			PrefabPool NetPool = new PrefabPool(_net);
			NetPool.preloadAmount = num;
			NetPool._logMessages = false;
			NetSpawnPool.CreatePrefabPool(NetPool);


		}





		public void InitBulletPool()
		{


			// Plain bullets preload 50 each and the blue and red variants 25 each, giving 2×50 +
			// 4×25 = 200 bullets in BulletSpawnPool.
			PrefabPool BulletPool_2 = new PrefabPool(Trans_Bullet_2);
			BulletPool_2.preloadAmount = 50;
			BulletPool_2._logMessages = false;
			BulletSpawnPool.CreatePrefabPool(BulletPool_2);

			PrefabPool BulletPool_3 = new PrefabPool(Trans_Bullet_3);
			BulletPool_3.preloadAmount = 50;
			BulletPool_3._logMessages = false;
			BulletSpawnPool.CreatePrefabPool(BulletPool_3);



			PrefabPool BulletBluePool_2 = new PrefabPool(Trans_BulletBlue_2);
			BulletBluePool_2.preloadAmount = 25;
			BulletBluePool_2._logMessages = false;
			BulletSpawnPool.CreatePrefabPool(BulletBluePool_2);

			PrefabPool BulletBluePool_3 = new PrefabPool(Trans_BulletBlue_3);
			BulletBluePool_3.preloadAmount = 25;
			BulletBluePool_3._logMessages = false;
			BulletSpawnPool.CreatePrefabPool(BulletBluePool_3);

			PrefabPool BulletRedPool_2 = new PrefabPool(Trans_BulletRed_2);
			BulletRedPool_2.preloadAmount = 25;
			BulletRedPool_2._logMessages = false;
			BulletSpawnPool.CreatePrefabPool(BulletRedPool_2);

			PrefabPool BulletRedPool_3 = new PrefabPool(Trans_BulletRed_3);
			BulletRedPool_3.preloadAmount = 25;
			BulletRedPool_3._logMessages = false;
			BulletSpawnPool.CreatePrefabPool(BulletRedPool_3);



		}





		/// <summary>
		/// Cached scene instance; it stays null until Instance is first read.
		/// </summary>
		private static GamePoolManager_42000106 myInstance; 
		public  static GamePoolManager_42000106 Instance
		{
			get  
			{  
				// The scene search runs only while the cache is empty. If no manager exists, the
				// property returns null and the next read searches again.
				if (myInstance == null)  
				{  
					myInstance = FindObjectOfType(typeof(GamePoolManager_42000106)) as GamePoolManager_42000106;  

				}  
				return myInstance;  
			}  
		} 

		void OnDestroy()  
		{  
			// Clearing the cache makes the next Instance read search the scene again instead of
			// returning the destroyed manager.
			myInstance = null;  
		}  






	}
}
