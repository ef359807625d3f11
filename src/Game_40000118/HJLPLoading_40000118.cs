using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Game_40000118
{
/// <summary>
/// 捕鱼加载.
/// </summary>
public class HJLPLoading_40000118 : MonoBehaviour
{
    public static HJLPLoading_40000118 Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(HJLPLoading_40000118)) as HJLPLoading_40000118;
            }
            return _instance;
        }
    }

    /// <summary>
    /// 加载条.
    /// </summary>
    public UISlider sliderLoading;

    private List<AssetBundle> _assetBundleList;
    /// <summary>
    /// 记录boss图片id,以免多次加载.
    /// </summary>
    private int _bossFishIdRecord = -1;
    private static HJLPLoading_40000118 _instance;
    private AssetBundle _bossFishAssetBundle;

    /// <summary>
    /// 总数.
    /// </summary>
    private float _totalCount = 12f;
    /// <summary>
    /// 当前数.
    /// </summary>
    private float _curCount = 1;

    void Awake()
    {
        gameObject.AddComponent<GameManager_40000118>();
    }

    // Use this for initialization
    void Start()
    {
        StartCoroutine(StartLoad());
    }

    void Update()
    {
    }

    /// <summary>
    /// 开始加载.
    /// </summary>
    /// <returns></returns>
    IEnumerator StartLoad()
    {
        _assetBundleList = new List<AssetBundle>();
        Debug.Log("加载资源中..");
        //小内存不加载特效
        bool isAndroid = false;
#if UNITY_ANDROID
        isAndroid = true;
#endif
        bool isSmallInstead  =false;
        if (isAndroid)
        {
            int ram = SystemInfo.systemMemorySize;     
            if (ram < 1024)
            {
                isSmallInstead = true;
                _totalCount = 11;
            }
        }
        
        LoadProgress();
        WWW assetRequest = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, 
            "/Prefab/AudioManager.u3d"));
        yield return assetRequest;
        AssetBundle assetBundle = assetRequest.assetBundle;
        assetRequest.Dispose();
        GameObject tmpAudioAsset = assetBundle.Load("AudioManager") as GameObject;
        GameObject tmpAudio = Instantiate(tmpAudioAsset) as GameObject;
        tmpAudio.transform.parent = transform;
        tmpAudio.transform.localPosition = Vector3.zero;
        tmpAudio.transform.localScale = Vector3.one;
        _assetBundleList.Add(assetBundle);
        _curCount++;
        LoadProgress();

        assetRequest = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, false,
            "/Prefab/Game/GameGroupTrue.u3d"));
        yield return assetRequest;
        assetBundle = assetRequest.assetBundle;
        GameObject mygo = Instantiate(assetBundle.Load("GameGroupTrue")) as GameObject;
        assetRequest.Dispose();
        mygo.transform.parent = transform;
        mygo.transform.localPosition = Vector3.zero;
        mygo.transform.localScale = Vector3.one;
        _assetBundleList.Add(assetBundle);
        _curCount++;
        LoadProgress();

        assetRequest = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true,
            "/Prefab/FishA.u3d"));
        yield return assetRequest;
        assetBundle = assetRequest.assetBundle;
        FishManager_40000118.Instance.InitFishA(assetBundle);
        assetRequest.Dispose();
        _assetBundleList.Add(assetBundle);
        _curCount++;
        LoadProgress();

        assetRequest = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true,
            "/Prefab/FishB.u3d"));
        yield return assetRequest;
        assetBundle = assetRequest.assetBundle;
        FishManager_40000118.Instance.InitFishB(assetBundle);
        assetRequest.Dispose();
        _assetBundleList.Add(assetBundle);
        _curCount++;
        LoadProgress();

        assetRequest = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true,
            "/Prefab/FishC.u3d"));
        yield return assetRequest;
        assetBundle = assetRequest.assetBundle;

        FishManager_40000118.Instance.InitFishC(assetBundle);
        assetRequest.Dispose();
        _assetBundleList.Add(assetBundle);
        _curCount++;
        LoadProgress();

        assetRequest = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true,
            "/Prefab/FishD.u3d"));
        yield return assetRequest;
        assetBundle = assetRequest.assetBundle;
        FishManager_40000118.Instance.InitFishD(assetBundle);
        assetRequest.Dispose();
        _assetBundleList.Add(assetBundle);
        _curCount++;
        LoadProgress();

        assetRequest = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true,
            "/Prefab/FishE.u3d"));
        yield return assetRequest;
        assetBundle = assetRequest.assetBundle;

        FishManager_40000118.Instance.InitFishE(assetBundle);
        assetRequest.Dispose();
        _assetBundleList.Add(assetBundle);
        _curCount++;
        LoadProgress();

        assetRequest = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true,
            "/Prefab/FishF.u3d"));
        yield return assetRequest;
        assetBundle = assetRequest.assetBundle;

        FishManager_40000118.Instance.InitFishF(assetBundle);
        assetRequest.Dispose();
        _assetBundleList.Add(assetBundle);
        _curCount++;
        LoadProgress();

        assetRequest = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true,
            "/Prefab/FishG.u3d"));
        yield return assetRequest;
        assetBundle = assetRequest.assetBundle;
        FishManager_40000118.Instance.InitFishG(assetBundle);
        assetRequest.Dispose();
        _assetBundleList.Add(assetBundle);
        _curCount++;
        LoadProgress();

        assetRequest = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true,
            "/Prefab/FishH.u3d"));
        yield return assetRequest;
        assetBundle = assetRequest.assetBundle;
        FishManager_40000118.Instance.InitFishH(assetBundle);
        assetRequest.Dispose();
        _assetBundleList.Add(assetBundle);
        _curCount++;

        FishManager_40000118.Instance.IsAssetInitComplete = true;

        if (!isSmallInstead)
        {
            LoadProgress();

            assetRequest = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true,
                "/Prefab/Particles.u3d"));
            yield return assetRequest;
            assetBundle = assetRequest.assetBundle;
            FishManager_40000118.Instance.particleAB = assetBundle;
            assetRequest.Dispose();
            Object[] objTextures = assetBundle.LoadAll();
            _assetBundleList.Add(assetBundle);
            _curCount++;
        }

        assetRequest = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true,
            "/Prefab/Particles_UI.u3d"));
        yield return assetRequest;
        assetBundle = assetRequest.assetBundle;
        GameUIManager_40000118.Instance.InitCompetitionParticle(assetBundle);
        assetRequest.Dispose();
        Debug.Log("加载资源完成..");
        //加载资源完成后开始解析捕鱼数据
        GameManager_40000118.Instance.StartParseFishData();

        //开始监听游戏数据;
        GameManager_40000118.Instance.GameBase_StartListenData();
    }

    /// <summary>
    /// 加载资源完成.隐藏加载条.
    /// </summary>
    public void HideLoading()
    {
        sliderLoading.value = 1f;
        sliderLoading.gameObject.SetActive(false);
    }

    /// <summary>
    /// 根据场景来加载不同的FishBoss.
    /// </summary>
    /// <param name="sceneId">场景ID.</param>
    /// <param name="isBoss">是否是长在水面的鱼.</param>
    public void LoadBossFishByScene(int sceneId, bool isBoss, float delay = 0, float delayLoad = 0)
    {
        int calledAssetBundleId = -1;
        if (isBoss)
        {
            switch (sceneId)
            {
                case 0:
                    calledAssetBundleId = 22;
                    break;
                case 1:
                    calledAssetBundleId = 21;
                    break;
                case 2:
                    calledAssetBundleId = 24;
                    break;
                case 3:
                    calledAssetBundleId = 23;
                    break;
            }
        }
        else
        {
            switch (sceneId)
            {
                case 0:
                case 2:
                    calledAssetBundleId = 20;
                    break;
                case 1:
                case 3:
                    calledAssetBundleId = 25;
                    break;
            }
        }
        if (calledAssetBundleId == -1)
        {
            return;
        }
    }

    #region 内存

    /// <summary>
    /// 进度.
    /// </summary>
    private void LoadProgress()
    {
        if (UIGameJoin.Instance != null)
        {
            UIGameJoin.Instance.UpdateLoadProgress((int)_curCount, _totalCount);
        }
    }
    #endregion

    void OnDestroy()
    {
        for (int i = 0, imax = _assetBundleList.Count; i < imax; ++i)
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
