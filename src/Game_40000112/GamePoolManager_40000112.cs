/*
 * Registers prefab pools for bullets, nets, gold coins, coin-value popups and thunder effects of game
 * 40000112, each preloading a fixed number of instances (as GamePoolManager_40000108 does). Nets come
 * in one colour per seat, two-barrel and three-barrel (GetNetTransformByIndex). The SpawnPool fields
 * and prefab transforms must be assigned before any Init method runs.
 */
using UnityEngine;

namespace Game_40000112
{
    /// <summary>
    /// Scene component that holds the spawn pools and their prefabs. Each Init method adds one
    /// PrefabPool per prefab to the matching SpawnPool, so pools are filled only when those methods
    /// are called.
    /// </summary>
    public class GamePoolManager_40000112 : MonoBehaviour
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

        //每个座位一种颜色的网（下标为座位方向）
        public Transform[] Trans_Nets_2;
        /// <summary>
        /// The two net arrays can differ in length, because GetNetTransformByIndex wraps each array
        /// by its own length. Each array must be non-empty before nets are requested.
        /// </summary>
        public Transform[] Trans_Nets_3;

        public Transform Trans_MoneyNum;
        public Transform Money1Assets;
        public Transform Money5Assets;

        public Transform Trans_ThunderBlue;
        public Transform Trans_ThunderPink;

        //牙齿特效
        public Transform Tooth_Animations;
        //能量炮Icon
        public Transform EnergyGunIcon;
        //大炮上面的数字动画
        public Transform MoneyAnimation_Up;
        public Transform MoneyAnimation;
        #endregion

        /// <summary>
        /// Cached by the Instance getter and cleared in OnDestroy, so a component loaded with a
        /// later scene is looked up again.
        /// </summary>
        private static GamePoolManager_40000112 myInstance;

        public static GamePoolManager_40000112 Instance
        {
            get
            {
                // The first access searches the scene. It returns null while no
                // GamePoolManager_40000112 is loaded, and it searches again on every access until
                // one is found.
                if (myInstance == null)
                    myInstance = FindObjectOfType(typeof(GamePoolManager_40000112)) as GamePoolManager_40000112;
                return myInstance;
            }
        }

        public void InitAsset()
        {
        }

        public void InitThunderPool()
        {
            // Both thunder colours share one SpawnPool with a preload of 50 each, so 100 thunder
            // objects are preloaded in total.
            InitPool(ThunderSpawnPool, Trans_ThunderBlue, 50);
            InitPool(ThunderSpawnPool, Trans_ThunderPink, 50);
        }

        public void InitMoneyNumPool()
        {
            InitPool(GoldNumSpawnPool, Trans_MoneyNum, 50);
        }

        public void InitMoneyGoldPool()
        {
            InitPool(GoldSpawnPool, Money1Assets, 100);
            InitPool(GoldSpawnPool, Money5Assets, 100);
        }

        public void InitNetPool()
        {
            // One prefab pool per seat colour, 20 nets each. With three colours of each barrel
            // kind, that gives six prefab pools and 120 preloaded nets.
            for (int i = 0; i < Trans_Nets_2.Length; i++)
            {
                InitPool(NetSpawnPool, Trans_Nets_2[i], 20);
            }
            for (int i = 0; i < Trans_Nets_3.Length; i++)
            {
                InitPool(NetSpawnPool, Trans_Nets_3[i], 20);
            }
        }

        public void InitBulletPool()
        {
            InitPool(BulletSpawnPool, Trans_Bullet_2, 50);
            InitPool(BulletSpawnPool, Trans_Bullet_3, 50);
            // The blue bullets preload half as many instances as the other two bullet prefabs.
            InitPool(BulletSpawnPool, Trans_BulletBlue_2, 25);
            InitPool(BulletSpawnPool, Trans_BulletBlue_3, 25);
        }

        /// <summary>
        /// 根据座位与炮管数得到网（座位多于网的颜色时循环使用）
        /// </summary>
        public Transform GetNetTransformByIndex(int index, bool isThree)
        {
            Transform[] nets = isThree ? Trans_Nets_3 : Trans_Nets_2;
            // The seat index wraps around the colour count. With 4 colours, index 5 gives 5 % 4 =
            // 1. A negative index gives a negative remainder and fails as an array index.
            return nets[index % nets.Length];
        }

        void InitPool(SpawnPool spawnPool, Transform prefab, int num)
        {
            PrefabPool prefabPool = new PrefabPool(prefab);
            prefabPool.preloadAmount = num;
            // Turns off the pool's own log output for this prefab only.
            prefabPool._logMessages = false;
            spawnPool.CreatePrefabPool(prefabPool);
        }

        private void OnDestroy()
        {
            myInstance = null;
        }
    }
}
