using UnityEngine;
using System.Collections;
using Assets.Scripts.Common;
using System.Collections.Generic;

namespace Game_42000116
{
    public class HW2Loading_42000116 : MonoBehaviour
    {
        public UISlider sliderLoading;

        List<AssetBundle> _assetBundleList;
        AssetBundle _bossFishAssetBundle;
        List<AssetBundle> _atlasAssetBundleList;
        Dictionary<string, UIAtlas> _atlasDic;

        List<AssetBundle> _bossFishAssetBundleList;
        List<Texture> _bossFishTextureList;

        int _bossFishIdRecord = -1;
        public static HW2Loading_42000116 Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType(typeof(HW2Loading_42000116)) as HW2Loading_42000116;
                }
                return _instance;
            }
        }
        private static HW2Loading_42000116 _instance;
        float _totalCount = 15;
        float _curCount = 1;

        string[] _atlasNameList = {
                                      "Coin_Fire_M",
                                      "Fish_HW2_A_New",
                                      "Fish_HW2_B_New",
                                      "Fish_HW2_C_New",
                                      "Fish_HW2_D_New",
                                      "Fish_HW2_E_New",
                                      "NetBulletCoin",
                                      "UI_Badge_HW2",
                                      "UI_Big_Fire",
                                      "UI_DC_HW2",
                                      "UI_Game_Help",
                                      "UI_Game_HW2",
                                      "UI_Game_JS",
                                      "UI_Game_MSG",
                                      "UI_Game_Set",
                                      "UI_Laser_HW2",
                                      "UI_Num_HW2",
                                      "UI_ZDX_HW2",
                                      "Win_Boss_HW2",
                                      "Fish18_HW2",
                                      "Fish19_HW2",
                                      "Fish20_HW2",
                                      "Fish21_HW2",
                                      "Fish23_HW2",
                                      "FishDead23_HW2",
                                      "Fish24_HW2",
                                      "Fish25_HW2"};

        int[] _bossFishAliveSpriteCountList = { 70, 20, 0, 0, 0, 30 };
        int[] _bossFishDeadSpriteCountList = { 35, 20, 0, 0, 0, 45 };

        void Awake()
        {
            gameObject.AddComponent<GameManager_42000116>();
        }

        // Use this for initialization
        void Start()
        {
            HideLoading();
            StartCoroutine(StartLoad());
        }

        // Update is called once per frame
        void Update()
        {

        }

        IEnumerator StartLoad()
        {
            _assetBundleList = new List<AssetBundle>();
            Debug.Log("加载资源中..");
            bool isAndroid = false;
#if UNITY_ANDROID
            isAndroid = true;
#endif
            bool isSmallInstead = false;
            if (isAndroid)
            {
                int ram = SystemInfo.systemMemorySize;
                if (ram < 1024)
                {
                    isSmallInstead = true;
                    _totalCount = 12;
                }
            }
            LoadProgress();
            AssetBundle assetBundle = AssetBundle.CreateFromMemoryImmediate(CommonManager.UnPackFileLittleEncrypt(42000116, true, "/Prefab/AudioManager.u3d"));
            yield return null;
            GameObject tmpAudioAsset = (GameObject)assetBundle.Load("AudioManager");
            GameObject tmpAudio = (GameObject)Instantiate(tmpAudioAsset);
            tmpAudio.transform.parent = transform;
            tmpAudio.transform.localPosition = Vector3.zero;
            tmpAudio.transform.localScale = Vector3.one;

                
            _assetBundleList.Add(assetBundle);
            _curCount++;


            if (isSmallInstead)
            {

                LoadProgress();
                assetBundle = AssetBundle.CreateFromMemoryImmediate(CommonManager.UnPackFileLittleEncrypt(42000116, true, "/Prefab/SmallInstead.u3d"));
                yield return null;
                _assetBundleList.Add(assetBundle);
                _curCount++;
                AssetBundle smallInsteadAB = assetBundle;
                LoadProgress();
                assetBundle = AssetBundle.CreateFromMemoryImmediate(CommonManager.UnPackFileLittleEncrypt(42000116, false, "/Prefab/Game/GameGroupTrue.u3d"));
                yield return null;

                GameObject mygo = (GameObject)Instantiate(assetBundle.Load("GameGroupTrue") as GameObject);
                mygo.transform.parent = transform;
                mygo.transform.localPosition = Vector3.zero;
                mygo.transform.localScale = Vector3.one;
                _assetBundleList.Add(assetBundle);
                _curCount++;

                GamePoolManager_42000116.Instance.AniZTP_XNPrefab = (smallInsteadAB.Load("AniZtp_XN_Small") as GameObject).transform;
                GamePoolManager_42000116.Instance.AniRailgun_XNPrefab = (smallInsteadAB.Load("AniLaser_XN_Small") as GameObject).transform;
                GamePoolManager_42000116.Instance.CoinTeXiaoPrefab = (smallInsteadAB.Load("Coin_Fire_Small") as GameObject).transform;
                GamePoolManager_42000116.Instance.ZTPBombPrefab = (smallInsteadAB.Load("ZTPBig_Fire_Small") as GameObject).transform;
                GamePoolManager_42000116.Instance.ShanDianBombTeXiaoPrefab = (smallInsteadAB.Load("SDLS_Fire_Small") as GameObject).transform;
                GamePoolManager_42000116.Instance.SDLS_Fire_0Prefab = (smallInsteadAB.Load("SDLS_Fire_0_Small") as GameObject).transform;
                GamePoolManager_42000116.Instance.ShanDianPrefab = (smallInsteadAB.Load("SDLS_LD_Small") as GameObject).transform;
                GamePoolManager_42000116.Instance.ShanDianQuanPrefab = (smallInsteadAB.Load("SDLS_Quan_Small") as GameObject).transform;
                GamePoolManager_42000116.Instance.WinBossAnimPrafab = (smallInsteadAB.Load("Win_Boss_Animations_Small") as GameObject).transform;
                GamePoolManager_42000116.Instance.XFY_VortexPrefab = (smallInsteadAB.Load("XFY_Vortex_Small") as GameObject).transform;
                GamePoolManager_42000116.Instance.ZDXBombAnimPrefab = (smallInsteadAB.Load("ZDX_BombAnim_Small") as GameObject).transform;
                GamePoolManager_42000116.Instance.ZDXFirePrefab = (smallInsteadAB.Load("ZDX_Fire_Small") as GameObject).transform;
                smallInsteadAB = null;
            }
            else
            {
                LoadProgress();
                assetBundle = AssetBundle.CreateFromMemoryImmediate(CommonManager.UnPackFileLittleEncrypt(42000116, true, "/Prefab/NoneedEffect.u3d"));
                yield return null;
                _assetBundleList.Add(assetBundle);
                _curCount++;
                AssetBundle noneedEffectAB = assetBundle;
                LoadProgress();
                assetBundle = AssetBundle.CreateFromMemoryImmediate(CommonManager.UnPackFileLittleEncrypt(42000116, false, "/Prefab/Game/GameGroupTrue.u3d"));
                yield return null;

                GameObject mygo = (GameObject)Instantiate(assetBundle.Load("GameGroupTrue"));
                mygo.transform.parent = transform;
                mygo.transform.localPosition = Vector3.zero;
                mygo.transform.localScale = Vector3.one;
                _assetBundleList.Add(assetBundle);
                _curCount++;

                GamePoolManager_42000116.Instance.AniZTP_XNPrefab = (noneedEffectAB.Load("AniZtp_XN") as GameObject).transform;
                GamePoolManager_42000116.Instance.AniRailgun_XNPrefab = (noneedEffectAB.Load("AniLaser_XN") as GameObject).transform;
                noneedEffectAB = null;

                assetBundle = AssetBundle.CreateFromMemoryImmediate(CommonManager.UnPackFileLittleEncrypt(42000116, true, "/Prefab/Coin_Fire.u3d"));
                yield return null;
                GamePoolManager_42000116.Instance.CoinTeXiaoPrefab = (assetBundle.Load("Coin_Fire") as GameObject).transform;
                _assetBundleList.Add(assetBundle);
                _curCount++;

                assetBundle = AssetBundle.CreateFromMemoryImmediate(CommonManager.UnPackFileLittleEncrypt(42000116, true, "/Prefab/ZTPBig_Fire.u3d"));
                yield return null;
                GamePoolManager_42000116.Instance.ZTPBombPrefab = (assetBundle.Load("ZTPBig_Fire") as GameObject).transform;
                _assetBundleList.Add(assetBundle);
                _curCount++;

                assetBundle = AssetBundle.CreateFromMemoryImmediate(CommonManager.UnPackFileLittleEncrypt(42000116, true, "/Prefab/FishDeadEffect.u3d"));
                yield return null;
                GamePoolManager_42000116.Instance.ShanDianBombTeXiaoPrefab = (assetBundle.Load("SDLS_Fire") as GameObject).transform;
                GamePoolManager_42000116.Instance.SDLS_Fire_0Prefab = (assetBundle.Load("SDLS_Fire_0") as GameObject).transform;
                GamePoolManager_42000116.Instance.ShanDianPrefab = (assetBundle.Load("SDLS_LD") as GameObject).transform;
                GamePoolManager_42000116.Instance.ShanDianQuanPrefab = (assetBundle.Load("SDLS_Quan") as GameObject).transform;
                GamePoolManager_42000116.Instance.WinBossAnimPrafab = (assetBundle.Load("Win_Boss_Animations") as GameObject).transform;
                GamePoolManager_42000116.Instance.XFY_VortexPrefab = (assetBundle.Load("XFY_Vortex") as GameObject).transform;
                GamePoolManager_42000116.Instance.ZDXBombAnimPrefab = (assetBundle.Load("ZDX_BombAnim") as GameObject).transform;
                GamePoolManager_42000116.Instance.ZDXFirePrefab = (assetBundle.Load("ZDX_Fire") as GameObject).transform;
                _assetBundleList.Add(assetBundle);
                _curCount++;
            }

            LoadProgress();
            assetBundle = AssetBundle.CreateFromMemoryImmediate(CommonManager.UnPackFileLittleEncrypt(42000116, true, "/Prefab/FishA.u3d"));
            yield return null;
            FishManager_42000116.Instance.InitFishA(assetBundle);
            _assetBundleList.Add(assetBundle);
            _curCount++;

            LoadProgress();
            assetBundle = AssetBundle.CreateFromMemoryImmediate(CommonManager.UnPackFileLittleEncrypt(42000116, true, "/Prefab/FishB.u3d"));
            yield return null;
            FishManager_42000116.Instance.InitFishB(assetBundle);
            _assetBundleList.Add(assetBundle);
            _curCount++;

            LoadProgress();
            assetBundle = AssetBundle.CreateFromMemoryImmediate(CommonManager.UnPackFileLittleEncrypt(42000116, true, "/Prefab/FishC.u3d"));
            yield return null;
            FishManager_42000116.Instance.InitFishC(assetBundle);
            _assetBundleList.Add(assetBundle);
            _curCount++;

            LoadProgress();
            assetBundle = AssetBundle.CreateFromMemoryImmediate(CommonManager.UnPackFileLittleEncrypt(42000116, true, "/Prefab/FishD.u3d"));
            yield return null;
            FishManager_42000116.Instance.InitFishD(assetBundle);
            _assetBundleList.Add(assetBundle);
            _curCount++;

            LoadProgress();
            assetBundle = AssetBundle.CreateFromMemoryImmediate(CommonManager.UnPackFileLittleEncrypt(42000116, true, "/Prefab/FishE.u3d"));
            yield return null;
            FishManager_42000116.Instance.InitFishE(assetBundle);
            _assetBundleList.Add(assetBundle);
            _curCount++;

            LoadProgress();
            assetBundle = AssetBundle.CreateFromMemoryImmediate(CommonManager.UnPackFileLittleEncrypt(42000116, true, "/Prefab/FishF.u3d"));
            yield return null;
            FishManager_42000116.Instance.InitFishF(assetBundle);
            _assetBundleList.Add(assetBundle);
            _curCount++;

            LoadProgress();
            assetBundle = AssetBundle.CreateFromMemoryImmediate(CommonManager.UnPackFileLittleEncrypt(42000116, true, "/Prefab/FishG.u3d"));
            yield return null;
            FishManager_42000116.Instance.InitFishG(assetBundle);
            _assetBundleList.Add(assetBundle);
            _curCount++;

            LoadProgress();
            assetBundle = AssetBundle.CreateFromMemoryImmediate(CommonManager.UnPackFileLittleEncrypt(42000116, true, "/Prefab/FishHBoss.u3d"));
            yield return null;
            FishManager_42000116.Instance.InitFishHBoss(assetBundle);
            _assetBundleList.Add(assetBundle);
            _curCount++;

            assetBundle = AssetBundle.CreateFromMemoryImmediate(CommonManager.UnPackFileLittleEncrypt(42000116, true, "/Prefab/Particles_UI.u3d"));
            yield return null;
            GameUIManager_42000116.Instance.InitCompetitionParticle(assetBundle);

            Debug.Log("加载资源完成..");
            GameManager_42000116.Instance.StartParseFishData();
            GameManager_42000116.Instance.GameBase_StartListenData();

        }

        public void HideLoading()
        {
            sliderLoading.value = 1f;
            sliderLoading.gameObject.SetActive(false);
        }

        IEnumerator LoadBossFish(int fishId, float delay = 0, float delayLoad = 0)
        {
            if (delay > 0)
            {
                yield return new WaitForSeconds(delay);
            }
            if (_bossFishAssetBundle)
            {
                _bossFishAssetBundle.Unload(true);
                _bossFishAssetBundle = null;
                if (_bossFishIdRecord != -1)
                {
                    FishManager_42000116.Instance.RemoveBossFishAsset(_bossFishIdRecord);
                }
                _bossFishIdRecord = -1;
            }
            if (delayLoad > 0)
            {
                yield return new WaitForSeconds(delayLoad);
            }
            AssetBundleCreateRequest assetRequest = AssetBundle.CreateFromMemory(CommonManager.UnPackFileLittleEncrypt(42000116, true, "/Prefab/Fish" + fishId + (fishId == 23 || fishId == 21 || fishId == 25 ? ".u3d" : "_HW2.u3d")));
            yield return assetRequest;
            _bossFishAssetBundle = assetRequest.assetBundle;
            FishManager_42000116.Instance.InitBossFish(_bossFishAssetBundle, fishId);
            _bossFishIdRecord = fishId;
        }

        public void LoadBossFishByScene(int sceneId, bool isBoss, float delay = 0, float delayLoad = 0)
        {
            int tmpFishId = -1;
            if (isBoss)
            {

                switch (sceneId)
                {
                    case 0:
                        tmpFishId = 22;
                        break;
                    case 1:
                        tmpFishId = 21;
                        break;
                    case 2:
                        tmpFishId = 24;
                        break;
                    case 3:
                        tmpFishId = 23;
                        break;
                }
            }
            else
            {
                switch (sceneId)
                {
                    case 0:
                    case 2:
                        tmpFishId = 20;
                        break;
                    case 1:
                    case 3:
                        tmpFishId = 25;
                        break;
                }
            }
            if (tmpFishId == -1)
            {
                return;
            }

            StartCoroutine(LoadBossFish(tmpFishId, delay, delayLoad));
        }


        void LoadProgress()
        {
            Debug.LogWarning("进度加载。。。。。");
            if (UIGameJoin.Instance != null)
            {
                UIGameJoin.Instance.UpdateLoadProgress((int)_curCount, _totalCount);
            }
        }

        void OnDestroy()
        {
            int count = _assetBundleList.Count;
            for (int i = 0; i < count; i++)
            {
                if (_assetBundleList[i])
                {
                    _assetBundleList[i].Unload(true);
                }
            }
            _assetBundleList.Clear();
            if (_bossFishAssetBundle)
            {
                _bossFishAssetBundle.Unload(true);
                _bossFishAssetBundle = null;
            }
            _instance = null;
        }
    }
}
