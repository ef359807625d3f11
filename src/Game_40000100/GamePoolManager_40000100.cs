/*
 * Pools of game 40000100 (as GamePoolManager_40000108, plus the 10-coin prefab): bullets, nets, coins,
 * coin-value popups and thunder bolts. Each Init method wraps the prefabs in PrefabPools, preloads
 * them and adds them to their SpawnPool; the pools and prefabs must be assigned before.
 */
using UnityEngine;

namespace Game_40000100
{
    /// <summary>
    /// Registers PoolManager prefab pools for bullets, nets, coins, coin-value popups and thunder
    /// effects. Each Init method hands its prefabs, with a fixed preload count, to the matching
    /// SpawnPool. The Init methods do not depend on each other, so callers decide which pools to
    /// fill. Unassigned prefabs are skipped, but every SpawnPool that a called method uses must be
    /// set. Other scripts reach the component through a lazy singleton that is cleared on destroy.
    /// </summary>
    public class GamePoolManager_40000100 : MonoBehaviour
    {
        public SpawnPool BulletSpawnPool;
        public SpawnPool NetSpawnPool;
        public SpawnPool GoldSpawnPool;
        public SpawnPool GoldNumSpawnPool;
        public SpawnPool ThunderSpawnPool;

        #region ASSETS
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

        public Transform Trans_MoneyNum;
        public Transform Trans_ThunderBlue;
        public Transform Trans_ThunderPink;
        public Transform Trans_ThunderYellow;

        public Transform Money1Assets;
        public Transform Money5Assets;
        public Transform Money10Assets;
        #endregion

        public void InitAsset()
        {
        }

        public void InitThunderPool()
        {
            // The three thunder colours share one pool with 50 preloaded each, 150 in total when
            // all three are assigned.
            InitPool(ThunderSpawnPool, Trans_ThunderBlue, 50);
            InitPool(ThunderSpawnPool, Trans_ThunderPink, 50);
            InitPool(ThunderSpawnPool, Trans_ThunderYellow, 50);
        }

        public void InitMoneyNumPool()
        {
            InitPool(GoldNumSpawnPool, Trans_MoneyNum, 50);
        }

        public void InitMoneyGoldPool()
        {
            // Each coin value preloads 100 instances, 300 in total when all three prefabs are set.
            InitPool(GoldSpawnPool, Money1Assets, 100);
            InitPool(GoldSpawnPool, Money5Assets, 100);
            InitPool(GoldSpawnPool, Money10Assets, 100);
        }

        public void InitNetPool()
        {
            // The plain nets preload 30 each; every coloured variant preloads 20.
            InitPool(NetSpawnPool, Trans_Net_2, 30);
            InitPool(NetSpawnPool, Trans_Net_3, 30);
            InitPool(NetSpawnPool, Trans_NetBlue_2, 20);
            InitPool(NetSpawnPool, Trans_NetBlue_3, 20);
            InitPool(NetSpawnPool, Trans_NetRed_2, 20);
            InitPool(NetSpawnPool, Trans_NetRed_3, 20);
            InitPool(NetSpawnPool, Trans_NetGreen_2, 20);
            InitPool(NetSpawnPool, Trans_NetGreen_3, 20);
            InitPool(NetSpawnPool, Trans_NetYellow_2, 20);
            InitPool(NetSpawnPool, Trans_NetYellow_3, 20);
            InitPool(NetSpawnPool, Trans_NetPurple_2, 20);
            InitPool(NetSpawnPool, Trans_NetPurple_3, 20);
            InitPool(NetSpawnPool, Trans_NetPink_2, 20);
            InitPool(NetSpawnPool, Trans_NetPink_3, 20);
        }

        public void InitBulletPool()
        {
            // Plain bullets preload 50 each; the blue and red variants preload 25 each.
            InitPool(BulletSpawnPool, Trans_Bullet_2, 50);
            InitPool(BulletSpawnPool, Trans_Bullet_3, 50);
            InitPool(BulletSpawnPool, Trans_BulletBlue_2, 25);
            InitPool(BulletSpawnPool, Trans_BulletBlue_3, 25);
            InitPool(BulletSpawnPool, Trans_BulletRed_2, 25);
            InitPool(BulletSpawnPool, Trans_BulletRed_3, 25);
        }

        /// <summary>
        /// 预加载一个预制体（没有分配的预制体跳过）
        /// </summary>
        void InitPool(SpawnPool spawnPool, Transform prefab, int preloadAmount)
        {
            // An unassigned prefab is skipped, so a variant without a prefab creates no pool.
            if (prefab == null)
            {
                return;
            }
            PrefabPool prefabPool = new PrefabPool(prefab);
            prefabPool.preloadAmount = preloadAmount;
            prefabPool._logMessages = false;
            // preloadAmount is set before registration, so the pool preloads using this count.
            spawnPool.CreatePrefabPool(prefabPool);
        }

        private static GamePoolManager_40000100 myInstance;
        public static GamePoolManager_40000100 Instance
        {
            get
            {
                if (myInstance == null)
                {
                    // The instance is found lazily in the scene and cleared in OnDestroy, so a
                    // reloaded scene resolves its new component.
                    myInstance = FindObjectOfType(typeof(GamePoolManager_40000100)) as GamePoolManager_40000100;
                }
                return myInstance;
            }
        }

        void OnDestroy()
        {
            myInstance = null;
        }
    }
}
