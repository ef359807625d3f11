using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game_40000114
{
    public class GamePoolManager_40000114 : MonoBehaviour
    {
        public SpawnPool BulletSpawnPool;
        public SpawnPool NetSpawnPool;
        public SpawnPool GoldSpawnPool;
        public SpawnPool GoldNumSpawnPool;
        public SpawnPool ThunderSpawnPool;          //闪电对象池

        public List<Transform> bulleTransList;
        public List<Transform> netTransList;
        private List<List<Transform>> _transBullet;           //子弹Transform
        private List<List<Transform>> _transNet;              //渔网Transform

        //数字对象资源
        public Transform Trans_MoneyNum; //用于对象池的存储目的，每次都进行Instantiate始终不是办法
        public Transform Money1Assets;
        public Transform Money5Assets;

        //能量炮Icon
        public Transform EnergyGunIcon;

        //大炮上面的数字动画
        public Transform MoneyAnimation_Up;
        public Transform MoneyAnimation;

        private static GamePoolManager_40000114 myInstance;

        public static GamePoolManager_40000114 Instance
        {
            get
            {
                // Looks the instance up once and caches it for later calls.
                if (myInstance == null)
                    myInstance = FindObjectOfType(typeof(GamePoolManager_40000114)) as GamePoolManager_40000114;
                return myInstance;
            }
        }

        /// <summary>
        /// 初始化资源对象列表
        /// </summary>
        public void InitAsset()
        {
            var index = 0;

            _transBullet = new List<List<Transform>>();
            // Needs InitAsset to have run before any lookup. bulleTransList needs at least 21
            // entries, grouped by type in order of level 2, 3, 4. Type slot 3 at level 4 is entry
            // 3*3+2 = 11.
            for (var des = 1; des <= 7; des++)
            {
                var listTrans = new List<Transform>();
                // Only levels 2 to 4 get a slot, so each type holds exactly three prefabs, indexed
                // level - 2.
                for (var level = 2; level <= 4; level++)
                {
                    listTrans.Add(bulleTransList[index]);
                    index++;
                }
                _transBullet.Add(listTrans);
            }

            index = 0;
            _transNet = new List<List<Transform>>();
            // There are six net types against seven bullet types, so netTransList needs at least
            // 18 entries in the same type-then-level order.
            for (var des = 1; des <= 6; des++)
            {
                var listTrans = new List<Transform>();
                for (var level = 2; level <= 4; level++)
                {
                    listTrans.Add(netTransList[index]);
                    index++;
                }
                _transNet.Add(listTrans);
            }
        }

        /// <summary>
        /// 初始化数字对象池
        /// </summary>
        public void InitMoneyNumPool()
        {
            PrefabPool goldPool = new PrefabPool(Trans_MoneyNum);
            goldPool.preloadAmount = 50;  // if you want some instances preloaded in the pool, set that here.
            goldPool._logMessages = false;   // set this to true to see log messages about what the script does in the Console.
            GoldNumSpawnPool.CreatePrefabPool(goldPool);
        }

        /// <summary>
        /// 初始化金币对象池
        /// </summary>
        public void InitMoneyGoldPool()
        {
            //1元
            PrefabPool prefabPool = new PrefabPool(Money1Assets);
            prefabPool.preloadAmount = 100;  // if you want some instances preloaded in the pool, set that here.
            prefabPool._logMessages = false;   // set this to true to see log messages about what the script does in the Console.
            GoldSpawnPool.CreatePrefabPool(prefabPool);
            //5元
            prefabPool = new PrefabPool(Money5Assets);
            prefabPool.preloadAmount = 100;  // if you want some instances preloaded in the pool, set that here.
            prefabPool._logMessages = false;   // set this to true to see log messages about what the script does in the Console.
            GoldSpawnPool.CreatePrefabPool(prefabPool);
        }

        /// <summary>
        /// 初始化网数据
        /// </summary>
        public void InitNetPool()
        {
            // Uses _transNet, so InitAsset must run first or this throws NullReferenceException.
            int forLen = _transNet.Count;
            for (var i = 0; i < forLen; i++)
            {
                var listTrans = _transNet[i];
                int forLen2 = listTrans.Count;
                for (int j = 0; j < forLen2; j++)
                {
                    InitNetPoolCreate(listTrans[j]);
                }
            }
        }

        /// <summary>
        /// With the default of 15, the 18 net prefabs preload 270 instances in total.
        /// </summary>
        private void InitNetPoolCreate(Transform net, int preloadAmout = 15, bool logMessages = false)
        {
            PrefabPool enemy = new PrefabPool(net);
            enemy.preloadAmount = preloadAmout;  // if you want some instances preloaded in the pool, set that here.
            enemy._logMessages = logMessages;   // set this to true to see log messages about what the script does in the Console.
            NetSpawnPool.CreatePrefabPool(enemy);
        }

        /// <summary>
        /// 初始化子弹
        /// </summary>
        public void InitBulletPool()
        {
            // Uses _transBullet, so InitAsset must run first.
            int forLen = _transBullet.Count;
            for (var i = 0; i < forLen; i++)
            {
                var listTrans = _transBullet[i];
                int forLen2 = listTrans.Count;
                for (int j = 0; j < forLen2; j++)
                {
                    InitBulletPoolCreate(listTrans[j]);
                }
            }
        }

        private void InitBulletPoolCreate(Transform bullet, int preloadAmout = 15, bool logMessages = false)
        {
            PrefabPool enemy = new PrefabPool(bullet);
            enemy.preloadAmount = preloadAmout;  // if you want some instances preloaded in the pool, set that here.
            enemy._logMessages = logMessages;   // set this to true to see log messages about what the script does in the Console.
            BulletSpawnPool.CreatePrefabPool(enemy);
        }

        //根据索引与级别得到子弹类型
        public Transform GetBulletTransformByIndex(int index, int level)
        {
            // Levels outside 2 to 4 are clamped rather than rejected, so level 1 uses the level 2
            // prefab and level 9 uses the level 4 prefab.
            level = level < 2 ? 2 : level;
            level = level > 4 ? 4 : level;
            // index is zero-based and not clamped. Anything from 7 upward, or below 0, throws
            // ArgumentOutOfRangeException.
            return _transBullet[index][level - 2];
        }

        //根据索引与级别得到网类型
        public Transform GetNetTransformByIndex(int index, int level)
        {
            level = level < 2 ? 2 : level;
            level = level > 4 ? 4 : level;
            // Net index runs only from 0 to 5.
            return _transNet[index][level - 2];
        }

        private void OnDestroy()
        {
            // Clears the cache so a later Instance call searches the scene again instead of
            // returning this destroyed component.
            myInstance = null;
        }
    }
}
