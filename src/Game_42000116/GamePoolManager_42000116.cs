/*
 * Keeps the table's object pools and the prefabs spawned from them. Instance finds the manager
 * lazily and caches it until OnDestroy clears it. InitAsset makes sure the bullet list exists. The
 * Init*Pool methods then register each prefab with its pool and a preload count through
 * CreatePrefabPool. GetBulletTransformByGunStatus picks one bullet prefab from bulleTransList,
 * which is laid out status by status.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game_42000116
{
    /// <summary>
    /// Object pools of the table: bullets (one prefab per cannon status and level), nets, coins and
    /// coin numbers, plus the prefabs that are instantiated directly (money stacks, effects).
    /// </summary>
    public class GamePoolManager_42000116 : MonoBehaviour
    {
        public SpawnPool BulletSpawnPool;
        public SpawnPool NetSpawnPool;
        public SpawnPool GoldSpawnPool;
        public SpawnPool GoldNumSpawnPool;

        /// <summary>
        /// 子弹：按炮的状态（GunStatusEnum 的值）依次排列，每个状态 BulletLevelCount 个等级
        /// </summary>
        public List<Transform> bulleTransList;
        /// <summary>
        /// Number of consecutive bulleTransList entries per cannon status; the index arithmetic in
        /// GetBulletTransformByGunStatus relies on the list following this layout.
        /// </summary>
        public int BulletLevelCount = 3;
        public Transform Trans_Net;

        public Transform Trans_MoneyNum;
        public Transform Money1Assets;
        public Transform Money5Assets;
        public Transform MoneyAnimation_Up;
        public Transform MoneyAnimation;

        //特效（HW2Loading 加载后设置）
        public Transform AniZTP_XNPrefab;
        public Transform AniRailgun_XNPrefab;
        public Transform CoinTeXiaoPrefab;
        public Transform ZTPBombPrefab;
        public Transform ShanDianBombTeXiaoPrefab;
        public Transform SDLS_Fire_0Prefab;
        public Transform ShanDianPrefab;
        public Transform ShanDianQuanPrefab;
        public Transform WinBossAnimPrafab;
        public Transform XFY_VortexPrefab;
        public Transform ZDXBombAnimPrefab;
        public Transform ZDXFirePrefab;
        //连环炸弹鱼死亡的弹出框
        public Transform ZDXDeadEffectTipPrefab;

        private static GamePoolManager_42000116 myInstance;

        public static GamePoolManager_42000116 Instance
        {
            get
            {
                if (myInstance == null)
                {
                    // The scene is searched only while no reference is cached, so later calls
                    // reuse the same manager; the result is null if none exists.
                    myInstance = FindObjectOfType(typeof(GamePoolManager_42000116)) as GamePoolManager_42000116;
                }
                return myInstance;
            }
        }

        public void InitAsset()
        {
            if (bulleTransList == null)
            {
                bulleTransList = new List<Transform>();
            }
        }

        public void InitBulletPool()
        {
            // Each non-null prefab gets its own pool of 15 preloaded bullets, and null entries are
            // skipped.
            for (int i = 0; i < bulleTransList.Count; i++)
            {
                if (bulleTransList[i] != null)
                {
                    CreatePrefabPool(BulletSpawnPool, bulleTransList[i], 15);
                }
            }
        }

        public void InitNetPool()
        {
            if (Trans_Net != null)
            {
                CreatePrefabPool(NetSpawnPool, Trans_Net, 15);
            }
        }

        public void InitMoneyGoldPool()
        {
            // Both coin prefabs share GoldSpawnPool, each with 100 instances preloaded.
            CreatePrefabPool(GoldSpawnPool, Money1Assets, 100);
            CreatePrefabPool(GoldSpawnPool, Money5Assets, 100);
        }

        public void InitMoneyNumPool()
        {
            CreatePrefabPool(GoldNumSpawnPool, Trans_MoneyNum, 50);
        }

        /// <summary>
        /// Requires spawnPool to be assigned, since CreatePrefabPool is called on it directly.
        /// </summary>
        private void CreatePrefabPool(SpawnPool spawnPool, Transform prefab, int preloadAmount)
        {
            PrefabPool prefabPool = new PrefabPool(prefab);
            prefabPool.preloadAmount = preloadAmount;
            prefabPool._logMessages = false;
            spawnPool.CreatePrefabPool(prefabPool);
        }

        /// <summary>
        /// 根据炮的状态和等级取子弹（等级从 1 开始，超出范围取最近的）
        /// </summary>
        public Transform GetBulletTransformByGunStatus(int status, int level)
        {
            // With 3 levels, status 2 and level 2 give index 2*3+2-1 = 7; level 5 is first clamped
            // to 3.
            level = Mathf.Clamp(level, 1, BulletLevelCount);
            int index = status * BulletLevelCount + level - 1;
            if (index < 0 || index >= bulleTransList.Count)
            {
                // An index outside the list falls back to this level's prefab in the first status
                // group, so status 9 and level 2 use entry 1.
                index = Mathf.Clamp(level - 1, 0, bulleTransList.Count - 1);
            }
            return bulleTransList[index];
        }

        private void OnDestroy()
        {
            // Clearing the cache makes the next Instance call search again instead of returning
            // the destroyed manager.
            myInstance = null;
        }
    }
}
