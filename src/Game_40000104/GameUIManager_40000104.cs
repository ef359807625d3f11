/*
 * Runs the fish-shooting play screen as one scene component, reached through the static Instance
 * property, and reads or sends all gameplay state through the GameManager_40000104 singleton.
 * Awake builds six seat groups. Start wires buttons and touch events, fills the object pools and
 * starts coroutines that stream fish prefabs, particles and sounds from asset bundles; only when
 * the fish and particles have loaded does it tell the game manager to start listening for server
 * data. Each frame, Update polls keyboard and mouse to aim, lock targets, change cannon level,
 * fire and count idle time. Server results come back through HandleHitFish and the CreateFish
 * family, which share FishList, keyed by fish kind, as the registry of live fish that locking,
 * bombs and depth ordering all scan; dying fish leave it a frame or more after a hit is handled.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using LitJson;

using Object = UnityEngine.Object;


namespace Game_40000104
{
    public class GameUIManager_40000104 : MonoBehaviour
    {
        /// <summary>
        /// Seat prefabs. Awake creates three copies of the Down prefab for seats 0 to 2 and three
        /// copies of the Up prefab, turned 180 degrees, for seats 3 to 5.
        /// </summary>
        public GameObject Pre_PlayerGroup_Up;//所使用大炮在上边对象预制体
        public GameObject Pre_PlayerGroup_Down;//所使用大炮在下边对象预制体
        /// <summary>
        /// Overlays that Start hides. Obj_ExitNote is shown by the idle timer in Update and hidden
        /// again by any shot action, Obj_ZouMaDeng holds the ticker label driven by InvokeMaqMsg,
        /// and Obj_SceneWave stays hidden when GameSet.QualityLevel is 0.
        /// </summary>
        public GameObject Obj_YuZhenNote;
        public GameObject Obj_ExitNote;
        public GameObject Obj_SceneWave;
        public GameObject Obj_ZouMaDeng;

        /// <summary>
        /// Shows the whole seconds left before the idle timer in Update quits the game.
        /// </summary>
        public UILabel UILbl_ExitTime;
        public UILabel UILbl_ZouMaDeng;

        /// <summary>
        /// Paired toggle buttons. InitEvent wires each button to the handler that switches to the
        /// other state, and SetIsAutoShot, OnBtnLockFish and the speed handlers show only one
        /// button of each pair, so the visible button always undoes the current mode.
        /// </summary>
        public UIButton UIBtn_Chat;
        public UIButton UIBtn_AutoShot;
        public UIButton UIBtn_CancelAutoShot;
        public UIButton UIBtn_LoackFish;
        public UIButton UIBtn_CancelLockFish;
        public UIButton UIBtn_Speed;
        public UIButton UIBtn_CancelSpeed;
        public UIButton UIBtn_beilv;
        public UIButton UIBtn_JieSuan;
        public UIButton UIBtn_GameSet;
        public UIButton UIBtn_Help;
        /// <summary>
        /// 背景音
        /// </summary>
        public AudioSource Audio_GameBG;
        /// <summary>
        /// 击打音效
        /// </summary>
        public AudioSource Audio_HitAudio;
        /// <summary>
        /// 发射声音
        /// </summary>
        public AudioSource Audio_ShotAudio;

        /// <summary>
        /// 大奖
        /// </summary>
        public AudioSource Audio_BigEffect;

        /// <summary>
        /// 声浪
        /// </summary>
        public AudioSource Audio_Wave;

        /// <summary>
        /// 天鹅
        /// </summary>
        public AudioSource Audio_tiane;

        /// <summary>
        /// 大炮
        /// </summary>
        public AudioSource Audio_Gun;

        /// <summary>
        /// Pool of sources for death sounds. PlayFishDeathAudioClip uses the first one that is not
        /// playing; when every source is busy, that death sound is skipped.
        /// </summary>
        public AudioSource[] Audio_DeadFishs;

        /// <summary>
        /// 瞄准图片
        /// </summary>
        [HideInInspector]
        public Texture Texture_AimBlue;
        /// <summary>
        /// 瞄准图片
        /// </summary>
        [HideInInspector]
        public Texture Texture_AimGreen;

        /// <summary>
        /// Indexed by seat direction 0 to 5, the value the game manager returns for a chair.
        /// HandleHitFish rejects any direction outside that range before it indexes this array.
        /// </summary>
        public UIPlayerGroup_40000104[] PlayerGroups;

        public Transform Parent_GameUI;

        public Transform Parent_FirstUI;

        public Transform Parent_SecondUI;

        /// <summary>
        /// Every spawned fish is parented here. The death paths parent dying fish back here when
        /// they have been moved elsewhere, so their effects and fly-to-gun motion use this space.
        /// </summary>
        public Transform Parent_Fish;

        public Transform Trans_WaterWave;

        /// <summary>
        /// Scene-change wipe. ChangeSence puts the new image on the background widget and sets the
        /// value to 1, Update drives the value down to 0 over four seconds, and
        /// InvokeChangeSceneEnd then copies the new texture into the foreground.
        /// </summary>
        public UISlider BackgroundSlider;

        public UILabel UILbl_RoomName;

        /// <summary>
        /// Seconds left in the wipe. ChangeSence sets it to 4, Update subtracts frame time and
        /// writes 0.25 times it into the slider, so 4 maps to 1 and 0 maps to 0.
        /// </summary>
        float ChangeSceneTime;


        /// <summary>
        /// Live fish grouped by btFishKind. Add, remove, lookup and clear take a lock on this
        /// dictionary. A kind gets its list when its first fish is added. Hits of kind 99 are
        /// looked up under kind 25.
        /// </summary>
        public Dictionary<int, List<Fish_40000104>> FishList = new Dictionary<int, List<Fish_40000104>>();


        [HideInInspector]
        public GameObject LongXiaoJiutian;

        public GameObject Partical_LXJT_GetFish_DSY;

        [HideInInspector]
        public GameObject Bullets_LongXiaoJiuTian_;

        /// <summary>
        /// Death-effect template. AddFishDeadAnimation attaches a copy of it to fish whose object
        /// has no Animation component.
        /// </summary>
        public GameObject Object_Fish_E0101;

        public GameObject MoneyAnimation_1;
        public GameObject MoneyAnimation_2;
        /// <summary>
        /// Seconds until the next shot is allowed. IsPlayShotGun sets it after each shot and Update
        /// counts it down.
        /// </summary>
        float ShotGunIntervalTime;
        [HideInInspector]
        public float FishStopTime;
        [HideInInspector]
        public uint FishStopID;
        [HideInInspector]
        public bool IsLock = true;
        //瞄准斜率
        public float TurnGunRate = 3f;

        /// <summary>
        /// The local player's seat. It stays null until set elsewhere, and Update ignores all input
        /// while it is null. InitInputManager and the unlock branch of OnBtnLockFish read it
        /// without a null check.
        /// </summary>
        [HideInInspector]
        public UIPlayerGroup_40000104 MyPlayerGroup;

        /// <summary>
        /// Unit vector from the local seat centre to the pointer, with z forced to zero.
        /// RotationGun turns it into the gun angle.
        /// </summary>
        Vector3 MouseDiretion;

        /// <summary>
        /// Starts at -1 so that any first random pick in PlayBackgroundMusic differs from it.
        /// </summary>
        int OldBGAudioIndex = -1;

        /// <summary>
        /// Positions recorded when a kind 23 fish dies outside the GameState_FishZhen state.
        /// CreateCircleFish looks an entry up by fish ID to use as the centre of the next circle,
        /// then removes it.
        /// </summary>
        public List<BaiFaBaiZhong> Fish_point = new List<BaiFaBaiZhong>();

        /// <summary>
        /// Pairs a fish ID with that fish's local position at death, for the Fish_point list.
        /// </summary>
        public struct BaiFaBaiZhong
        {
            public uint dwFishID;
            public Vector3 Fish_point;

        }

        public Camera UICamera;
        public Camera FishCamera;

        /// <summary>
        /// Kind 30 fish whose death animation has started. CreateCircleFish waits on an entry here
        /// before spawning its circle, and InvokeChangeSceneEnd clears the list.
        /// </summary>
        List<Fish_40000104> DeadRedFishList = new List<Fish_40000104>() ;

        /// <summary>
        /// Counts full-screen bomb clears. A running circle formation ends when this changes.
        /// </summary>
        private int CircleFishRound = 0;

        /// <summary>
        /// 打的鱼的对象数组
        /// </summary>
        public Object[] FishAssets = new Object[32];

        /// <summary>
        /// 死亡的鱼类型
        /// </summary>
        private Dictionary<string, Object> Dic_Assets_FishDead = new Dictionary<string, Object>();
        /// <summary>
        /// 特效的对象数组
        /// </summary>
        private Dictionary<string, Object> Dic_Assets_Particle = new Dictionary<string, Object>();

        /// <summary>
        /// True while auto-fire is on. Update ORs it into IsShotAction every frame, and
        /// SetIsAutoShot is the only place that changes it here.
        /// </summary>
        public bool IsAutoShot;

        /// <summary>
        /// Recomputed at the top of each input pass from the space key, the pressed pointer and
        /// auto-fire. It also resets the idle timer.
        /// </summary>
        public bool IsShotAction;

        /// <summary>
        /// Set by OnBtnLockFish. Start turns it on through OnBtnLockFish_ok.
        /// </summary>
        public bool IsCanLockFish = true;

        public CameraShake ShakeControl;

        [HideInInspector]
        public Game_Fish.UISettlement UI_Settlement;
        [HideInInspector]
        public UIGameSet_40000104 UI_GameSet;
        [HideInInspector]
        public Game_Fish.UIHelp UI_Help;
        public Game_Fish.UIHelp UI_Beilv;

        /// <summary>
        /// The single popup slot shared by the settlement, settings, help, rate and message boxes.
        /// Opening one destroys whatever is already here.
        /// </summary>
        GameObject CurrentBoxObj;

        /// <summary>
        /// Backing counter for GetFishLayer. It starts at 1 and grows by 2 per new fish.
        /// </summary>
        int FishLayer = 1;

        /// <summary>
        /// While true, IsPlayShotGun does not fire.
        /// </summary>
        [HideInInspector]
        public bool IsYuZhenNote;

        /// <summary>
        /// Set through SetIsPressMouse and cleared by Update on the release of either mouse button.
        /// </summary>
        [HideInInspector]
        public bool IsPressMouse;

        /// <summary>
        /// ShotTimeOut counts seconds without a shot action. Once it passes the configured tip
        /// time, ExitTimeOut counts the quit countdown.
        /// </summary>
        float ShotTimeOut;
        float ExitTimeOut;


        /// <summary>
        /// Destroyed by InvokeChangeSceneEnd when the scene change ends, if present.
        /// </summary>
        GameObject Obj_DingEffect;

        Transform Trans_MouseStarEffect;

        /// <summary>
        /// Last fish IDs locked with the W/Up and S/Down keys, so that repeated presses move on to
        /// a fish with a higher ID.
        /// </summary>
        uint BigFishID;
        uint RedFishID;


        /// <summary>
        /// 鼠标屏幕坐标是否发生了变化
        /// </summary>
        Vector3 OldMouseVect;
        /// <summary>
        /// Pointer position this frame. RotationGun compares it with OldMouseVect and recomputes
        /// the aim only when the pointer has moved.
        /// </summary>
        Vector3 NewMouseVect;

        public AudioClip AudioClip_HitCoin;
        public AudioClip AudioClip_Shot;
        public AudioClip AudioClip_SwitchSilo;
        public AudioClip AudioClip_BigEffect;

        bool IsJiaSuShot;
        /// <summary>
        /// Cached message box. ShowBoxMsg reuses it instead of loading the bundle again.
        /// </summary>
        UIShowBox UI_ShowBox;
        /// <summary>
        /// Set by the speed toggle. It lowers the shot interval in IsPlayShotGun from 0.17 to 0.095
        /// seconds.
        /// </summary>
        public bool isSpeed = false;

        /// <summary>
        /// 天鹅计数
        /// </summary>
        [HideInInspector]
        public int WuKon_Num = 0;
        /// <summary>
        /// PlayRetractParentAni returns before its button tweens when it is passed this field while
        /// it is null.
        /// </summary>
        private UIButton button_left;
        public UIButton button_right;
        public GameObject left_btn_parent;
        public GameObject right_btn_parent;
        /// <summary>
        /// Retract state of the two button panels. ClickRightRetractBtn flips both together, and
        /// PlayRetractParentAni picks the button tween direction from the right-hand flag.
        /// </summary>
        bool is_retract_left_btn = false;
        bool is_retract_right_btn=false;
        /// <summary>
        /// Cleared at the start of every Update and set when IsPlayShotGun actually sends a shot.
        /// TouchFast reads it to ignore speed toggles while a fish is locked and no shot went out
        /// this frame.
        /// </summary>
        bool is_shot_bullet = false;//如果有锁定鱼 需要按下 鼠标射击键 否则不能进行操作
        /// <summary>
        /// Counter of hits on kinds 1 to 30. HandleHitFish compares it with
        /// GameManager_40000104.dasiyuNum and resets both to zero when they differ.
        /// </summary>
        public long dasideyu = 0;

        /// <summary>
        /// The death-sound bundle currently loading. PlayFishDeathAudioClip also uses it as a busy
        /// flag, so only one such load runs at a time.
        /// </summary>
        WWW AudioAssets;
        /// <summary>
        /// Wave clip, loaded once by PlayWaveMusic and reused on later scene changes.
        /// </summary>
        AudioClip wave_audioClip;
        /// <summary>
        /// Non-null while DownLoadBackgroundIMG is loading. A second call made meanwhile returns at
        /// once.
        /// </summary>
        WWW BGAssets;

        /// <summary>
        /// Scans only the list for the given kind, comparing dwFishID. It returns null when the
        /// kind has no list or no fish in it has that ID. A fish stored under another kind is not
        /// found.
        /// </summary>
        public Fish_40000104 GetInFishList(int btFishKind, uint dwFishID)
        {
            lock (FishList)
            {
                if (FishList.ContainsKey(btFishKind))
                {
                    foreach (Fish_40000104 fishItem in FishList[btFishKind])
                    {
                        if (fishItem.FishData.dwFishID == dwFishID)
                        {
                            return fishItem;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Removes the fish from the list of its own kind and returns true only when it was there.
        /// AddFishToPool uses the result to pick how it destroys the fish. When the kind has a list
        /// but the fish is missing, it logs an error and returns false.
        /// </summary>
        public bool RemoveFishInFishList(Fish_40000104 aFish)
        {
            lock (FishList)
            {
                if (FishList.ContainsKey(aFish.FishData.btFishKind))
                {
                    bool isRemoved = FishList[aFish.FishData.btFishKind].Remove(aFish);
                    if (!isRemoved)
                    {
                        Debug.LogError("没删除,或没找到 : " + aFish.FishData.btFishKind);
                    }
                    return isRemoved;
                }
                return false;
            }
        }

        /// <summary>
        /// Appends the fish to the list of its kind, creating the list on first use. There is no
        /// duplicate check, so adding the same fish twice stores it twice.
        /// </summary>
        public void AddFishInFishList(Fish_40000104 aFish)
        {
            lock (FishList)
            {
                if (FishList.ContainsKey(aFish.FishData.btFishKind))
                {
                    FishList[aFish.FishData.btFishKind].Add(aFish);
                }
                else
                {
                    List<Fish_40000104> newList = new List<Fish_40000104>();
                    newList.Add(aFish);
                    FishList.Add(aFish.FishData.btFishKind, newList);
                }
            }
        }

        /// <summary>
        /// Destroys every registered fish at once and empties the dictionary. Entries already
        /// destroyed fail Unity's implicit bool check and are skipped.
        /// </summary>
        public void CrearAllFishInFishList()
        {
            lock (FishList)
            {
                foreach (List<Fish_40000104> fish_List in FishList.Values)
                {
                    foreach (Fish_40000104 fishItem in fish_List)
                    {
                        if (fishItem)
                        {
                            Destroy(fishItem.gameObject);
                        }
                    }
                }
                FishList.Clear();
            }
        }

        /// <summary>
        /// Hands out increasing draw depths, 2 per call. Starting from 1 it returns 3, 5 and so on
        /// up to 2001. At the next call the counter is 2000 or more, so it restarts at 0 and gives
        /// every live fish a fresh depth, each recursive call adding 2, before returning the new
        /// counter. Depths stay bounded while new fish keep drawing above older ones.
        /// </summary>
        public int GetFishLayer
        {
            get
            {
                if (FishLayer >= 2000)
                {
                    FishLayer = 0;
                    foreach (List<Fish_40000104> fish_List in FishList.Values)
                    {
                        foreach (Fish_40000104 fishItem in fish_List)
                        {
                            // Three-part fish of kinds 20 to 22 give one depth to GroupFish1 and
                            // draw the body 3 lower, and only when GroupFish1 exists. Kinds 23,
                            // 24, 29 and 30 keep fixed depths above 2000, as CreateFish assigns
                            // them.
                            switch (fishItem.FishData.btFishKind)
                            {
                                case 20:
                                case 21:
                                case 22:
                                    {
                                        int depth = GetFishLayer;
                                        if (fishItem.GroupFish1)
                                        {
                                            fishItem.GroupFish1.GetComponent<Fish_40000104>().SetFishDepth(depth);
                                            fishItem.SetFishDepth(depth - 3);
                                        }
                                    }
                                    break;
                                case 23:
                                    fishItem.SetFishDepth(2005);
                                    break;
                                case 24:
                                    fishItem.SetFishDepth(2020);
                                    break;
                                case 29:
                                    fishItem.SetFishDepth(2006);
                                    break;
                                case 30:
                                    fishItem.SetFishDepth(2007);
                                    break;
                                default:
                                    fishItem.SetFishDepth(GetFishLayer);
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    FishLayer += 2;
                }
                return FishLayer;
            }
        }

        /// <summary>
        /// Builds the six seats before Start runs, so PlayerGroups is filled before anything
        /// indexes it. Each seat gets its array index as Direction.
        /// </summary>
        void Awake()
        {
            PlayerGroups = new UIPlayerGroup_40000104[6];
            // Lower row, seats 0 to 2, placed left to right at x -380, -30 and 320 under
            // Parent_GameUI.
            for (int i = 0; i < 3; i++)
            {
                float tempX = 0f;
                if (i == 0)
                {
                    tempX = -380f;
                }
                else if (i == 1)
                {
                    tempX = -30f;
                }
                else if (i == 2)
                {
                    tempX = 320f;
                }
                GameObject tempObj = Instantiate(Pre_PlayerGroup_Down) as GameObject;
                tempObj.transform.parent = Parent_GameUI;
                tempObj.transform.localPosition = new Vector3(tempX, 0, 0);
                tempObj.transform.localScale = Vector3.one;
                tempObj.transform.localEulerAngles = Vector3.zero;
                tempObj.name = "Player_" + i;
                PlayerGroups[i] = tempObj.GetComponent<UIPlayerGroup_40000104>();
                PlayerGroups[i].Init();
                PlayerGroups[i].Direction = i;
            }
            // Upper row. Seat 3 sits at x 320 above seat 2 and seat 5 at -380 above seat 0. The
            // 180-degree turn flips the row, and HandleHitFish treats directions above 2 as this
            // row when it plays the money animation.
            for (int i = 0; i < 3; i++)
            {
                float tempX = 0f;
                if (i == 0)
                {
                    tempX = 320f;
                }
                else if (i == 1)
                {
                    tempX = -30f;
                }
                else if (i == 2)
                {
                    tempX = -380f;
                }
                GameObject tempObj = Instantiate(Pre_PlayerGroup_Up) as GameObject;
                tempObj.transform.parent = Parent_GameUI;
                tempObj.transform.localPosition = new Vector3(tempX, 0, 0);
                tempObj.transform.localScale = Vector3.one;
                tempObj.transform.localEulerAngles = new Vector3(0, 0, 180f);
                tempObj.name = "Player_" + (i + 3);
                PlayerGroups[i + 3] = tempObj.GetComponent<UIPlayerGroup_40000104>();
                PlayerGroups[i + 3].Init();
                PlayerGroups[i + 3].Direction = i + 3;
            }

        }


        // Use this for initialization
        void Start()
        {
            // Runs the enabling branch of OnBtnLockFish, which does not read MyPlayerGroup, so it
            // works while no seat is assigned yet.
            OnBtnLockFish_ok();
            InitEvent();
            // Fish never collide with fish and bullets never collide with bullets. Only
            // fish-bullet contacts produce physics events.
            Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Fish"), LayerMask.NameToLayer("Fish"));
            Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Bullet"), LayerMask.NameToLayer("Bullet"));

            //初始隐藏

            Obj_ZouMaDeng.SetActive(false);
            BackgroundSlider.thumb.gameObject.SetActive(false);
            Obj_YuZhenNote.SetActive(false);
            Obj_ExitNote.SetActive(false);
            // Both coroutines run alongside the pool setup below. InitAsset fills FishAssets and
            // the particle dictionary over several frames before it lets the game manager start
            // reading server data.
            StartCoroutine(PlayBackgroundMusic());
            StartCoroutine(InitAsset());
            GamePoolManager_40000104.Instance.InitAsset();
            GamePoolManager_40000104.Instance.InitBulletPool();
            GamePoolManager_40000104.Instance.InitNetPool();
            GamePoolManager_40000104.Instance.InitMoneyGoldPool();
            GamePoolManager_40000104.Instance.InitThunderPool();
            GamePoolManager_40000104.Instance.InitMoneyNumPool();

            // Quality level 0 turns off the scene wave object.
            if (GameSet.QualityLevel == 0)
            {
                Obj_SceneWave.SetActive(false);
            }
            OptimizeInit();
        }
        /// <summary>
        /// Picks one of three background tracks, reloads it from its bundle and plays it at the
        /// configured music volume. DestroyFish and the scene-change end also call it to restart
        /// the music.
        /// </summary>
        public IEnumerator PlayBackgroundMusic()
        {
            // Up to five random draws from 0 to 2 are made to get a track other than the last one.
            // If all five repeat the old index, the old track is loaded again.
            int i = 0;
            for (; i < 5; i++)
            {
                int index = UnityEngine.Random.Range(0, 3);
                if (index != OldBGAudioIndex)
                {
                    OldBGAudioIndex = index;
                    break;
                }
            }
            using (WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Audio/BackGround/BG" + OldBGAudioIndex + ".u3d")))
            {
                yield return assets;

                if (assets != null)
                {
                    // Unload(false) frees the bundle but keeps the clip already taken from it, so
                    // playback continues.
                    AudioClip audioClip = assets.assetBundle.mainAsset as AudioClip;
                    Audio_GameBG.clip = audioClip;
                    Audio_GameBG.volume = GameSet.BGMusicVolume;
                    Audio_GameBG.Play();
                    assets.assetBundle.Unload(false);
                }
                else
                {
                    Debug.LogError("assets==null@@@@ OldBGAudioIndex:" + OldBGAudioIndex);
                }
            }
        }
        /// <summary>
        /// Loads the fish prefabs bundle by bundle into FishAssets, indexed by fish kind, which
        /// CreateFish_Pool later indexes directly. Index 0 is never filled. Each bundle is unloaded
        /// with false so the prefabs it gave stay usable.
        /// </summary>
        IEnumerator InitAsset()
        {

            Debug.Log("开始初始化鱼 111111");

            Object tempObj;
            using (WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/FishA.u3d")))
            {
                yield return assets;
                for (int i = 1; i <= 9; i++)
                {
                    // Prefab names use two-digit kinds: kind 7 loads "Fish_07", kind 12 loads
                    // "Fish_12". Yielding the loaded object only waits one frame.
                    FishAssets[i] = tempObj = assets.assetBundle.Load("Fish_" + string.Format("{0:D2}", i));

                    yield return tempObj;
                }

                assets.assetBundle.Unload(false);
            }
            using (WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/FishB.u3d")))
            {
                yield return assets;
                for (int i = 10; i <= 13; i++)
                {
                    FishAssets[i] = tempObj = assets.assetBundle.Load("Fish_" + string.Format("{0:D2}", i));

                    yield return tempObj;
                }

                assets.assetBundle.Unload(false);
            }
            using (WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/FishC.u3d")))
            {
                yield return assets;
                for (int i = 14; i <= 16; i++)
                {
                    FishAssets[i] = tempObj = assets.assetBundle.Load("Fish_" + string.Format("{0:D2}", i));

                    yield return tempObj;
                }

                assets.assetBundle.Unload(false);
            }
            using (WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/FishD.u3d")))
            {
                yield return assets;
                FishAssets[17] = tempObj = assets.assetBundle.Load("Fish_17");
                yield return tempObj;

                assets.assetBundle.Unload(false);
            }
            using (WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/FishE.u3d")))
            {
                yield return assets;
                FishAssets[24] = tempObj = assets.assetBundle.Load("Fish_24");
                yield return tempObj;
                assets.assetBundle.Unload(false);
            }
            using (WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/FishF.u3d")))
            {
                yield return assets;
                FishAssets[18] = tempObj = assets.assetBundle.Load("Fish_18");
                yield return tempObj;

                assets.assetBundle.Unload(false);
            }
            using (WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/FishG.u3d")))
            {
                yield return assets;
                FishAssets[19] = tempObj = assets.assetBundle.Load("Fish_19");
                yield return tempObj;
                FishAssets[28] = tempObj = assets.assetBundle.Load("Fish_28");
                yield return tempObj;
                assets.assetBundle.Unload(false);
            }
            using (WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/FishH.u3d")))
            {
                yield return assets;
                for (int i = 20; i <= 23; i++)
                {
                    FishAssets[i] = tempObj = assets.assetBundle.Load("Fish_" + string.Format("{0:D2}", i));

                    yield return tempObj;
                }
                FishAssets[29] = tempObj = assets.assetBundle.Load("Fish_29");
                yield return tempObj;

                FishAssets[30] = tempObj = assets.assetBundle.Load("Fish_30");
                yield return tempObj;
                // The LongXiaoJiutian bullet prefabs come from the same bundle as kinds 20 to 23,
                // 29 and 30.
                LongXiaoJiutian = assets.assetBundle.Load("Bullets_LongXiaoJiuTianBig") as GameObject;
                if (LongXiaoJiutian == null)
                {
                    Debug.LogError("LongXiaoJiutian    ---------:  isnull");
                }
                else
                {
                    Debug.LogError("LongXiaoJiutian    ---------:  isNOTnull");
                }
                Bullets_LongXiaoJiuTian_ = assets.assetBundle.Load("Bullets_LongXiaoJiuTian") as GameObject;
                assets.assetBundle.Unload(false);
            }
            using (WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/FishI.u3d")))
            {
                yield return assets;
                FishAssets[25] = tempObj = assets.assetBundle.Load("Fish_25");
                yield return tempObj;

                FishAssets[31] = tempObj = assets.assetBundle.Load("Fish_31");
                yield return tempObj;
                assets.assetBundle.Unload(false);
            }

            using (WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/FishJ.u3d")))
            {
                yield return assets;
                FishAssets[26] = tempObj = assets.assetBundle.Load("Fish_26");
                yield return tempObj;
                FishAssets[27] = tempObj = assets.assetBundle.Load("Fish_27");
                yield return tempObj;

                assets.assetBundle.Unload(false);
            }

            // Particle prefabs are stored by bare name. CreateXiao, GetParticleByName and the
            // freeze effects look them up with these exact strings.
            using (WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/Particles.u3d")))
            {
                yield return assets;
                List<string> particleNameList = new List<string>();
                particleNameList.Add("Partical_Frozen_DSY");
                particleNameList.Add("Partical_ThawFish_DSY");
                particleNameList.Add("Particle_3Y_DSY");
                particleNameList.Add("Particle_4X_DSY");
                particleNameList.Add("Particle_Boom_DSY");
                particleNameList.Add("Particle_ChinaFish_DSY");
                particleNameList.Add("Particle_IceBoom_DSY");
                particleNameList.Add("Particle_IceFrozen_DSY");
                particleNameList.Add("Particle_LXJT_DSY");
                particleNameList.Add("Particle_Muchuan_DSY");
                particleNameList.Add("Particle_Yuanpan_DSY");
                particleNameList.Add("Particle_Upgrade_Prefab");
                for (int i = 0; i < particleNameList.Count; i++)
                {
                    Debug.Log(particleNameList[i]);
                    Object obj_Particle = null;
                    obj_Particle = tempObj = assets.assetBundle.Load(particleNameList[i],typeof(GameObject));
                    yield return tempObj;

                    // Dictionary.Add throws on a repeated key, so each name in the list must
                    // appear once.
                    Dic_Assets_Particle.Add(particleNameList[i], obj_Particle);
                }
                assets.assetBundle.Unload(false);
            }
            Debug.LogError("初始化资源完成!!!!");
            // Must stay last: server fish messages are only read after every prefab and particle
            // above has loaded, so CreateFish never indexes an empty FishAssets slot.
            GameManager_40000104.Instance.GameBase_StartListenData();
        }

        /// <summary>
        /// Wires the toggle pairs crosswise: the auto-shot button's click cancels auto-fire and the
        /// cancel button's click enables it, and the lock and speed pairs work the same way.
        /// </summary>
        void InitEvent()
        {
            EventDelegate.Set(UIBtn_AutoShot.onClick, OnBtnCancelAutoShot);
            EventDelegate.Set(UIBtn_CancelAutoShot.onClick, OnBtnAutoShot);
            EventDelegate.Set(UIBtn_JieSuan.onClick, OnBtnJieSuan);
            EventDelegate.Set(UIBtn_GameSet.onClick, OnBtnGameSet);
            EventDelegate.Set(UIBtn_LoackFish.onClick, OnBtnCanSelLockFish);
            EventDelegate.Set(UIBtn_CancelLockFish.onClick, OnBtnLockFish_ok);

            EventDelegate.Set(UIBtn_Speed.onClick, OnBtnCancelSpeed);
            EventDelegate.Set(UIBtn_CancelSpeed.onClick, OnBtnSpeed);
            EventDelegate.Set(UIBtn_beilv.onClick, OnBtnBeilv);
            EventDelegate.Set(UIBtn_Help.onClick, OnBtnHelp);
            EventDelegate.Set(button_right.onClick, ClickRightRetractBtn);
        }

        // Update is called once per frame
        void Update()
        {
            // Cleared first so that TouchFast only sees a shot sent in this frame's input pass.
            is_shot_bullet = false;
            // While the wipe runs, the slider value follows the countdown. When it reaches zero,
            // the thumb tween plays and InvokeChangeSceneEnd runs one second later.
            if (ChangeSceneTime > 0f)
            {
                ChangeSceneTime -= Time.deltaTime;
                BackgroundSlider.value = 0.25f * ChangeSceneTime;
                if (ChangeSceneTime <= 0f)
                {
                    BackgroundSlider.thumb.GetComponent<TweenPosition>().enabled = true;
                    BackgroundSlider.thumb.GetComponent<TweenPosition>().ResetToBeginning();
                    BackgroundSlider.thumb.GetComponent<TweenPosition>().PlayForward();
                    Invoke("InvokeChangeSceneEnd", 1f);
                }
            }
            if (FishStopTime > 0)
            {
                FishStopTime -= Time.deltaTime;
            }

            if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
            {
                IsPressMouse = false;
            }


            // Counts down a timer owned by the game manager. No input is needed for it to run.
            if (m_GameManager.PaoDianLeftTime > 0)
            {
                m_GameManager.PaoDianLeftTime -= Time.deltaTime;
            }

            if (ShotGunIntervalTime > 0)
            {
                ShotGunIntervalTime -= Time.deltaTime;
            }
            // All input handling waits until the local seat exists and the server config has
            // arrived, because the steps below index config lists by MyGunLevel.
            if (MyPlayerGroup != null && m_GameManager.HasReceiveConfigData)
            {
                #region Key
                // Escape first releases any locked fish, then toggles the settlement panel.
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    if (MyPlayerGroup.FollowTargetFish != null)
                    {
                        Send_LockFish(false, MyPlayerGroup.FollowTargetFish.FishData.dwFishID, null);
                    }
                    OnBtnJieSuan();
                }
                if (m_GameManager.CurrentGameState != Game_Fish.GameState.GameState_Jiesuan)
                {
                    // W/Up cycles the lock through fish of kinds 17 to 28 and 30. It picks the
                    // first fish, in FishList order, whose ID is above the last one locked. When
                    // none is above it, it wraps to the first candidate. The order follows the
                    // dictionary, not numeric ID.
                    if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
                    {
                        List<Fish_40000104> Fish_max = new List<Fish_40000104>();
                        foreach (List<Fish_40000104> fish_List in FishList.Values)
                        {
                            foreach (Fish_40000104 A in fish_List)
                            {
                                if ((A.FishData.btFishKind >= 17 && A.FishData.btFishKind <= 28) || A.FishData.btFishKind == 30)
                                {
                                    Fish_max.Add(A);
                                }
                            }
                        }
                        bool ismax = false;
                        for (int i = 0; i < Fish_max.Count; i++)
                        {
                            if (Fish_max[i].FishData.dwFishID > BigFishID)
                            {
                                ismax = true;
                                BigFishID = Fish_max[i].FishData.dwFishID;
                                Send_LockFish(true, Fish_max[i].FishData.dwFishID, Fish_max[i]);
                                break;
                            }
                        }
                        if (!ismax && Fish_max.Count > 0)
                        {
                            BigFishID = Fish_max[0].FishData.dwFishID;
                            Send_LockFish(true, Fish_max[0].FishData.dwFishID, Fish_max[0]);
                        }
                    }
                    else if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
                    {
                        // S/Down does the same cycling for kind 30 fish only, tracking RedFishID.
                        List<Fish_40000104> Fish_max = new List<Fish_40000104>();
                        foreach (List<Fish_40000104> fish_List in FishList.Values)
                        {
                            foreach (Fish_40000104 A in fish_List)
                            {
                                if ((A.FishData.btFishKind == 30))
                                {
                                    Fish_max.Add(A);
                                }

                            }
                        }
                        bool ismax = false;
                        for (int i = 0; i < Fish_max.Count; i++)
                        {
                            if (Fish_max[i].FishData.dwFishID > RedFishID)
                            {
                                ismax = true;
                                RedFishID = Fish_max[i].FishData.dwFishID;
                                Send_LockFish(true, Fish_max[i].FishData.dwFishID, Fish_max[i]);
                                break;
                            }
                        }
                        if (!ismax && Fish_max.Count > 0)
                        {
                            RedFishID = Fish_max[0].FishData.dwFishID;
                            Send_LockFish(true, Fish_max[0].FishData.dwFishID, Fish_max[0]);
                        }
                    }
                }
                // Releasing any lock key releases the lock, so these keys hold a lock only while
                // pressed.
                if (Input.GetKeyUp(KeyCode.S) || Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.W) || Input.GetKeyUp(KeyCode.UpArrow))
                {
                    if (MyPlayerGroup.FollowTargetFish != null)
                    {
                        Send_LockFish(false, MyPlayerGroup.FollowTargetFish.FishData.dwFishID, null);
                    }
                }
                #endregion
                // Holding space, a held pointer and auto-fire all count as shooting.
                IsShotAction = Input.GetKey(KeyCode.Space) || IsPressMouse || IsAutoShot;

                // Idle countdown. For example, with a tip time of 60 and an exit time of 10, after
                // 60 seconds without shooting the note appears showing 10. It counts down each
                // second, and the game quits when it reaches 0. Any shot action hides the note and
                // restarts both timers.
                ShotTimeOut += Time.deltaTime;
                if (IsShotAction)
                {
                    ShotTimeOut = 0f;
                    if (ExitTimeOut > 0)
                    {
                        Obj_ExitNote.SetActive(false);

                    }
                    ExitTimeOut = 0f;
                }

                if (ShotTimeOut >= m_GameManager.ConfigData.iClientNotOperateTipTimes)
                {
                    if (ExitTimeOut <= 0f)
                    {
                        ExitTimeOut = 0F;
                        Obj_ExitNote.SetActive(true);
                    }
                    ExitTimeOut += Time.deltaTime;

                    // Whole seconds left: exit time minus the elapsed countdown, truncated. At or
                    // below zero the game quits and the rest of this frame is skipped.
                    int iExitVal = (int)m_GameManager.ConfigData.iClientExitTimes - (int)ExitTimeOut;
                    if (iExitVal <= 0)
                    {
                        m_GameManager.GameBase_QuitGame();
                        return;//已经退出了游戏了，所以该函数也没什么用处了！
                    }
                    UILbl_ExitTime.text = iExitVal.ToString();

                }

                // Aiming runs every frame, before firing, so a shot sent this frame uses the angle
                // just set.
                RotationGun();


                if (IsShotAction)
                {
                    IsPlayShotGun();
                }

                // Wheel down, comma, minus or PageDown lowers the cannon level. Wheel up, period,
                // equals or PageUp raises it. Both wrap around in ChangGunCode.
                if (Input.GetAxis("Mouse ScrollWheel") < 0 || Input.GetKeyDown(KeyCode.Comma) || Input.GetKeyDown(KeyCode.Minus) || Input.GetKeyDown(KeyCode.PageDown))
                {
                    ChangGunCode(true);
                }
                else if (Input.GetAxis("Mouse ScrollWheel") > 0 || Input.GetKeyDown(KeyCode.Period) || Input.GetKeyDown(KeyCode.Equals) || Input.GetKeyDown(KeyCode.PageUp))
                {
                    ChangGunCode(false);
                }
                // Home jumps to the highest configured level and End to level 0. These do not play
                // the switch sound that ChangGunCode plays.
                if (Input.GetKeyDown(KeyCode.Home))
                {
                    m_GameManager.MyGunLevel = (byte)(m_GameManager.ConfigData.nCannonLevelValSize - 1);
                    MyPlayerGroup.ChangeGunLevel(m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel], m_GameManager.ConfigData.nCannonShowNumList[m_GameManager.MyGunLevel] == 2);
                }
                else if (Input.GetKeyDown(KeyCode.End))
                {
                    m_GameManager.MyGunLevel = 0;
                    MyPlayerGroup.ChangeGunLevel(m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel], m_GameManager.ConfigData.nCannonShowNumList[m_GameManager.MyGunLevel] == 2);
                }
            }
        }

        /// <summary>
        /// Turns the local gun to follow the arrow keys or the pointer, but only while no fish is
        /// locked.
        /// </summary>
        public void RotationGun()
        {
            Ray ray = this.UICamera.camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;//同样创建结构体对象。
            // A pointer over a collider tagged "paozuo" within 100 units of the UI camera leaves
            // the gun where it is.
            if (Physics.Raycast(ray, out hit, 100) && hit.transform.gameObject.CompareTag("paozuo"))
            {
                return;
            }
            if (MyPlayerGroup.FollowTargetFish == null)
            {
                if (Input.GetKey(KeyCode.LeftArrow))
                {
                    // Arrow keys turn the gun at 40 degrees per second. The new z is kept only
                    // inside -5 to 90 or 270 to 365. Starting at 0, turning right gives about
                    // -0.67, which is kept, and Unity reports it back as about 359.3 next frame.
                    // Turning left past 90 is refused, so the gun stops at the edge.
                    float tempZ = MyPlayerGroup.Parent_Gun.localEulerAngles.z;
                    tempZ += Time.deltaTime * 40;

                    if (tempZ >= -5f && tempZ <= 90 || tempZ >= 270f && tempZ <= 365)
                    {
                        MyPlayerGroup.Parent_Gun.localEulerAngles = new Vector3(0, 0, tempZ);
                    }
                }
                else if (Input.GetKey(KeyCode.RightArrow))
                {
                    float tempZ = MyPlayerGroup.Parent_Gun.localEulerAngles.z;
                    tempZ -= Time.deltaTime * 40;

                    if (tempZ >= -5f && tempZ <= 90 || tempZ >= 270f && tempZ <= 365)
                    {
                        MyPlayerGroup.Parent_Gun.localEulerAngles = new Vector3(0, 0, tempZ);
                    }
                }
                else
                {
                    // Pointer aim is recomputed only when the pointer is inside the screen and has
                    // moved since the last computation.
                    NewMouseVect = Input.mousePosition;
                    if ((NewMouseVect.x >= 0 && NewMouseVect.x <= Screen.width && NewMouseVect.y >= 0 && NewMouseVect.y <= Screen.height) && !NewMouseVect.Equals(OldMouseVect))
                    {
                        this.OldMouseVect = this.NewMouseVect;
                        //鼠标方向
                        Vector3 tempPoint = m_GameManager.ScreenPointToRealPoint2(Input.mousePosition.x, Input.mousePosition.y, 0);
                        MouseDiretion = (tempPoint - new Vector3(MyPlayerGroup.LocalTransCenterPos.x, MyPlayerGroup.LocalTransCenterPos.y, tempPoint.z)).normalized;

                        // Vector3.Angle is unsigned, from 0 to 180. Subtracting 90 gives the gun
                        // z: pointer straight above the seat gives 0, pointer to the right gives
                        // -90, to the left gives 90. A point below the centre gives the same angle
                        // as its mirror above.
                        float tempRotationAngle = Vector3.Angle(MouseDiretion, Vector3.right);

                        MyPlayerGroup.Parent_Gun.localEulerAngles = new Vector3(0, 0, tempRotationAngle - 90);
                    }
                }
            }
        }




        /// <summary>
        /// true lowers the level and false raises it, both wrapping. With 10 configured levels,
        /// lowering from 0 goes to 9 and raising from 9 goes to 0. The seat then shows the new
        /// value, with the second argument true when the level's show-number entry is 2.
        /// </summary>
        public void ChangGunCode(bool UpOrDown)
        {
            PlayerChangGunCodeAudio();
            if (UpOrDown)
            {

                if (m_GameManager.MyGunLevel > 0)
                {
                    m_GameManager.MyGunLevel--;
                }
                else
                {
                    m_GameManager.MyGunLevel = (byte)(m_GameManager.ConfigData.nCannonLevelValSize - 1);
                }
                MyPlayerGroup.ChangeGunLevel(m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel], m_GameManager.ConfigData.nCannonShowNumList[m_GameManager.MyGunLevel] == 2);
            }
            else
            {
                if (m_GameManager.MyGunLevel < m_GameManager.ConfigData.nCannonLevelValSize - 1)
                {
                    m_GameManager.MyGunLevel++;
                }
                else
                {
                    m_GameManager.MyGunLevel = 0;
                }
                MyPlayerGroup.ChangeGunLevel(m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel], m_GameManager.ConfigData.nCannonShowNumList[m_GameManager.MyGunLevel] == 2);
            }
        }


        /// <summary>
        /// Plays the switch sound once at the current game volume.
        /// </summary>
        void PlayerChangGunCodeAudio()
        {
            Audio_Gun.volume = GameSet.GameMusicVolume;
            Audio_Gun.PlayOneShot(AudioClip_SwitchSilo);
        }

        /// <summary>
        /// Fires one bullet when the state is not GameState_Jiesuan, IsYuZhenNote is off and the
        /// cooldown has run out. It then needs enough money for the current level's value and fewer
        /// live bullets than the configured screen limit. When IsEnoughMoneyOnStart is true but
        /// either check fails, nothing happens.
        /// </summary>
        public void IsPlayShotGun()
        {
            if (m_GameManager.CurrentGameState != Game_Fish.GameState.GameState_Jiesuan && !IsYuZhenNote && ShotGunIntervalTime <= 0f)
            {
                if (m_GameManager.IsEnoughMoneyOnStart)
                {
                    if (MyPlayerGroup.UserInfo.iMoney >= m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel]
                    && MyPlayerGroup.DicBullets.Count < m_GameManager.ConfigData.nBulletCountInSereen)
                    {
                        // A value of 60000 still advances to 60001. The next shot sees more than
                        // 60000, resets to 0 and sends 1.
                        if (GameManager_40000104.Instance.BulletIDControl > 60000)
                        {
                            GameManager_40000104.Instance.BulletIDControl = 0;
                        }
                        GameManager_40000104.Instance.BulletIDControl++;
                        Audio_ShotAudio.volume = GameSet.GameMusicVolume;
                        Audio_ShotAudio.PlayOneShot(AudioClip_Shot);

                        MyPlayerGroup.ShotGun(m_GameManager.ConfigData.nCannonShowNumList[m_GameManager.MyGunLevel] == 2, GameManager_40000104.Instance.BulletIDControl, m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel], MyPlayerGroup.Parent_Gun.localRotation.eulerAngles.z, false, 0);
                        // Holding D or speed mode waits 0.095 seconds between shots, about 10.5 a
                        // second; otherwise 0.17 seconds, about 5.9.
                        if (Input.GetKey(KeyCode.D) || isSpeed)
                        {
                            ShotGunIntervalTime = 0.095f;
                        }
                        else
                        {
                            ShotGunIntervalTime = 0.17f;
                        }

                        //发送射击消息
                        CMD_C_UserShoot msg = new CMD_C_UserShoot();
                        msg.byCannonLevelIndex = m_GameManager.MyGunLevel;
                        msg.dwBulletID = GameManager_40000104.Instance.BulletIDControl;
                        // The angle is sent in tenths of a degree: z 315.47 becomes 3155. Because
                        // Unity reports z from 0 to 360, the value stays within 3600 and fits a
                        // short.
                        msg.fAngle = (short)(Mathf.RoundToInt(MyPlayerGroup.Parent_Gun.localRotation.eulerAngles.z * 10));
                        is_shot_bullet = true;
                        // The local bullet is created before the server is told about it. The
                        // message carries the same bullet ID and cannon level index.
                        m_GameManager.SendGameData(msg, 180, 0x10000001);
                    }
                }
                else
                {
                    // Only when IsEnoughMoneyOnStart is false: shows the minimum-money message and
                    // turns auto-fire off, so the box does not reappear every frame.
                    ShowBoxMsg("您的富贵豆低于" + m_GameManager.ConfigData.iClientLessMoneyTip + "无法进行射击！");
                    SetIsAutoShot(false);
                }
            }
        }
        /// <summary>
        /// Sets or clears the local lock target first (null clears it), then sends btLock 1 or 0
        /// with the fish ID. Locking also resets the fast-touch state of the input manager.
        /// </summary>
        public void Send_LockFish(bool isLock, uint fishID,Fish_40000104 lockFish)
        {
            MyPlayerGroup.SetLockFish(lockFish);
            //发送消息锁定鱼类型
            CMD_C_LockFish msg = new CMD_C_LockFish();
            msg.btLock = (byte)(isLock ? 1 : 0);
            msg.dwFishID = fishID;
            if (isLock)
            {
                input_manager.ResetFastTouch();
            }
            m_GameManager.SendGameData(msg, 180, 0x10000009);
        }

        public int GetGunLevelByVIPLevel(int vipLevel)
        {
            return 5;
        }
        /// <summary>
        /// Applies a server hit result: finds the fish, plays sounds, runs the kind-specific death,
        /// area or chain effects, credits the seat and starts the money animation. Kinds 24, 25 and
        /// 27 return inside the switch and skip the crediting below. The multiplier used throughout
        /// is the fish score divided by the value of the cannon level used.
        /// </summary>
        public void HandleHitFish(CMD_S_HitFish hitFishMsg, List<HitSubFishItem> hitFishItemList)
        {
            // Counts hits on kinds 1 to 30. Whenever the local count differs from the game
            // manager's count, both are logged and reset to 0.
            if (hitFishMsg.btFishKind <= 30 && hitFishMsg.btFishKind > 0)
            {
                dasideyu++;
                if (GameManager_40000104.dasiyuNum != dasideyu)
                {
                    Debug.LogError("@@@@@@@@@@@@@@@@@@@@@@@@@@++");
                    dasideyu = 0;
                    GameManager_40000104.dasiyuNum = 0;
                }
            }
            Fish_40000104 A = null;
            // Maps the server chair to a local seat. Anything outside 0 to 5 is dropped before
            // PlayerGroups is indexed.
            int direction = m_GameManager.GetFishPlayerDirection(hitFishMsg.wChairID);
            if (direction < 0 || direction > 5)
            {
                return;
            }

            //播放击打声音
            if (GameSet.GameMusicVolume > 0)
            {
                string tempAudioFishPath = string.Empty;
                // A kind 26 hit plays the kind 99 sound as well as its own below. The coin sound
                // plays only for the local player's own hits.
                if (hitFishMsg.btFishKind == 26)
                {
                    GetFishAudioPathByFishKind(99);
                }

                if (hitFishMsg.wChairID == m_GameManager.MyUserInfo.iDeskStation)
                {
                    Audio_HitAudio.volume = GameSet.GameMusicVolume;
                    Audio_HitAudio.PlayOneShot(AudioClip_HitCoin);
                }
                GetFishAudioPathByFishKind(hitFishMsg.btFishKind);

            }

            Vector3 gunVect = PlayerGroups[direction].Trans_Center.position;
            List<Game_Fish.MoneyPoint> tempMoneyPointList = new List<Game_Fish.MoneyPoint>();
            float tempDestroyTime = 0;
            // Picks 0 or 1 for the effect type passed to the chain and area effects.
            int tempRandomEffectType = UnityEngine.Random.Range(0, 2);//随机树枝和炸弹那一组的类型 0  1
            // Kind 99 hits refer to a fish stored under kind 25.
            if (hitFishMsg.btFishKind == 99)
            {
                A = GetInFishList(25, hitFishMsg.dwFishID);
            }
            else
            {
                A = GetInFishList(hitFishMsg.btFishKind, hitFishMsg.dwFishID);
            }
            if (A != null)
            {
                switch (hitFishMsg.btFishKind)
                {

                    case 17:
                    case 18:
                    case 19:
                        {
                            // Multiplier from the server score: a score of 600 with a cannon value
                            // of 20 gives 30.
                            int tempBeiLv = hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                            PlayDeadAnimation(A, PlayerGroups[direction], hitFishMsg.iFishScore, tempBeiLv, tempMoneyPointList, ref tempDestroyTime);
                            StartCoroutine(CreateXiao(A.gameObject.transform.position, "Particle_ChinaFish_DSY", 0));
                        }
                        break;
                    case 21:
                    case 22:
                        {
                            int tempBeiLv = hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                            //播放死亡动画
                            tempDestroyTime = 0.1f;
                            PlayDeadAnimation(A, PlayerGroups[direction], hitFishMsg.iFishScore, tempBeiLv, tempMoneyPointList, ref tempDestroyTime);


                            if (hitFishMsg.btFishKind == 21)
                            {
                                StartCoroutine(CreateXiao(A.gameObject.transform.position, "Particle_3Y_DSY", 0));
                            }
                            else
                            {
                                StartCoroutine(CreateXiao(A.gameObject.transform.position, "Particle_4X_DSY", 0));
                            }
                        }
                        break;
                    // Only the seat that owns the hit gathers every other fish within 1.2 units of
                    // the bomb and sends their IDs. The others do nothing. The method then returns
                    // without crediting, because the server answers with its own results.
                    case 25:
                        if (PlayerGroups[direction].IsMyGroup)
                        {
                            List<uint> DestryList_FishID = new List<uint>();
                            CMD_C_PartBombKilledList FishIDList_MSG;
                            FishIDList_MSG = new CMD_C_PartBombKilledList();
                            FishIDList_MSG.dwBombFishID = A.FishData.dwFishID;
                            foreach (List<Fish_40000104> fish_List in FishList.Values)
                            {
                                foreach (Fish_40000104 fishItem in fish_List)
                                {
                                    if (fishItem != null && A.FishData.dwFishID != fishItem.FishData.dwFishID)
                                    {
                                        float Distance_lvxiao = Vector3.Distance(fishItem.transform.position, A.transform.position);
                                        if (Distance_lvxiao < 1.2f)
                                        {
                                            DestryList_FishID.Add(fishItem.FishData.dwFishID);
                                        }
                                    }
                                }
                            }
                            FishIDList_MSG.nListCount = (short)DestryList_FishID.Count;
                            // The message is the struct header (bomb ID and count) followed by 4
                            // bytes per fish ID in platform byte order. Three nearby fish add 12
                            // bytes.
                            byte[] boomFish_MSG1 = new byte[DestryList_FishID.Count * 4];
                            int tempIndex = 0;
                            foreach (uint fishID in DestryList_FishID)
                            {
                                byte[] SS = System.BitConverter.GetBytes(fishID);
                                System.Array.Copy(SS, 0, boomFish_MSG1, tempIndex * 4, 4);
                                tempIndex++;
                            }
                            byte[] boomFish_MSG2 = DataParse.StructToBytes(FishIDList_MSG);
                            byte[] boomFish_MSGlist = new byte[boomFish_MSG2.Length + boomFish_MSG1.Length];
                            System.Array.Copy(boomFish_MSG2, 0, boomFish_MSGlist, 0, boomFish_MSG2.Length);
                            System.Array.Copy(boomFish_MSG1, 0, boomFish_MSGlist, boomFish_MSG2.Length, boomFish_MSG1.Length);
                            m_GameManager.SendGameData(boomFish_MSGlist, 180, 0x1000000D);
                        }
                        return;
                    case 26:
                        {
                            // The payout comes from the configured base multiple, table index kind
                            // minus 1, times the cannon value: base 100 with cannon 10 gives 1000.
                            // QuanPingZhaDan then runs the same sweep over all other fish.
                            int benLvxiu = m_GameManager.ConfigData.fishTypeBaseMul[A.FishData.btFishKind - 1].nBaseMultiple;
                            int tempBeiLv = benLvxiu * m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];

                            //播放死亡动画
                            tempDestroyTime = 0.2f;
                            PlayDeadAnimation(A, PlayerGroups[direction], tempBeiLv, benLvxiu, tempMoneyPointList, ref tempDestroyTime);
                            StopCoroutine("CreateCircleFish");
                            CircleFishRound++;
                            StartCoroutine(CreateXiao(A.gameObject.transform.position, "Particle_IceFrozen_DSY", 0));
                            StartCoroutine(QuanPingZhaDan(hitFishMsg, hitFishItemList, PlayerGroups[direction], A.GetFishLocalPosition(), tempMoneyPointList, tempRandomEffectType, tempDestroyTime));
                        }
                        break;
                    case 20:
                    case 30:
                        {
                            bool shandian = true;
                            // Kinds 20 and 30 also pay base multiple times cannon value, and give
                            // the fish 2 seconds before removal. DestroyRedFishs then kills all
                            // fish of the message's group kind, with a fire line for kind 30 and
                            // thunder for kind 20, timed 0.1 seconds earlier.
                            int tempBeiLv = m_GameManager.ConfigData.fishTypeBaseMul[A.FishData.btFishKind - 1].nBaseMultiple;
                            int tempMoney = tempBeiLv * m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                            //播放死亡动画
                            tempDestroyTime = 2f;
                            PlayDeadAnimation(A, PlayerGroups[direction], tempMoney, tempBeiLv, tempMoneyPointList, ref tempDestroyTime);

                            string tempParticelPath = string.Empty;

                            if (hitFishMsg.btFishKind == 30)
                            {
                                tempParticelPath = "Particle_Muchuan_DSY";
                                StartCoroutine(CreateXiao(A.gameObject.transform.position, tempParticelPath, 1.5f));
                                shandian = false;
                            }
                            else
                            {
                                tempParticelPath = "Particle_Yuanpan_DSY";
                                StartCoroutine(CreateXiao(A.gameObject.transform.position, tempParticelPath, 1.5f));
                                shandian = true;
                            }
                            GetFishAudioPathByFishKind(255);
                            DestroyRedFishs(hitFishMsg, PlayerGroups[direction], A.GetFishLocalPosition(), tempMoneyPointList, tempRandomEffectType, tempDestroyTime - 0.1f, shandian);
                        }
                        break;
                    case 23:
                        {
                            // Kind 23 pays by base multiple. Outside GameState_FishZhen its
                            // position is saved in Fish_point, so that a later circle with this
                            // fish's ID is centred where it died.
                            int tempBeiLv = m_GameManager.ConfigData.fishTypeBaseMul[A.FishData.btFishKind - 1].nBaseMultiple;
                            int tempMoney = tempBeiLv * m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                            //播放死亡动画
                            tempDestroyTime = 2f;
                            PlayDeadAnimation(A, PlayerGroups[direction], tempMoney, tempBeiLv, tempMoneyPointList, ref tempDestroyTime);
                            if (GameManager_40000104.Instance.CurrentGameState == Game_Fish.GameState.GameState_BaiFaBaiZhong)
                            {
                                string tempParticelPath = "Particle_Muchuan_DSY";
                                StartCoroutine(CreateXiao(A.gameObject.transform.position, tempParticelPath, 0f));
                            }

                            if (GameManager_40000104.Instance.CurrentGameState != Game_Fish.GameState.GameState_FishZhen)
                            {
                                BaiFaBaiZhong aa = new BaiFaBaiZhong();
                                aa.dwFishID = hitFishMsg.dwFishID;
                                aa.Fish_point = A.transform.localPosition;
                                Fish_point.Add(aa);
                            }
                        }
                        break;
                    case 24:
                    // Kinds 24 and 27 get no death handling here and skip crediting.
                    case 27:
                        return;
                    case 28:
                        // Starts the seat's LongXiaoJiutian effect from the fish's position. The
                        // fish itself is removed inside HitLongXiaoJiuTian.
                        StartCoroutine(HitLongXiaoJiuTian(A, PlayerGroups[direction], hitFishMsg.byCannonLevelIndex));
                        StartCoroutine(CreateXiao(A.gameObject.transform.position, "Particle_LXJT_DSY", 0));
                        break;
                    case 99:
                        {
                            int tempBeiLv = hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                            //播放死亡动画
                            tempDestroyTime = 1f;
                            PlayDeadAnimation(A, PlayerGroups[direction], hitFishMsg.iFishScore, tempBeiLv, tempMoneyPointList, ref tempDestroyTime);
                            StartCoroutine(CreateXiao(A.gameObject.transform.position, "Particle_Boom_DSY", 0));
                            break;
                        }
                    // Kind 100 only shows the money label at the fish position, without a death
                    // animation.
                    case 100:
                        {
                            int tempBeiLv = hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                            PlayGoldAnimation(A.GetFishLocalPosition(), PlayerGroups[direction], hitFishMsg.iFishScore, tempBeiLv, tempMoneyPointList);
                            break;
                        }

                    default:

                        #region default
                        // Any error while computing or playing a normal death, such as a cannon
                        // value of zero, is logged with the kind, so the rest of the hit still
                        // credits the seat.
                        try
                        {
                            int tempBeiLv = hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                            //播放死亡动画
                            PlayDeadAnimation(A, PlayerGroups[direction], hitFishMsg.iFishScore, tempBeiLv, tempMoneyPointList, ref tempDestroyTime);
                        }
                        catch (Exception err)
                        {
                            Debug.LogError("打死鱼出错了：" + hitFishMsg.btFishKind);
                            Debug.LogError(err.Message);
                        }
                        #endregion
                        break;
                }
            }
            else
            {
                // With no matching fish on screen, its pending spawn data is dropped so it is not
                // created later.
                GameManager_40000104.Instance.RemoveOnFishByteDataList(hitFishMsg.dwFishID);
                Debug.LogError("!@@@@没找到打死的鱼" + hitFishMsg.btFishKind + "没找到打死的鱼ID: " + hitFishMsg.dwFishID);
            }
            //播放分数
            if (PlayerGroups[direction].gameObject.activeInHierarchy)
            {
                PlayerGroups[direction].ChangeMoney(hitFishMsg.iFishScore);
            }
            if (A != null && A.IsShake)
            {
                ShakeControl.Shake();
            }

            // A kind 26 hit whose fish is gone still shakes the screen and sweeps from the capture
            // point with a 3-second effect. Every kind 26 hit clears both pending spawn lists.
            if (hitFishMsg.btFishKind == 26)
            {
                if (A == null)
                {
                    ShakeControl.Shake();
                    Vector3 tempFishPoint = m_GameManager.ScreenPointToRealPoint(hitFishMsg.nCaptureNetX, hitFishMsg.nCaptureNetY);
                    tempDestroyTime = 3;
                    StartCoroutine(QuanPingZhaDan(hitFishMsg, hitFishItemList, PlayerGroups[direction], tempFishPoint, tempMoneyPointList, tempRandomEffectType, tempDestroyTime));
                }
                m_GameManager.FishByteDataList.Clear();
                m_GameManager.SpecailFishByteDataList.Clear();
            }
            else if (hitFishMsg.btFishKind == 99 || hitFishMsg.btFishKind == 101)
            {
                // Kinds 99 and 101 act on every fish in the sub-item list. The effect starts at
                // the capture point with 3 seconds when the main fish is gone, otherwise at the
                // fish with 2 seconds.
                Vector3 tempFishPoint;
                if (A == null)
                {
                    ShakeControl.Shake();
                    tempFishPoint = m_GameManager.ScreenPointToRealPoint(hitFishMsg.nCaptureNetX, hitFishMsg.nCaptureNetY);
                    tempDestroyTime = 3;
                }
                else
                {

                    tempDestroyTime = 2;
                    tempFishPoint = A.GetFishLocalPosition();
                }

                if (hitFishMsg.btFishKind == 101)
                {
                    GetFishAudioPathByFishKind(255);
                }
                // Each sub-item is matched by ID across every kind's list. tempDestroyTime is
                // passed by reference, so a value that PlayDeadAnimation derives for one fish
                // carries over to the next.
                foreach (HitSubFishItem item in hitFishItemList)
                {
                    bool IsFindValue = false;
                    Dictionary<int, List<Fish_40000104>>.ValueCollection fish_Value = this.FishList.Values;
                    foreach (List<Fish_40000104> fish_List in fish_Value)
                    {
                        for (int i = 0; i < fish_List.Count; i++)
                        {
                            if (fish_List[i] != null && fish_List[i].FishData.dwFishID == item.dwFishID)
                            {
                                if (hitFishMsg.btFishKind == 101)
                                {
                                    // Kind 101: visible fish get a thunder line and a
                                    // base-multiple payout. Kind 28 fish are destroyed at once
                                    // instead of animated, and fish that are not visible are
                                    // removed without effects.
                                    if (fish_List[i].IsCanSeen)
                                    {
                                        int tempFishBeiLv1 = 0;
                                        int tempFishBeiLv = 0;

                                        tempFishBeiLv = m_GameManager.ConfigData.fishTypeBaseMul[fish_List[i].FishData.btFishKind - 1].nBaseMultiple;
                                        tempFishBeiLv1 = tempFishBeiLv * m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                                        PlayThunder(tempFishPoint, fish_List[i].GetFishLocalPosition(), tempRandomEffectType, tempDestroyTime - 0.2f, true);
                                        if (fish_List[i].FishData.btFishKind == 28)
                                        {
                                            Fish_40000104 tempFish28 = fish_List[i];
                                            if (this.RemoveFishInFishList(tempFish28))
                                            {
                                                i--;
                                            }
                                            Destroy(tempFish28.gameObject);
                                        }
                                        else
                                        {
                                            PlayDeadAnimation(fish_List[i], PlayerGroups[direction], tempFishBeiLv1, tempFishBeiLv, tempMoneyPointList, ref tempDestroyTime);

                                        }

                                    }
                                    else
                                    {
                                        DestroyFish(fish_List[i], 0f);
                                    }

                                }
                                else
                                {
                                    // Kind 99 sub-fish play their death with no money label, since
                                    // the total arrives in the main score.
                                    PlayDeadAnimation(fish_List[i], PlayerGroups[direction], 0, 0, tempMoneyPointList, ref tempDestroyTime);
                                }
                            }
                        }
                    }
                    if (!IsFindValue)
                    {
                        GameManager_40000104.Instance.RemoveOnFishByteDataList(item.dwFishID);
                    }
                }

            }
            else if (hitFishMsg.btFishKind == 20 || hitFishMsg.btFishKind == 30)
            {
                // Kinds 20 and 30 whose main fish is gone still chain from the capture point: 2
                // seconds with thunder for 20, 1.3 seconds with a fire line for 30.
                if (A == null)
                {

                    Vector3 fishLocalPoint = m_GameManager.ScreenPointToRealPoint(hitFishMsg.nCaptureNetX, hitFishMsg.nCaptureNetY);
                    if (hitFishMsg.btFishKind == 20)
                    {
                        tempDestroyTime = 2f;
                    }
                    else
                    {

                        tempDestroyTime = 1.3f;
                    }
                    bool isShandian = false;
                    if (hitFishMsg.btFishKind == 30)
                    {
                        isShandian = false;
                    }
                    else
                    {
                        isShandian = true;
                    }
                    DestroyRedFishs(hitFishMsg, PlayerGroups[direction], fishLocalPoint, tempMoneyPointList, tempRandomEffectType, tempDestroyTime, isShandian);
                }

            }


            // Without a target fish, a net still appears at the capture point: the two-variant net
            // when the level's show number is 2, the other net otherwise. It goes back to the pool
            // after 0.75 seconds.
            if (A == null)
            {
                Transform netTran;
                if (m_GameManager.ConfigData.nCannonShowNumList[hitFishMsg.byCannonLevelIndex] == 2)
                {
                    netTran = GamePoolManager_40000104.Instance.NetSpawnPool.Spawn(GamePoolManager_40000104.Instance.Trans_Net_2);
                }
                else
                {
                    netTran = GamePoolManager_40000104.Instance.NetSpawnPool.Spawn(GamePoolManager_40000104.Instance.Trans_Net_3);
                }

                netTran.localPosition = m_GameManager.ScreenPointToRealPoint(hitFishMsg.nCaptureNetX, hitFishMsg.nCaptureNetY, -400f, false);
                netTran.localScale = Vector3.one;
                GamePoolManager_40000104.Instance.NetSpawnPool.Despawn(netTran, 0.75f);
            }

            // Every hit that reaches here starts the seat's money animation with the score,
            // multiplier and whether the seat is in the upper row.
            int tempBeiLv1 = hitFishMsg.iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
            PlayerGroups[direction].AddMoneyAnimation(hitFishMsg.iFishScore, tempBeiLv1, (direction > 2));
            // Kinds 20 to 22 also play the big-win sound and the seat's reward display.
            if (hitFishMsg.btFishKind == 20 || hitFishMsg.btFishKind == 21 || hitFishMsg.btFishKind == 22)
            {
                //播放特效
                PlayBigEffectAudio();
                PlayerGroups[direction].ShowMoneyRewardEffect(hitFishMsg.iFishScore, false);

            }

        }
        void PlayBigEffectAudio()
        {
            Audio_BigEffect.volume = GameSet.GameMusicVolume;
            Audio_BigEffect.PlayOneShot(AudioClip_BigEffect);
        }

        /// <summary>
        /// Waits timeout seconds, then places a copy of the particle named by the key under the
        /// given parent, or Parent_FirstUI by default, and destroys it after timeOver seconds.
        /// Names that are not keys of the particle dictionary produce nothing.
        /// </summary>
        public IEnumerator CreateXiao(Vector3 ParticleVector, string ParticlePath, float timeout, float timeOver = 5, Transform panrent = null)
        {
            
            yield return new WaitForSeconds(timeout);


            if (Dic_Assets_Particle.ContainsKey(ParticlePath))
            {
                GameObject obj = Instantiate(Dic_Assets_Particle[ParticlePath]) as GameObject;
                if (panrent == null)
                {
                    obj.transform.parent = this.Parent_FirstUI;
                }
                else
                {
                    obj.transform.parent = panrent;
                }
                obj.transform.position = ParticleVector;
                obj.transform.localScale = Vector3.one;
                Destroy(obj, timeOver);
            }
        }

        /// <summary>
        /// Sweeps every fish of kind 30 or lower except the bomb. Fish listed by the server use the
        /// server score; the rest get base multiple times cannon value. Each then runs its own
        /// freeze-and-remove coroutine, and the seat's JDSH_Object shows from 0.5 seconds to 3.5
        /// seconds.
        /// </summary>
        IEnumerator QuanPingZhaDan(CMD_S_HitFish hitFishMsg, List<HitSubFishItem> hitFishItemList, UIPlayerGroup_40000104 targetPos, Vector3 fishLocalPos, List<Game_Fish.MoneyPoint> moneyPointList, int effectType, float effectTime)
        {
            // Starting one frame later keeps this sweep off the frame in which HandleHitFish is
            // still working with the same lists.
            yield return null;
            WuKon_Num = 0;
            Dictionary<int, List<Fish_40000104>>.ValueCollection FishList_= this.FishList.Values;
            foreach (List<Fish_40000104> fish_List in FishList_)
            {
                for (int i = 0; i < fish_List.Count; i++)
                {
                    Fish_40000104 tempFish = fish_List[i];
                    if (tempFish.FishData.btFishKind <= 30 && tempFish.FishData.dwFishID != hitFishMsg.dwFishID)
                    {
                        if (tempFish != null)
                        {
                            bool isCanHit = false;
                            int tempFishBeiLv = 0;
                            // Multiplier for a listed fish, for example a score of 300 with cannon
                            // value 10 gives 30.
                            for (int j = 0; j < hitFishItemList.Count; j++)
                            {
                                if (hitFishItemList[j].dwFishID == tempFish.FishData.dwFishID)
                                {
                                    isCanHit = true;
                                    tempFishBeiLv = hitFishItemList[j].iFishScore / m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];

                                    StartCoroutine(DestroyQuanPingZhaDan_Fish(tempFish, targetPos, hitFishItemList[j].iFishScore, tempFishBeiLv, moneyPointList, effectTime));
                                }
                            }
                            if (!isCanHit)
                            {
                                int tempFishBeiLv1 = 0;
                                // Kinds beyond the base-multiple table are skipped rather than
                                // indexed past its end.
                                if (tempFish.FishData.btFishKind > m_GameManager.ConfigData.fishTypeBaseMul.Length)
                                {
                                    continue;
                                }
                                // Kind 20 is priced by the base multiple of its FishKindGroup1
                                // kind instead of its own.
                                if (tempFish.FishData.btFishKind == 20)
                                {
                                    tempFishBeiLv = m_GameManager.ConfigData.fishTypeBaseMul[tempFish.FishData.FishKindGroup1 - 1].nBaseMultiple;
                                    tempFishBeiLv1 = tempFishBeiLv * m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                                }
                                else
                                {
                                    tempFishBeiLv = m_GameManager.ConfigData.fishTypeBaseMul[tempFish.FishData.btFishKind - 1].nBaseMultiple;
                                    tempFishBeiLv1 = tempFishBeiLv * m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
                                }
                                StartCoroutine(DestroyQuanPingZhaDan_Fish(tempFish, targetPos, tempFishBeiLv1, tempFishBeiLv, moneyPointList, effectTime));

                            }



                        }
                    }

                }
            }
            foreach (UIPlayerGroup_40000104 aaa in PlayerGroups)
            {
                aaa.SetLockFish(null);
            }
            yield return new WaitForSeconds(0.5f);
            targetPos.JDSH_Object.SetActive(true);
            yield return new WaitForSeconds(2f);
            yield return new WaitForSeconds(1f);
            targetPos.JDSH_Object.SetActive(false);

        }

        /// <summary>
        /// Freezes one fish: stops its motion and sprite animations, removes it from FishList,
        /// shows frozen particles, after 3 seconds a thaw particle and its money, then destroys it
        /// 1 second later. Each step first checks that the fish still exists.
        /// </summary>
        IEnumerator DestroyQuanPingZhaDan_Fish(Fish_40000104 fishItem, UIPlayerGroup_40000104 targetPos, int totalMoney, int fishBeiLv, List<Game_Fish.MoneyPoint> moneyPointList, float effectTime)
        {
            // The first yield makes the removal from FishList happen a frame later, after the
            // caller's foreach over FishList has finished, so the collection is not changed while
            // it is being enumerated.
            yield return null;
            if (fishItem)
            {
                fishItem.IsCanMove = false;
                fishItem.FishStopID = 0;
                fishItem.IsDead = true;
                RemoveFishInFishList(fishItem);
                foreach (UISprite aa in fishItem.UISprite_Fishs)
                {
                    if (fishItem.FishData.btFishKind == 20 || fishItem.FishData.btFishKind == 21 || fishItem.FishData.btFishKind == 22)
                    {
                        TweenRotation FishAnima = aa.GetComponent<TweenRotation>();
                        if (FishAnima)
                        {
                            FishAnima.enabled = false;

                        }
                    }
                    else
                    {
                        UISpriteAnimation FishAnima = aa.GetComponent<UISpriteAnimation>();
                        if (FishAnima)
                        {
                            FishAnima.enabled = false;

                        }
                    }
                }

                // Attached group fish get their own frozen particle scaled to the shorter sprite
                // side divided by 100: a 200 by 150 sprite gives 1.5.
                for (int i = 0; i < fishItem.GroupFish2s.Length; i++)
                {
                    Fish_40000104 aFish = fishItem.GroupFish2s[i].GetComponent<Fish_40000104>();
                    UISpriteAnimation FishAnima = aFish.UISprite_Fishs[0].GetComponent<UISpriteAnimation>();
                    if (FishAnima)
                    {
                        FishAnima.enabled = false;
                    }
                    if (Dic_Assets_Particle.ContainsKey("Partical_Frozen_DSY"))
                    {
                        GameObject tempParticlexx_bj = Instantiate(Dic_Assets_Particle["Partical_Frozen_DSY"]) as GameObject;
                        tempParticlexx_bj.transform.parent = this.Parent_FirstUI;
                        tempParticlexx_bj.transform.position = aFish.gameObject.transform.position;
                        float length_bj = aFish.UISprite_Fishs[0].width < aFish.UISprite_Fishs[0].height ? aFish.UISprite_Fishs[0].width : aFish.UISprite_Fishs[0].height;
                        tempParticlexx_bj.transform.transform.localScale = new Vector3(length_bj / 100, length_bj / 100, 1);
                        Destroy(tempParticlexx_bj, 2f);
                    }
                }
                // Timeline: 1 second frozen, then the main fish's frozen particle for 2 seconds,
                // then the thaw particle for 1 second while the object is destroyed.
                yield return new WaitForSeconds(1);
                if (fishItem)
                {
                    if (Dic_Assets_Particle.ContainsKey("Partical_Frozen_DSY"))
                    {
                        GameObject tempParticlexx = Instantiate(Dic_Assets_Particle["Partical_Frozen_DSY"]) as GameObject;
                        tempParticlexx.transform.parent = this.Parent_FirstUI;
                        tempParticlexx.transform.position = fishItem.gameObject.transform.position;
                        float length = fishItem.UISprite_Fishs[0].width < fishItem.UISprite_Fishs[0].height ? fishItem.UISprite_Fishs[0].width : fishItem.UISprite_Fishs[0].height;
                        tempParticlexx.transform.transform.localScale = new Vector3(length / 100, length / 100, 1);

                        yield return new WaitForSeconds(2f);
                        Destroy(tempParticlexx);
                    }

                }
                if (fishItem)
                {

                    if (Dic_Assets_Particle.ContainsKey("Partical_ThawFish_DSY"))
                    {
                        GameObject tempParticlexx1 = Instantiate(Dic_Assets_Particle["Partical_ThawFish_DSY"]) as GameObject;
                        tempParticlexx1.transform.parent = this.Parent_FirstUI;
                        tempParticlexx1.transform.position = fishItem.gameObject.transform.position;
                        tempParticlexx1.transform.localScale = Vector3.one;
                        Destroy(tempParticlexx1, 1f);
                    }
                    if (!Parent_Fish.Equals(fishItem.transform.parent))
                    {
                        fishItem.transform.parent = Parent_Fish;
                    }
                    if (totalMoney > 0)
                    {
                        Transform moneyTrans = GamePoolManager_40000104.Instance.GoldNumSpawnPool.Spawn(GamePoolManager_40000104.Instance.Trans_MoneyNum);
                        Vector3 fishLocalPos = fishItem.GetFishLocalPosition();
                        moneyTrans.localPosition = new Vector3(fishLocalPos.x, fishLocalPos.y, -1100);
                        moneyTrans.localScale = Vector3.one;
                        moneyTrans.GetChild(0).GetComponent<UILabel>().text = totalMoney.ToString(); ;
                        moneyTrans.animation.PlayQueued(moneyTrans.animation.clip.name);
                        GamePoolManager_40000104.Instance.GoldNumSpawnPool.Despawn(moneyTrans, moneyTrans.animation.clip.length);
                    }
                    // Kind 24 lowers WuKon_Num. When the count is 1 or less, the background music
                    // restarts and the count goes to 0.
                    if (fishItem.FishData.btFishKind == 24)
                    {
                        if (Instance.WuKon_Num <= 1)
                        {
                            Debug.LogWarning("停止播放天鹅出场声音");
                            StartCoroutine(Instance.PlayBackgroundMusic());
                            Instance.WuKon_Num = 0;
                        }
                        else
                        {
                            Instance.WuKon_Num--;
                            Debug.LogWarning("天鹅数量(减1)：" + WuKon_Num);
                        }
                    }
                    Destroy(fishItem.gameObject, 1f);

                }

            }
        }

        /// <summary>
        /// Moves the seat's LongXiaoJiutian object to the hit fish, keeping its own z, removes and
        /// destroys the fish, releases the lock if it was on this fish, then slides the object back
        /// to LongXiaoJiutian_vector over about one second.
        /// </summary>
        IEnumerator HitLongXiaoJiuTian(Fish_40000104 A, UIPlayerGroup_40000104 PlayerGun, int byCannonLevelIndex)
        {
            yield return null;
            PlayerGun.StartLongXiaoJiuTian(byCannonLevelIndex);
            PlayerGun.LongXiaoJiutian.transform.parent = Instance.Parent_Fish;
            PlayerGun.LongXiaoJiutian.transform.position = new Vector3(A.transform.position.x, A.transform.position.y, PlayerGun.LongXiaoJiutian.transform.position.z);
            RemoveFishInFishList(A);
            Destroy(A.gameObject);
            if (PlayerGun.FollowTargetFish && PlayerGun.FollowTargetFish.FishData.dwFishID == A.FishData.dwFishID)
            {
                Send_LockFish(false, A.FishData.dwFishID,null);
            }
            float translatetime = 0;
            Vector3 GunLonXiaoJiuTian_vector = PlayerGun.LongXiaoJiutian.transform.position;
            // translatetime grows by frame time up to 1. The final branch sets the exact end point
            // so that the last frame's step does not leave it short.
            while (true)
            {
                if (translatetime < 1)
                {
                    PlayerGun.LongXiaoJiutian.transform.position = Vector3.Lerp(GunLonXiaoJiuTian_vector, PlayerGun.LongXiaoJiutian_vector, translatetime);
                    translatetime += Time.deltaTime;
                    yield return new WaitForSeconds(Time.deltaTime);
                }
                else
                {
                    PlayerGun.LongXiaoJiutian.transform.position = PlayerGun.LongXiaoJiutian_vector;
                    break;
                }
            }
        }
        /// <summary>
        /// 分散吃钱搜索范围
        /// </summary>
        void GetDistanceByBeiLv(int beiLv, ref int xDis, ref int yDis)
        {
            // Every integer falls in one band. For example, a multiplier of 5 spreads coins 20 by
            // 15, 50 gives 200 by 150, 150 gives 250 by 180 and 300 gives 350 by 250.
            // CreateMoneyGameObjectList uses these as random x and y offsets around the fish.
            if (beiLv <= 5)
            {
                xDis = 20;
                yDis = 15;
            }
            else if (beiLv > 5 && beiLv <= 10)
            {
                xDis = 60;
                yDis = 40;
            }
            else if (beiLv > 10 && beiLv <= 20)
            {
                xDis = 100;
                yDis = 70;
            }
            else if (beiLv > 20 && beiLv < 100)
            {
                xDis = 200;
                yDis = 150;
            }
            else if (beiLv >= 100 && beiLv <= 200)
            {
                xDis = 250;
                yDis = 180;
            }
            else if (beiLv > 200)
            {
                xDis = 350;
                yDis = 250;
            }
        }

        /// <summary>
        /// Maps a kind, or one of the extra codes 99, 254 and 255, to a sound bundle path and
        /// starts its playback. Kinds with no case leave the path empty and nothing plays.
        /// </summary>
        public void GetFishAudioPathByFishKind(byte fishKind)
        {
            string name = string.Empty;
            switch (fishKind)
            {
                case 9:
                    {
                        name = "/Audio/Dead/Fish_qingwa.u3d";
                        break;
                    }
                case 17:
                    {
                        name = "/Audio/Dead/Fish_haitun.u3d";
                        break;
                    }
                case 18:
                    {
                        name = "/Audio/Dead/Fish_wawayu.u3d";
                        break;
                    }
                case 20:
                    {
                        // Random.Range with int bounds excludes the top, so kind 20 plays one of
                        // Fish0 to Fish2, kind 21 one of Fish3 to Fish5 and kind 22 one of Fish6
                        // to Fish8.
                        name = "/Audio/Dead/Fish" + UnityEngine.Random.Range(0, 3) + ".u3d";
                        break;
                    }
                case 21:
                    {
                        name = "/Audio/Dead/Fish" + UnityEngine.Random.Range(3, 6) + ".u3d";
                        break;
                    }
                case 22: //中三元鱼
                    {
                        name = "/Audio/Dead/Fish" + UnityEngine.Random.Range(6, 9) + ".u3d";
                        break;
                    }
                case 23:
                    {
                        name = "/Audio/Dead/Fish_Damuchuan.u3d";
                        break;
                    }
                case 24:
                    {
                        name = "/Audio/Dead/Fish_tiane.u3d";
                        break;
                    }
                case 25:
                    {
                        name = "/Audio/Dead/Bomb.u3d";
                        break;
                    }
                case 26:
                    {
                        name = "/Audio/Dead/Fish_quanpingzha.u3d";
                        break;
                    }
                case 27:
                    {
                        name = "/Audio/Dead/Fish_baoxiang.u3d";
                        break;
                    }
                case 28:
                    {
                        name = "/Audio/Dead/Fish_Longxiaojiutian.u3d";
                        break;
                    }
                case 29:
                    {
                        name = "/Audio/Dead/Fish_Xiaomuchuan.u3d";
                        break;
                    }
                case 30:
                    {
                        name = "/Audio/Dead/Fish_teshumuchuan.u3d";
                        break;
                    }
                case 99:
                    {
                        name = "/Audio/Dead/Bomb.u3d";
                        break;
                    }
                case 254:
                    {
                        name = "/Audio/Game/Gun.u3d";
                        break;
                    }
                case 255:
                    {
                        name = "/Audio/Dead/Lighting.u3d";
                        break;
                    }

            }
            StartCoroutine(PlayFishDeathAudioClip(name));
        }

        /// <summary>
        /// Loads one sound bundle and plays it once on a free death source. Only one load runs at a
        /// time: later calls poll every 0.1 seconds until the shared AudioAssets field is null
        /// again.
        /// </summary>
        IEnumerator PlayFishDeathAudioClip(string fishPath)
        {
            if (!string.IsNullOrEmpty(fishPath))
            {
                if (AudioAssets != null)
                {
                    while (true)
                    {
                        yield return new WaitForSeconds(0.1f);
                        if (AudioAssets == null)
                        {
                            break;
                        }
                    }
                }
                // A free source is chosen before loading, and loading happens only when one is
                // found, so when all sources are busy the bundle is never fetched.
                for (int i = 0; i < Audio_DeadFishs.Length; i++)
                {
                    if (!Audio_DeadFishs[i].isPlaying)
                    {
                        WWW tempAssets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, fishPath));
                        AudioAssets = tempAssets;
                        yield return tempAssets;
                        if (string.IsNullOrEmpty(tempAssets.error) && tempAssets.assetBundle != null)
                        {
                            AudioClip audioClip = tempAssets.assetBundle.mainAsset as AudioClip;
                            // The clip is taken out before the bundle is unloaded with false, which
                            // leaves the clip usable for PlayOneShot.
                            tempAssets.assetBundle.Unload(false);
                            Audio_DeadFishs[i].volume = GameSet.GameMusicVolume;
                            Audio_DeadFishs[i].PlayOneShot(audioClip);
                        }
                        tempAssets.Dispose();
                        AudioAssets = null;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// 移除并杀死大于100倍的鱼类  相同种类的鱼
        /// </summary>
        void DestroyRedFishs(CMD_S_HitFish hitFishMsg, UIPlayerGroup_40000104 targetPos, Vector3 fishLocalPos, List<Game_Fish.MoneyPoint> moneyPointList, int effectType, float effectTime, bool isShandian)
        {
            // Works only on fish whose kind equals the message's FishKindGroup1. Each fish's
            // component is disabled so its own update stops. Hittable fish get a payout of base
            // multiple times cannon value, a death animation and a line from the source point; the
            // rest are removed at once. The game manager then drops pending data of that kind.
            if (this.FishList.ContainsKey(hitFishMsg.FishKindGroup1))
            {
                List<Fish_40000104> tempFishList = this.FishList[hitFishMsg.FishKindGroup1];
                for (int i = 0; i < tempFishList.Count; i++)
                 {
                    Fish_40000104 tempFish = tempFishList[i];
                    if (tempFish != null)
                    {
                        tempFish.enabled = false;
                        if (tempFish.IsCanHit)
                        {
                            int tempFishBeiLv = 0;
                            int tempFishBeiLv1 = 0;
                            tempFishBeiLv = m_GameManager.ConfigData.fishTypeBaseMul[tempFish.FishData.btFishKind - 1].nBaseMultiple;
                            tempFishBeiLv1 = tempFishBeiLv * m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];

                            PlayDeadAnimation(tempFish, targetPos, tempFishBeiLv1, tempFishBeiLv, moneyPointList, ref effectTime);
                            PlayThunder(fishLocalPos, tempFish.GetFishLocalPosition(), effectType, effectTime, isShandian);
                        }
                        else
                        {
                            DestroyFish(tempFish, 0);
                        }
                    }
                }
                m_GameManager.RemoveSaemKindOnFishList(hitFishMsg.FishKindGroup1);
            }
        }

        /// <summary>
        /// 设置死亡动画
        /// </summary>
        /// <param name="fishItem"></param>
        /// <param name="isGroupFish"></param>
        void AddFishDeadAnimation(Fish_40000104 fishItem, bool isGroupFish)
        {
            // Adds the generic death effect only to fish whose object has no Animation component
            // and whose kind is not 0. Group fish use GroupFishKind.
            if (fishItem.gameObject.animation == null)
            {
                byte fishKind = 0;
                if (isGroupFish)
                {
                    fishKind = fishItem.GroupFishKind;
                }
                else
                {
                    fishKind = fishItem.FishData.btFishKind;
                }
                if (fishKind != 0 && Object_Fish_E0101)
                {

                    GameObject newFishDeadBoom = Instantiate(Object_Fish_E0101) as GameObject;
                    if (newFishDeadBoom)
                    {
                        newFishDeadBoom.transform.parent = fishItem.UISprite_Fishs[0].transform;
                        newFishDeadBoom.transform.localPosition = new Vector3(0, 0, 0);

                        // The effect is scaled to the shorter sprite side, e.g. 180 by 120 gives a
                        // scale of 120, and removed after 3 seconds.
                        float tempWith1 = (fishItem.UISprite_Fishs[0].width < fishItem.UISprite_Fishs[0].height ? fishItem.UISprite_Fishs[0].width : fishItem.UISprite_Fishs[0].height);
                        newFishDeadBoom.transform.localScale = new Vector3(tempWith1, tempWith1, 1);
                        Destroy(newFishDeadBoom, 3);
                    }
                }
            }
        }

        /// <summary>
        /// 播放死亡特效
        /// </summary>
        public void PlayDeadAnimation(Fish_40000104 fishItem, UIPlayerGroup_40000104 PlayerGun, int totalMoney, int beiLv, List<Game_Fish.MoneyPoint> moneyPointList, ref float destroyTime)
        {
            // Starts a fish's death: marks it dead, raises its depth, adds death effects, shows a
            // money label, sets its removal time and picks how it leaves the screen. A destroyTime
            // above zero from the caller is used as given; otherwise one is derived and written
            // back through ref.
            if (!fishItem)
            {
                return;
            }
            fishItem.IsDead = true;
            Vector3 localTransCenterPos = PlayerGun.Trans_Center.position;
            // 2105, and 2109 for attached group fish, is above every depth the rest of this class
            // gives out (GetFishLayer stays near 2001 and fixed kinds reach 2020), so dying fish
            // draw over living ones.
            fishItem.SetFishDepth(2105);
            if (fishItem.FishData.btFishKind == 30)
            {
                AddFishDeadAnimation(fishItem, true);
            }
            else
            {
                AddFishDeadAnimation(fishItem, false);
            }
            if (!Parent_Fish.Equals(fishItem.transform.parent))
            {
                fishItem.transform.parent = Parent_Fish;
            }
            // Each attached group fish is enabled only while its depth is set and is left
            // disabled, then gets its own death effect and queued animation.
            for (int i = 0; i < fishItem.GroupFish2s.Length; i++)
            {
                Fish_40000104 aFish = fishItem.GroupFish2s[i].GetComponent<Fish_40000104>();
                aFish.enabled = true;

                aFish.SetFishDepth(2109);
                aFish.enabled = false;


                AddFishDeadAnimation(aFish, true);

                if (fishItem.GroupFish2s[i].animation != null)
                {
                    fishItem.GroupFish2s[i].animation.PlayQueued(fishItem.GroupFish2s[i].animation.clip.name);
                }
            }

            // The money label scales by kind: 0.5 for kinds 9 and below, 0.75 up to 15 and for 29,
            // full size otherwise. It returns to the pool after its clip length.
            if (totalMoney > 0)
            {
                Transform moneyTrans = GamePoolManager_40000104.Instance.GoldNumSpawnPool.Spawn(GamePoolManager_40000104.Instance.Trans_MoneyNum);
                Vector3 fishLocalPos = fishItem.GetFishLocalPosition();
                moneyTrans.localPosition = new Vector3(fishLocalPos.x, fishLocalPos.y, -1100);
                if (fishItem.FishData.btFishKind <= 9)
                {
                    moneyTrans.localScale = Vector3.one * 0.5f;
                }
                else if (fishItem.FishData.btFishKind <= 15 || fishItem.FishData.btFishKind == 29)
                {
                    moneyTrans.localScale = Vector3.one * 0.75f;
                }
                else
                {
                    moneyTrans.localScale = Vector3.one;
                }

                moneyTrans.GetChild(0).GetComponent<UILabel>().text = totalMoney.ToString(); ;
                moneyTrans.animation.PlayQueued(moneyTrans.animation.clip.name);
                GamePoolManager_40000104.Instance.GoldNumSpawnPool.Despawn(moneyTrans, moneyTrans.animation.clip.length);
            }
            // A derived time is the fish's animation clip length plus 0.3 seconds, or 1.5 seconds
            // without an Animation.
            if (destroyTime > 0)
            {
                fishItem.DestroyFishTime = destroyTime;
            }
            else
            {
                if (fishItem.gameObject.animation != null)
                {

                    destroyTime = fishItem.gameObject.animation.clip.length + 0.3f;

                }
                else
                {
                    destroyTime = 1.5f;

                }
                fishItem.DestroyFishTime = destroyTime;
            }

            // Kinds 20 to 22 and 24 to 26, and kind 23 outside GameState_FishZhen, are removed at
            // 0.8 of the time: 2 seconds gives 1.6. Kind 28 is destroyed directly. Kind 23 in
            // GameState_FishZhen and all other kinds fly to the gun through PointMoveToPoint with
            // a base of 3 seconds.
            if (fishItem.FishData.btFishKind == 23)
            {
                if (GameManager_40000104.Instance.CurrentGameState == Game_Fish.GameState.GameState_FishZhen)
                {
                    StartCoroutine(PointMoveToPoint(fishItem, PlayerGun, 3));
                }
                else
                {
                    DestroyFish(fishItem, destroyTime * 0.8f);
                }
            }
            else if (fishItem.FishData.btFishKind == 28)
            {
                fishItem.enabled = false;
                Destroy(fishItem.gameObject, destroyTime * 0.8f);
            }
            else if (fishItem.FishData.btFishKind == 20 || fishItem.FishData.btFishKind == 24 || fishItem.FishData.btFishKind == 25 || fishItem.FishData.btFishKind == 26 || fishItem.FishData.btFishKind == 21 || fishItem.FishData.btFishKind == 22)
            {
                DestroyFish(fishItem, destroyTime * 0.8f);
            }
            else
            {
                StartCoroutine(PointMoveToPoint(fishItem, PlayerGun, 3));
            }
            // Dead kind 30 fish are recorded so that CreateCircleFish can wait for them.
            if (fishItem.FishData.btFishKind == 30)
            {
                DeadRedFishList.Add(fishItem);
            }
        }
        /// <summary>
        /// Shows a full-size money label at the given point. When beiLv is positive it also records
        /// a MoneyPoint from there to the seat centre, for CreateMoneyGameObjectList.
        /// </summary>
        public void PlayGoldAnimation(Vector3 fishPosition, UIPlayerGroup_40000104 PlayerGun, int totalMoney, int beiLv, List<Game_Fish.MoneyPoint> moneyPointList)
        {
            Vector3 localTransCenterPos = PlayerGun.Trans_Center.position;

            if (totalMoney > 0)
            {
                Transform moneyTrans = GamePoolManager_40000104.Instance.GoldNumSpawnPool.Spawn(GamePoolManager_40000104.Instance.Trans_MoneyNum);
                Vector3 fishLocalPos = fishPosition;
                moneyTrans.localPosition = new Vector3(fishLocalPos.x, fishLocalPos.y, -1100);
                moneyTrans.localScale = Vector3.one;
                moneyTrans.GetChild(0).GetComponent<UILabel>().text = totalMoney.ToString(); ;
                moneyTrans.animation.PlayQueued(moneyTrans.animation.clip.name);
                GamePoolManager_40000104.Instance.GoldNumSpawnPool.Despawn(moneyTrans, moneyTrans.animation.clip.length);
            }


            if (beiLv > 0)
            {
                Game_Fish.MoneyPoint moneyPoint = new Game_Fish.MoneyPoint();
                moneyPoint.FishPos = fishPosition;
                moneyPoint.TargetPos = localTransCenterPos;
                moneyPoint.FishBeilv = beiLv;
                moneyPointList.Add(moneyPoint);
            }
        }
        /// <summary>
        /// Stops a fish, marks it dead, releases the local lock if it was the target and schedules
        /// its removal through AddFishToPool. The kind 24 counter step runs before the existence
        /// check.
        /// </summary>
        public void DestroyFish(Fish_40000104 fishItem, float time)
        {
            if (fishItem.FishData.btFishKind == 24)
            {
                if (Instance.WuKon_Num <= 1)
                {
                    StartCoroutine(Instance.PlayBackgroundMusic());
                    Instance.WuKon_Num = 0;
                }
                else
                {
                    Instance.WuKon_Num--;
                }
            }
            if (fishItem)
            {
                fishItem.IsCanMove = false;
                fishItem.FishStopID = 0;
                fishItem.IsDead = true;
                if (fishItem.Equals(Instance.MyPlayerGroup.FollowTargetFish))
                {
                    Instance.Send_LockFish(false, fishItem.FishData.dwFishID,null);                    
                }

                if (time > 0)
                {
                    StartCoroutine(AddFishToPool(fishItem, time));
                }
                else
                {
                    StartCoroutine(AddFishToPool(fishItem, 0));
                }
            }

        }
        /// <summary>
        /// Despite the name, it destroys the object. It removes the fish from FishList first. For
        /// kinds up to 30 other than 20 to 22 and 24 that were in the list, it waits timeUp and
        /// destroys the fish if it still exists. Everything else is destroyed by Unity after
        /// timeUp.
        /// </summary>
        public IEnumerator AddFishToPool(Fish_40000104 FF, float timeUp)
        {
            // Deferring a frame keeps FishList unchanged while callers such as DestroyRedFishs and
            // InvokeChangeSceneEnd are still looping over it.
            yield return null;
            if (FF)
            {
                bool IsMove = RemoveFishInFishList(FF);

                if (IsMove)
                {
                    if (FF.FishData.btFishKind != 20
                        && FF.FishData.btFishKind != 21
                        && FF.FishData.btFishKind != 22
                        && FF.FishData.btFishKind != 24
                        && FF.FishData.btFishKind <= 30
                        )
                    {
                        if (timeUp > 0)
                        {
                            yield return new WaitForSeconds(timeUp);
                        }
                        if (FF)
                        {
                            Destroy(FF.gameObject);
                        }
                    }
                    else
                    {
                        Destroy(FF.gameObject, timeUp);
                    }
                }
                else
                {
                    Destroy(FF.gameObject, timeUp);
                }
            }
        }
        /// <summary>
        /// Takes a dead fish off the board. Kind 28 is removed at once. Kind 101 plays its tween
        /// and is destroyed after 0.6 of destroyTime. Other fish release any lock, are scheduled
        /// for destruction at twice destroyTime (3 gives 6 seconds), pulse a pooled effect and then
        /// drift toward the seat centre while shrinking.
        /// </summary>
        IEnumerator PointMoveToPoint(Fish_40000104 A, UIPlayerGroup_40000104 PlayerGun, float destroyTime)
        {
            Vector3 targetPoint = PlayerGun.Trans_Center.position;
            A.IsCanMove = false;
            A.FishStopID = 0;
            A.DestroyFishTime = destroyTime;
            if (A.FishData.btFishKind == 28)
            {
                yield return new WaitForFixedUpdate();
                RemoveFishInFishList(A);
                Destroy(A.gameObject, 0);
                yield break;
            }
            else if (A.FishData.btFishKind == 101)
            {
                yield return new WaitForFixedUpdate();
                RemoveFishInFishList(A);
                StartCoroutine(A.DestryFish_PlayTween());
                Destroy(A.gameObject, destroyTime * 0.6f);
                yield break;
            }
            {
                if (A.Equals(Instance.MyPlayerGroup.FollowTargetFish))
                {
                    Instance.Send_LockFish(false, A.FishData.dwFishID,null);
                }


                if (destroyTime > 0)
                {
                    StartCoroutine(AddFishToPool(A, destroyTime * 2));
                }
                else
                {
                    StartCoroutine(AddFishToPool(A, destroyTime));
                }

                StartCoroutine(A.DestryFish_PlayTween());


                if (A.FishData.btFishKind != 28)
                {
                    // The pooled effect is scaled from the longer sprite side divided by 500: a
                    // 300 by 120 sprite gives 0.6. It is destroyed after 3 seconds.
                    Transform particalTran = GamePoolManager_40000104.Instance.zhaoziSpawnPool.Spawn(GamePoolManager_40000104.Instance.ZhaoZi_Objet);
                    Destroy(particalTran.gameObject, 3);
                    if (particalTran)
                    {
                        particalTran.parent = A.UISprite_Fishs[0].transform;
                        float Length;
                        if (A.UISprite_Fishs[0].height > A.UISprite_Fishs[0].width)
                        {
                            Length = A.UISprite_Fishs[0].height;
                        }
                        else
                        {
                            Length = A.UISprite_Fishs[0].width;
                        }
                        Vector3 zhaozi_Vector = new Vector3(Length / 500, Length / 500, 1);
                        particalTran.localPosition = new Vector3(0, 0, 0);
                        // Grows from 1 to 2 times at 3 per second, about a third of a second, then
                        // shrinks back and ends exactly at the base scale.
                        float times_zhaozi = 1;
                        while (particalTran)
                        {
                            if (times_zhaozi > 2)
                            {
                                break;
                            }
                            particalTran.localScale = zhaozi_Vector * times_zhaozi;

                            times_zhaozi += Time.deltaTime * 3;
                            yield return new WaitForFixedUpdate();
                        }
                        while (particalTran)
                        {
                            if (times_zhaozi <= 1)
                            {
                                particalTran.localScale = zhaozi_Vector;
                                break;
                            }
                            particalTran.localScale = zhaozi_Vector * times_zhaozi;

                            times_zhaozi -= Time.deltaTime * 3;
                            yield return new WaitForFixedUpdate();
                        }
                    }
                    else
                    {
                        Debug.LogError("Prefabs/Fishs/zhaozi");
                    }
                }

                // After a half-second pause, each step moves the fish 2 times frame time of the
                // way to the seat centre and cuts its scale by frame time until it reaches 0.5. It
                // stops within 0.1 units, when the fish is destroyed, or when its dead flag is
                // cleared.
                yield return new WaitForSeconds(0.5f);

                if (A != null)
                {
                    Vector3 FishScale = A.transform.localScale;
                    float Scaletimes = 1f;
                    while (A)
                    {
                        if (!A.IsDead)
                            break;
                        if (Vector3.Distance(A.transform.position, targetPoint) > 0.1f)
                        {
                            A.transform.position = new Vector3(Mathf.Lerp(A.transform.position.x, targetPoint.x, Time.deltaTime * 2), Mathf.Lerp(A.transform.position.y, targetPoint.y, Time.deltaTime * 2), A.transform.position.z);
                            A.transform.localScale = FishScale * Scaletimes;
                            if (Scaletimes > 0.5f)
                            {
                                Scaletimes -= Time.deltaTime;
                            }
                            yield return new WaitForSeconds(Time.deltaTime);
                        }
                        else
                        {
                            break;
                        }
                    }
                }

            }


        }

        /// <summary>
        /// After waitTime, spawns pooled coins that fly to each point's target. Coins are worth 10
        /// from multiplier 10 upward and 5 below. Up to five points use paired lines of coins; more
        /// points use random scatter.
        /// </summary>
        public IEnumerator CreateMoneyGameObjectList(List<Game_Fish.MoneyPoint> moneyPointList, float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            if (moneyPointList.Count <= 5)
            {
                for (int i = 0; i < moneyPointList.Count; i++)
                {
                    Game_Fish.MoneyPoint moneyPoint = moneyPointList[i];
                    int moneyNum = moneyPoint.FishBeilv;
                    Vector3 beginDirect = Vector3.left;
                    Vector3 newDirect = new Vector3(1, 0.3f, 1);
                    // Half the multiplier, rounded down, gives the rows, and each row sends two
                    // coins 100 units each way along (1, 0.3). Multiplier 7 gives 3 rows, 6 coins,
                    // with the row-0 pair both on the fish.
                    moneyNum = moneyNum / 2;

                    for (int j = 0; j < moneyNum; j++)
                    {
                        for (int k = 0; k < 2; k++)
                        {
                            Transform moneyTrans;
                            if (moneyPoint.FishBeilv >= 10)
                            {
                                moneyTrans = GamePoolManager_40000104.Instance.Money10Assets;
                            }
                            else
                            {
                                moneyTrans = GamePoolManager_40000104.Instance.Money5Assets;
                            }
                            Transform moneyGoTrans = GamePoolManager_40000104.Instance.GoldSpawnPool.Spawn(moneyTrans);
                            moneyGoTrans.localScale = Vector3.one;
                            int distance = 100 * j;
                            if (k == 0)
                            {
                                distance = -distance;
                            }
                            moneyGoTrans.localPosition = newDirect * distance + moneyPoint.FishPos;
                            moneyGoTrans.GetComponent<MoneyGold_40000104>().Init(new Vector3(moneyPoint.TargetPos.x, moneyPoint.TargetPos.y, moneyGoTrans.position.z), 0.1f);
                        }
                    }

                }
            }
            else
            {
                for (int i = 0; i < moneyPointList.Count; i++)
                {
                    Game_Fish.MoneyPoint moneyPoint = moneyPointList[i];
                    int xDis = 0;
                    int yDis = 0;
                    GetDistanceByBeiLv(moneyPoint.FishBeilv, ref xDis, ref yDis);
                    // Scatter mode spawns one coin per multiplier point, capped at 100, offset
                    // randomly within the band from GetDistanceByBeiLv.
                    int moneyNum = Mathf.Clamp(moneyPoint.FishBeilv, 0, 100);

                    for (int j = 0; j < moneyNum; j++)
                    {
                        Transform moneyTrans;
                        if (moneyPoint.FishBeilv >= 10)
                        {
                            moneyTrans = GamePoolManager_40000104.Instance.Money10Assets;
                        }
                        else
                        {
                            moneyTrans = GamePoolManager_40000104.Instance.Money5Assets;
                        }
                        Transform moneyGoTrans = GamePoolManager_40000104.Instance.GoldSpawnPool.Spawn(moneyTrans);
                        moneyGoTrans.localScale = Vector3.one;

                        moneyGoTrans.localPosition = new Vector3(moneyPoint.FishPos.x + UnityEngine.Random.Range(-xDis, xDis), moneyPoint.FishPos.y + UnityEngine.Random.Range(-yDis, yDis));
                        moneyGoTrans.GetComponent<MoneyGold_40000104>().Init(new Vector3(moneyPoint.TargetPos.x, moneyPoint.TargetPos.y, moneyGoTrans.position.z), 0.1f);

                    }
                }
            }
        }
        /// <summary>
        /// LongXiaoJiuTian coin burst after waitTime: rows spaced 50 units, coins at 0.8 scale with
        /// a 0.6 Init value.
        /// </summary>
        public IEnumerator CreateMoneyGameObjectList_LongXiaoJiuTian(List<Game_Fish.MoneyPoint> moneyPointList, float waitTime)
        {
            yield return new WaitForSeconds(waitTime);

            {

                for (int i = 0; i < moneyPointList.Count; i++)
                {
                    Game_Fish.MoneyPoint moneyPoint = moneyPointList[i];
                    // Rows are the multiplier divided by 4, rounded down, held between 3 and 10:
                    // 50 gives 12 and is capped to 10, 8 gives 2 and is raised to 3.
                    int moneyNum = moneyPoint.FishBeilv / 2;
                    Vector3 beginDirect = Vector3.left;
                    Vector3 newDirect = new Vector3(1, 0.3f, 1);
                    moneyNum = moneyNum / 2;
                    if (moneyNum > 10)
                    {
                        moneyNum = 10;
                    }
                    if (moneyNum < 3)
                    {
                        moneyNum = 3;
                    }
                    for (int j = 0; j < moneyNum; j++)
                    {
                        for (int k = 0; k < 2; k++)
                        {
                            Transform moneyTrans;
                            // Here the larger coin starts from multiplier 5, not 10.
                            if (moneyPoint.FishBeilv >= 5)
                            {
                                moneyTrans = GamePoolManager_40000104.Instance.Money10Assets;
                            }
                            else
                            {
                                moneyTrans = GamePoolManager_40000104.Instance.Money5Assets;
                            }
                            Transform moneyGoTrans = GamePoolManager_40000104.Instance.GoldSpawnPool.Spawn(moneyTrans);
                            moneyGoTrans.localScale = Vector3.one * 0.8f;
                            int distance = 50 * j;
                            if (k == 0)
                            {
                                distance = -distance;
                            }
                            moneyGoTrans.localPosition = newDirect * distance + moneyPoint.FishPos;
                            moneyGoTrans.GetComponent<MoneyGold_40000104>().Init(new Vector3(moneyPoint.TargetPos.x, moneyPoint.TargetPos.y, moneyGoTrans.position.z), 0.6f);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Effect type 0 asks for the blue name and anything else for the green one. CreateXiao
        /// plays only names present in the particle dictionary.
        /// </summary>
        void PlaySplitAnimation(Fish_40000104 fishItem, int effectType)
        {
            if (effectType == 0)
            {
                StartCoroutine(CreateXiao(fishItem.gameObject.transform.position, "Particle_PopoBlue", 0));
            }
            else
            {
                StartCoroutine(CreateXiao(fishItem.gameObject.transform.position, "Particle_PopoGreen", 0));
            }
        }

        /// <summary>
        /// Places a pooled thunder or fire-line effect at the source and turns it toward the
        /// target. Vector3.Angle is unsigned, so the sign comes from the y comparison. Source (0,0)
        /// to target (30,-40) gives length 50 and z -53.13.
        /// </summary>
        void PlayThunder(Vector3 sourceVect, Vector3 targetVect, int randInt, float effectTime,bool shandian)
        {
            Vector3 dic = targetVect - sourceVect;
            Transform thunderTran;
            if (shandian)
            {
                thunderTran = GamePoolManager_40000104.Instance.ThunderSpawnPool.Spawn(GamePoolManager_40000104.Instance.Particle_Thunder_DSY);
            }
            else
            {
                thunderTran = GamePoolManager_40000104.Instance.ThunderSpawnPool.Spawn(GamePoolManager_40000104.Instance.Particle_FireLine_DSY);
            }
            thunderTran.localScale = Vector3.one;
            thunderTran.localPosition = sourceVect;
            float tempRotation = Vector3.Angle(dic, Vector3.right);
            float zAngle = targetVect.y > sourceVect.y ? tempRotation : -tempRotation;
            thunderTran.localEulerAngles = new Vector3(0, 0, zAngle);
            EffectThunder tt = thunderTran.GetComponent<EffectThunder>();
            tt.StartEffect((int)dic.magnitude, effectTime);
        }
        #region OtherFunction

        /// <summary>
        /// Ends a scene change: returns the state to GameState_FishZhen, shows the new background,
        /// clears all fish and circle bookkeeping, restarts music, reloads the fish data and frees
        /// unused memory.
        /// </summary>
        void InvokeChangeSceneEnd()
        {
            m_GameManager.CurrentGameState = Game_Fish.GameState.GameState_FishZhen;
            BackgroundSlider.foregroundWidget.mainTexture = BackgroundSlider.backgroundWidget.mainTexture;
            BackgroundSlider.thumb.gameObject.SetActive(false);

            FishStopID = 0;
            FishStopTime = 0f;
            if (Obj_DingEffect != null)
            {
                Destroy(Obj_DingEffect);
            }
            // DestroyFish is called on a copy, and its real removal waits a frame.
            // CrearAllFishInFishList then destroys everything now, so the pending removals find no
            // object and do nothing.
            Dictionary<int, List<Fish_40000104>> TempFishList = new Dictionary<int, List<Fish_40000104>>(this.FishList);
            foreach (List<Fish_40000104> fish_List in TempFishList.Values)
            {
                for (int i = 0; i < fish_List.Count; i++)
                {
                    DestroyFish(fish_List[i], 0);
                }
            }
            CrearAllFishInFishList();
            Fish_point.Clear();
            DeadRedFishList.Clear();
            StartCoroutine(PlayBackgroundMusic());
            WuKon_Num = 0;
            StartCoroutine(m_GameManager.LoadFishXml());
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }
        /// <summary>
        /// Starts the wipe timer and wave sound at once, then loads the new background. After the
        /// load it sets GameState_Jiesuan, which blocks shooting and fish creation until
        /// InvokeChangeSceneEnd.
        /// </summary>
        public IEnumerator ChangeSence(int imgIndex)
        {
            ChangeSceneTime = 4;
            StartCoroutine(PlayWaveMusic());
            WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Image/BG/Backgroud_" + imgIndex + ".u3d"));
            yield return assets;
            if (assets != null)
            {
                BackgroundSlider.backgroundWidget.mainTexture = assets.assetBundle.Load("Backgroud_" + imgIndex) as Texture;
                BackgroundSlider.thumb.gameObject.SetActive(true);
                BackgroundSlider.value = 1;
                BackgroundSlider.thumb.GetComponent<TweenPosition>().enabled = false;
                assets.assetBundle.Unload(false);
            }

            GameManager_40000104.Instance.CurrentGameState = Game_Fish.GameState.GameState_Jiesuan;
        }
       
        
        /// <summary>
        /// Loads the wave clip on first use only, then plays it at the game volume.
        /// </summary>
        IEnumerator PlayWaveMusic()
        {
            if (wave_audioClip == null)
            {
                WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Audio/Game/Wave.u3d"));
                yield return assets;
                if (assets != null)
                {
                    wave_audioClip = assets.assetBundle.Load("Wave") as AudioClip;
                    assets.assetBundle.Unload(false);
                }
            }

            Audio_Wave.volume = GameSet.GameMusicVolume;
            Audio_Wave.PlayOneShot(wave_audioClip);
        }
        /// <summary>
        /// Replaces the background texture without the wipe.
        /// </summary>
        public IEnumerator DownLoadBackgroundIMG(int imgIndex)
        {
            if (BGAssets != null) yield break;
            BGAssets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Image/BG/Backgroud_" + imgIndex + ".u3d"));
            yield return BGAssets;
            if (BGAssets != null && BGAssets.assetBundle != null)
            {
                BackgroundSlider.backgroundWidget.mainTexture = BGAssets.assetBundle.Load("Backgroud_" + imgIndex) as Texture;

                BGAssets.assetBundle.Unload(false);
            }
            BGAssets = null;
        }
        #endregion

        public void CreateFish(uint btFishKind)
        {
        }

        /// <summary>
        /// Spawns nFishCountEveryCircle fish per circle, one circle per frame. Each fish moves from
        /// the centre to a point 10 units out. Fish IDs come from FishID circle after circle,
        /// and circles with a count of 0 are skipped.
        /// </summary>
        public IEnumerator CreaterCircleFish_YuZhen(CMD_S_FishSpecialTrace2 msg, int depth, List<uint> FishID)
        {
            Vector3 centerPoint = m_GameManager.ScreenPointToRealPoint(msg.nCenterPX, msg.nCenterPY);

            Game_Fish.FishPoint fishPoint0 = new Game_Fish.FishPoint();
            fishPoint0.MovePoint = centerPoint;
            fishPoint0.MoveSpeed = msg.nSpead * 0.01f;
            for (int i = 0; i < msg.btTotalCircleCount; i++)
            {
                if (msg.nFishCountEveryCircle == 0)
                {
                    continue;
                }
                Vector3 beginDirect = Vector3.left;
                float angle = 360f / msg.nFishCountEveryCircle;
                for (int j = 0; j < msg.nFishCountEveryCircle; j++)
                {
                    List<Game_Fish.FishPoint> fishPointList = new List<Game_Fish.FishPoint>();
                    fishPointList.Add(fishPoint0);
                    float degAngle = angle * j * Mathf.Deg2Rad;
                    float sinDegAngle = Mathf.Sin(degAngle);
                    float cosDegAngle = Mathf.Cos(degAngle);
                    // Rotates the left vector by angle times j: with 8 fish the step is 45 degrees
                    // and j 2 points straight down, (0,-1).
                    Vector3 newDirect = new Vector3(beginDirect.x * cosDegAngle - beginDirect.y * sinDegAngle, beginDirect.x * sinDegAngle + beginDirect.y * cosDegAngle, beginDirect.z);
                    Vector3 newPoint = newDirect * 10f + centerPoint;

                    Game_Fish.FishPoint fishPoint1 = new Game_Fish.FishPoint();
                    fishPoint1.MovePoint = newPoint;
                    fishPoint1.MoveSpeed = msg.nSpead * 0.01f;
                    fishPointList.Add(fishPoint1);
                    CMD_S_FishTrace fishData;
                    fishData = new CMD_S_FishTrace();
                    fishData.dwFishID = FishID[i * msg.nFishCountEveryCircle + j];
                    fishData.btFishKind = msg.btFishKind;
                    fishData.FishKindGroup1 = 0;
                    fishData.FishKindGroup2 = 0;
                    fishData.FishKindGroup3 = 0;
                    fishData.FishKindGroup4 = 0;
                    fishData.nInitCount = 2;
                    CreateFish(fishData, fishPointList, depth, true, true);
                }
                yield return null;
            }
        }

        /// <summary>
        /// Builds circles of fish for GameState_BaiFaBaiZhong. It waits for a matching dead kind 30
        /// fish, takes its centre from Fish_point when that fish ID was recorded, and releases one
        /// circle per waitTime.
        /// </summary>
        public IEnumerator CreateCircleFish(CMD_S_FishSpecialTrace2 msg, int depth)
        {
            //等待鱼死亡
            int circleRound = CircleFishRound;
            Fish_40000104 redFish = DeadRedFishList.Find(item => item.FishData.dwFishID == msg.dwFishID);
            int tempCount = 0;
            // When the fish is in DeadRedFishList, this waits in 0.1-second steps, at most 21
            // times, before the entry is removed.
            while (redFish != null)
            {
                if (tempCount > 20)
                {
                    break;
                }
                tempCount++;
                yield return new WaitForSeconds(0.1f);
            }
            DeadRedFishList.Remove(redFish);

            Vector3 centerPoint = m_GameManager.ScreenPointToRealPoint(msg.nCenterPX, msg.nCenterPY);
            float waitTime = 2f;
            // Kinds 4 and below space circles 1.2 seconds apart, kinds 5 to 8 1.5 seconds, others
            // 2 seconds.
            if (msg.btFishKind <= 4)
            {
                waitTime = 1.2f;
            }
            else if (msg.btFishKind > 4 && msg.btFishKind <= 8)
            {
                waitTime = 1.5f;
            }
            for (int ii = 0; ii < Fish_point.Count; ii++)
            {
                if (Fish_point[ii].dwFishID == msg.dwFishID)
                {
                    Debug.Log(" 查找到了这条百发百中的鱼！");
                    centerPoint = Fish_point[ii].Fish_point;
                    Fish_point.Remove(Fish_point[ii]);
                    break;
                }
            }

            Game_Fish.FishPoint fishPoint0 = new Game_Fish.FishPoint();
            fishPoint0.MovePoint = centerPoint;
            fishPoint0.MoveSpeed = msg.nSpead * 0.01f;
            for (int i = 0; i < msg.btTotalCircleCount; i++)
            {
                if (circleRound != CircleFishRound)
                {
                    yield break;
                }
                if (msg.nFishCountEveryCircle == 0)
                {
                    continue;
                }
                Vector3 beginDirect = Vector3.left;
                // Outside GameState_BaiFaBaiZhong the loop makes no fish.
                if (m_GameManager.CurrentGameState == Game_Fish.GameState.GameState_BaiFaBaiZhong)
                {
                    float angle = 360f / msg.nFishCountEveryCircle;
                    for (int j = 0; j < msg.nFishCountEveryCircle; j++)
                    {
                        List<Game_Fish.FishPoint> fishPointList = new List<Game_Fish.FishPoint>();
                        fishPointList.Add(fishPoint0);
                        float degAngle = angle * j * Mathf.Deg2Rad;
                        float sinDegAngle = Mathf.Sin(degAngle);
                        float cosDegAngle = Mathf.Cos(degAngle);
                        Vector3 newDirect = new Vector3(beginDirect.x * cosDegAngle - beginDirect.y * sinDegAngle, beginDirect.x * sinDegAngle + beginDirect.y * cosDegAngle, beginDirect.z);
                        Vector3 newPoint = newDirect * 10f + centerPoint;

                        Game_Fish.FishPoint fishPoint1 = new Game_Fish.FishPoint();
                        fishPoint1.MovePoint = newPoint;
                        fishPoint1.MoveSpeed = msg.nSpead * 0.01f;
                        fishPointList.Add(fishPoint1);
                        CMD_S_FishTrace fishData;
                        // IDs follow circle and position: start 1000, 8 per circle, circle 1, slot
                        // 3 gives 1011. The slot matching dwRedFishID becomes kind 30, carrying
                        // the circle's kind as FishKindGroup1.
                        fishData = new CMD_S_FishTrace();
                        //固定圆盘鱼的ID
                        fishData.dwFishID = (uint)(msg.dwStartFishID + i * msg.nFishCountEveryCircle + j);
                        //初始化鱼圆阵的红鱼ID
                        if (fishData.dwFishID == msg.dwRedFishID)
                        {
                            fishData.btFishKind = 30;
                            fishData.FishKindGroup1 = msg.btFishKind;
                            fishData.FishKindGroup2 = 0;
                        }
                        else
                        {
                            fishData.btFishKind = msg.btFishKind;
                            fishData.FishKindGroup1 = 0;
                            fishData.FishKindGroup2 = 0;
                        }
                        fishData.nInitCount = 2;
                        CreateFish(fishData, fishPointList, depth, true, true);
                    }
                    yield return new WaitForSeconds(waitTime);
                }
           
            }
        }

        /// <summary>
        /// Spawns a line of nFishCount fish on one path with consecutive IDs. Each fish after the
        /// first gets an extra start point further back along the path, so they enter one behind
        /// another. Paths with fewer than two points are refused.
        /// </summary>
        public void CreateSpecialFish(CMD_S_FishSpecialTrace1 specialTrace, List<Game_Fish.FishPoint> pointsList, int depth)
        {
            if (pointsList.Count < 2)
            {
                Debug.LogError("CreateSpecialFish  pointsList.Count:" + pointsList.Count);
                return;
            }
            Vector3 movieDirection = (pointsList[0].MovePoint - pointsList[1].MovePoint).normalized;
            for (uint i = 0; i < specialTrace.nFishCount; i++)
            {
                CMD_S_FishTrace fishData;
                fishData = new CMD_S_FishTrace();
                fishData.btFishKind = specialTrace.btFishKind;
                fishData.dwFishID = specialTrace.dwStartFishID + i;
                fishData.nInitCount = (short)pointsList.Count;
                List<Game_Fish.FishPoint> tempPointsList = new List<Game_Fish.FishPoint>(pointsList);
                if (i != 0)
                {
                    Game_Fish.FishPoint tempPoint = new Game_Fish.FishPoint();
                    // The direction runs from point 1 back to point 0. With a spacing of 50, fish
                    // 2 starts 100 units behind the path start.
                    tempPoint.MovePoint = movieDirection * specialTrace.nFishDistance * i + pointsList[0].MovePoint;
                    tempPoint.MoveSpeed = pointsList[0].MoveSpeed;
                    tempPointsList.Insert(0, tempPoint);
                }
                CreateFish(fishData, tempPointsList, depth, true, true);
            }
        }

        /// <summary>
        /// Random.Range with ints excludes the top: kinds 7 and below get 49 to 51, kinds 8 to 16
        /// and 28 get 47 to 50, 29 gets 40, 26 gets 11, others 12 or 13.
        /// </summary>
        public int GetFishDepthByFishKind(int fishKind)
        {
            if (fishKind <= 7)
            {
                return UnityEngine.Random.Range(49, 52);
            }
            else if (fishKind > 7 && fishKind <= 16 || fishKind == 28)
            {
                return UnityEngine.Random.Range(47, 51);
            }
            else if (fishKind == 29)
            {
                return 40;
            }
            else if (fishKind == 26)
            {
                return 11;
            }

            return UnityEngine.Random.Range(12, 14);
        }
        /// <summary>
        /// Reverses the normal order for these spawns: kind 5 gets 60 minus 49 to 51, which is 9 to
        /// 11. Kind 23 is fixed at 10.
        /// </summary>
        public int GetYuZhenFishDepthByFishKind(int fishKind)
        {
            if (fishKind == 23)
            {
                return 10;
            }
            return 60 - GetFishDepthByFishKind(fishKind);
        }
        /// <summary>
        /// Instantiates and sets up one fish from server data. In GameState_Jiesuan or before
        /// config arrives it returns null. When the fish is registered, the depth argument is
        /// replaced by the next GetFishLayer value. Without isInitMove the fish is parked: not
        /// moving, not hittable and not visible.
        /// </summary>
        public GameObject CreateFish(CMD_S_FishTrace fishData, List<Game_Fish.FishPoint> pointsList, int depth, bool isInitMove, bool isAddToFishList)
        {

            if (isAddToFishList)
            {
                depth = GetFishLayer;
            }
            if (m_GameManager.CurrentGameState == Game_Fish.GameState.GameState_Jiesuan)
            {
                return null;
            }

            if (!m_GameManager.HasReceiveConfigData)
            {
                return null;
            }


            // One more instantiate is tried after a failure. A second failure returns null.
            Fish_40000104 newFish = CreateFish_Pool(fishData.btFishKind);
            if (newFish)
            {

            }
            else
            {
                Debug.LogError("对象池获取鱼失败! ");
                newFish = CreateFish_Pool(fishData.btFishKind);
                if (newFish == null)
                {
                    return null;
                }
            }


            newFish.gameObject.SetActive(true);
            newFish.transform.parent = Parent_Fish;
            newFish.gameObject.layer = LayerMask.NameToLayer("Fish");
            newFish.transform.localPosition = pointsList[0].MovePoint;
            newFish.transform.localScale = Vector3.one;
            newFish.name = "Fish_" + fishData.btFishKind + "_" + fishData.dwFishID;
            newFish.IsCanHit = true;
            newFish.FishPointList = pointsList;
            newFish.FishData = fishData;
            newFish.enabled = true;
            // Three-part kinds take another layer when registered, with the body 2 below its
            // parts. Unregistered ones use fixed depths 252 and 250. Kinds 24 and 27 show their
            // base multiple on a child label.
            switch (fishData.btFishKind)
            {
                case 20:
                case 21:
                case 22:
                    {
                        if (isAddToFishList)
                        {
                            depth = GetFishLayer;
                            newFish.SetFish_sanyuan(fishData.btFishKind, depth);
                            newFish.SetFishDepth(depth - 2);
                        }
                        else
                        {
                            newFish.SetFish_sanyuan(fishData.btFishKind, 252);
                            newFish.SetFishDepth(250);
                        }

                    }
                    break;
                case 23:
                    {
                        newFish.SetFishDepth(2005);
                    }
                    break;
                case 24:
                    {
                        newFish.SetFishDepth(2020);
                        UILabel tempLabel2 = newFish.transform.FindChild("Label_Base").GetComponent<UILabel>();
                        if (tempLabel2)
                        {
                            tempLabel2.text = fishData.iBaseMul.ToString();
                        }
                    }
                    break;
                case 27:
                    {
                        newFish.SetFishDepth(depth);
                        UILabel tempLabel2 = newFish.UISprite_Fishs[0].transform.FindChild("Label_Base").GetComponent<UILabel>();
                        if (tempLabel2)
                        {
                            tempLabel2.text = fishData.iBaseMul.ToString();
                        }
                    }
                    break;
                case 29:
                    {
                        newFish.SetFishDepth(2006);
                    }
                    break;
                case 30:
                    {
                        newFish.SetFishDepth(2007);
                    }
                    break;
                case 101:
                    {
                        newFish.SetFishDepth(2010);
                    }
                    break;
                default: newFish.SetFishDepth(depth); break;
            }

            if (isInitMove)
            {
                newFish.InitMoveData();
            }
            else
            {
                newFish.collider.enabled = true;
                newFish.WaveGo = false;
                newFish._IsDead = false;
                newFish.DestroyFishTime = 0;
                newFish.IsCanSeen = false;
                newFish.IsCanMove = false;
                newFish.IsCanHit = false;

            }
            if (isAddToFishList)
            {
                this.AddFishInFishList(newFish);
            }
            return newFish.gameObject;
        }

        /// <summary>
        /// Instantiates the prefab stored at the kind's index; kind 101 uses the kind 31 prefab.
        /// FishAssets must be loaded first, which InitAsset ensures before server data is read.
        /// </summary>
        private Fish_40000104 CreateFish_Pool(int ID)
        {
            GameObject tempGameObject = null;
            if (ID == 101)
            {
                tempGameObject = Instantiate(FishAssets[31]) as GameObject;
            }
            else
            {
                tempGameObject = Instantiate(FishAssets[ID]) as GameObject;
            }
            Fish_40000104 tempFish = tempGameObject.GetComponent<Fish_40000104>();
            return tempFish;
        }

        /// <summary>
        /// Sets auto-fire and shows the button that cancels it (or enables it, when turning off),
        /// matching the crossed wiring in InitEvent.
        /// </summary>
        void SetIsAutoShot(bool isSetAutoShot)
        {

            if (isSetAutoShot)
            {
                UIBtn_AutoShot.gameObject.SetActive(true);
                UIBtn_CancelAutoShot.gameObject.SetActive(false);
                IsAutoShot = true;
            }
            else
            {
                UIBtn_AutoShot.gameObject.SetActive(false);
                UIBtn_CancelAutoShot.gameObject.SetActive(true);
                IsAutoShot = false;
            }
        }
        /// <summary>
        /// A click while the settlement or any popup is open only closes it. Auto-fire turns on
        /// from a later click.
        /// </summary>
        void OnBtnAutoShot()
        {
            if (UI_Settlement != null)
            {
                UI_Settlement.OnBtnClose();
                return;
            }
            if (CurrentBoxObj != null)
            {
                Destroy(CurrentBoxObj);
                return;
            }
            SetIsAutoShot(true);
        }
        void OnBtnCancelAutoShot()
        {
            SetIsAutoShot(false);
        }

        /// <summary>
        /// Toggles the settlement panel. Opening it replaces any other popup, turns auto-fire off
        /// and asks the server for the settlement data.
        /// </summary>
        public void OnBtnJieSuan()
        {

            if (UI_Settlement != null)
            {
                UI_Settlement.OnBtnClose();
                return;
            }
            else
            {
                if (CurrentBoxObj != null)
                {
                    Destroy(CurrentBoxObj);
                }
                Debug.Log("请求结算信息 time:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                StartCoroutine(CreateJieSuan());
            }
        }

        bool is_loading_jiesuan;
        /// <summary>
        /// The request is sent only after the panel is in place, so the reply has a panel to fill.
        /// </summary>
        IEnumerator CreateJieSuan()
        {
            if (is_loading_jiesuan)
            {
                yield break;
            }
            is_loading_jiesuan = true;
            WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/NGUI/Game_JS.u3d"));
            yield return assets;
            is_loading_jiesuan = false;

            CurrentBoxObj = Instantiate(assets.assetBundle.mainAsset) as GameObject;
            CurrentBoxObj.transform.parent = this.Parent_SecondUI;
            CurrentBoxObj.transform.localPosition = Vector3.zero;
            CurrentBoxObj.transform.localScale = Vector3.one;
            UI_Settlement = CurrentBoxObj.GetComponent<Game_Fish.UISettlement>();
            SetIsAutoShot(false);
            assets.assetBundle.Unload(false);

            Debug.Log("请求结算信息 time:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            m_GameManager.SendGameData(180, 0x10000003);
        }
        /// <summary>
        /// Toggles the settings panel in the shared popup slot and turns auto-fire off while it is
        /// open.
        /// </summary>
        void OnBtnGameSet()
        {
            if (UI_GameSet != null)
            {
                Destroy(UI_GameSet.gameObject);
                return;
            }
            else
            {
                if (CurrentBoxObj != null)
                {
                    Destroy(CurrentBoxObj);
                }
                StartCoroutine(CreateGameSet());
            }
        }
        IEnumerator CreateGameSet()
        {
            WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/NGUI/Game_Set.u3d"));
            yield return assets;

            CurrentBoxObj = Instantiate(assets.assetBundle.mainAsset) as GameObject;
            CurrentBoxObj.transform.parent = this.Parent_SecondUI;
            CurrentBoxObj.transform.localPosition = Vector3.zero;
            CurrentBoxObj.transform.localScale = Vector3.one;
            UI_GameSet = CurrentBoxObj.GetComponent<UIGameSet_40000104>();
            assets.assetBundle.Unload(false);
            SetIsAutoShot(false);
        }

        void OnBtnLockFish_ok()
        {
            OnBtnLockFish(true);
        }
        void OnBtnCanSelLockFish()
        {
            OnBtnLockFish(false);
        }
        /// <summary>
        /// Enabling only switches the buttons and flag. Disabling also releases any current lock,
        /// so MyPlayerGroup must exist by then.
        /// </summary>
        public void OnBtnLockFish(bool IsCanLock)
        {
            if (IsCanLock)
            {
                UIBtn_LoackFish.gameObject.SetActive(true);
                UIBtn_CancelLockFish.gameObject.SetActive(false);
                IsCanLockFish = true;
            }
            else
            {
                UIBtn_LoackFish.gameObject.SetActive(false);
                UIBtn_CancelLockFish.gameObject.SetActive(true);
                IsCanLockFish = false;
                if (MyPlayerGroup.FollowTargetFish != null)
                {
                    Send_LockFish(false, MyPlayerGroup.FollowTargetFish.FishData.dwFishID,null);
                }
            }
        }

        /// <summary>
        /// Speed mode and its button pair, read by IsPlayShotGun for the shorter interval.
        /// </summary>
        void OnBtnSpeed()
        {
            isSpeed = true;
            UIBtn_Speed.gameObject.SetActive(true);
            UIBtn_CancelSpeed.gameObject.SetActive(false);
        }

        void OnBtnCancelSpeed()
        {
            isSpeed = false;
            UIBtn_Speed.gameObject.SetActive(false);
            UIBtn_CancelSpeed.gameObject.SetActive(true);
        }
        /// <summary>
        /// Toggles the rate table, which is loaded from the same bundle as the help panel.
        /// </summary>
        void OnBtnBeilv()
        {
            if (UI_Beilv != null)
            {
                UI_Beilv.OnBtnClosePress();
                return;
            }
            else
            {
                if (CurrentBoxObj != null)
                {
                    Destroy(CurrentBoxObj);
                }
                StartCoroutine(CreateBeilv());
            }
        }
        IEnumerator CreateBeilv()
        {
            WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/NGUI/FishBase_Group.u3d"));
            yield return assets;

            CurrentBoxObj = Instantiate(assets.assetBundle.mainAsset) as GameObject;
            CurrentBoxObj.transform.parent = this.Parent_SecondUI;
            CurrentBoxObj.transform.localPosition = Vector3.zero;
            CurrentBoxObj.transform.localScale = Vector3.one;
            UI_Beilv = CurrentBoxObj.GetComponent<Game_Fish.UIHelp>();
            assets.assetBundle.Unload(false);
            SetIsAutoShot(false);
        }

        /// <summary>
        /// Toggles the help panel in the shared popup slot.
        /// </summary>
        public void OnBtnHelp()
        {
            if (UI_Help != null)
            {
                UI_Help.OnBtnClosePress();
                return;
            }
            else
            {
                if (CurrentBoxObj != null)
                {
                    Destroy(CurrentBoxObj);
                }
                StartCoroutine(CreateGameHelp());
            }
        }
        IEnumerator CreateGameHelp()
        {
            WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/NGUI/FishBase_Group.u3d"));
            yield return assets;

            CurrentBoxObj = Instantiate(assets.assetBundle.mainAsset) as GameObject;
            CurrentBoxObj.transform.parent = this.Parent_SecondUI;
            CurrentBoxObj.transform.localPosition = Vector3.zero;
            CurrentBoxObj.transform.localScale = Vector3.one;
            UI_Help = CurrentBoxObj.GetComponent<Game_Fish.UIHelp>();
            assets.assetBundle.Unload(false);
            SetIsAutoShot(false);
        }

        /// <summary>
        /// Starts the ticker only while it is hidden. The pending invoke is cancelled first so that
        /// two ten-second loops never run together.
        /// </summary>
        public void StartMaqMsg()
        {
            if (!Obj_ZouMaDeng.activeInHierarchy)
            {
                CancelInvoke("InvokeMaqMsg");
                InvokeMaqMsg();
            }
        }

        /// <summary>
        /// Shows the next ticker message every 10 seconds and hides the ticker when the queue is
        /// empty. Messages for the hall (game ID 0) are dropped and the next one is tried at once.
        /// A message that fails to parse is logged and still removed.
        /// </summary>
        public void InvokeMaqMsg()
        {
            if (HallManager.MaqMsgList.Count > 0)
            {
                MSG_MAQ_MSG maqInfo = HallManager.MaqMsgList[0];
                if (maqInfo.iGameID == 0)//跑马灯不是某个游戏的，是大厅的，直接丢掉
                {
                    HallManager.MaqMsgList.RemoveAt(0);
                    InvokeMaqMsg();
                    return;
                }
                try
                {
                    string tempMsg = CommonManager.ByteArrayToString(maqInfo.szMsgContent);
                    int tempIndex = 0;
                    string tempNewMsg = string.Empty;
                    while (true)
                    {
                        // Each "<|" marker is followed by one digit that picks a colour from
                        // HallManager.MaqColors; an unknown index gives white. The text before
                        // each marker is wrapped in that colour and "[-]".
                        int tempFindIndex = tempMsg.IndexOf("<|", tempIndex);
                        if (tempFindIndex < 0)
                        {
                            break;
                        }
                        int tempColorIndex = Int32.Parse(tempMsg.Substring(tempFindIndex + 2, 1));
                        string tempColor = string.Empty;
                        if (tempColorIndex >= 0 && tempColorIndex < HallManager.MaqColors.Length)
                        {
                            tempColor = HallManager.MaqColors[tempColorIndex];
                        }
                        else
                        {
                            tempColor = "[ffffff]";
                        }

                        string tempReplaceStart = tempMsg.Substring(tempIndex, tempFindIndex - tempIndex);
                        tempNewMsg += tempColor + tempReplaceStart + "[-]";

                        // Searching resumes 5 characters after the marker start, e.g. a marker at
                        // index 5 gives "[colour]…[-]" around the first five characters and the
                        // next search from 10. Text after the last marker is not added.
                        tempIndex = tempFindIndex + 5;


                    }
                    // A message with no markers is shown as it is.
                    if (string.IsNullOrEmpty(tempNewMsg))
                    {
                        tempNewMsg = tempMsg;
                    }
                    Obj_ZouMaDeng.SetActive(true);
                    UILbl_ZouMaDeng.gameObject.GetComponent<TweenPosition>().enabled = true;
                    UILbl_ZouMaDeng.gameObject.GetComponent<TweenPosition>().ResetToBeginning();
                    UILbl_ZouMaDeng.text = tempNewMsg;
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                }
                HallManager.MaqMsgList.RemoveAt(0);
            }
            else
            {
                Obj_ZouMaDeng.SetActive(false);
            }
            Invoke("InvokeMaqMsg", 10.0f);
        }

        #region UI_Maininterface_FuncitonButtons_ManageButtons
        /// <summary>
        /// Flips the left panel and plays its slide.
        /// </summary>
        private void ClickLeftRetractBtn()
        {
            is_retract_left_btn = !is_retract_left_btn;
            PlayRetractParentAni(left_btn_parent, button_left, is_retract_left_btn);
        }

        /// <summary>
        /// Flips and slides the right panel, then the left one, so both move together.
        /// </summary>
        private void ClickRightRetractBtn()
        {
            is_retract_right_btn = !is_retract_right_btn;
            PlayRetractParentAni(right_btn_parent, button_right, is_retract_right_btn);
            ClickLeftRetractBtn();    // 左右按钮是对应的
        }

        // 播放收缩父物体的动画
        private void PlayRetractParentAni(GameObject _parent, UIButton _btn, bool _is_retract)
        {
            // The parent needs two TweenPosition components: the first plays on retract, the
            // second on expand. The button's own tweens run forward or in reverse following the
            // right-panel flag.
            TweenPosition[] tweens = _parent.GetComponents<TweenPosition>();
            if (_is_retract)
            {
                tweens[0].ResetToBeginning();   // 重置动画
                tweens[0].Play();
            }
            else
            {
                tweens[1].ResetToBeginning();
                tweens[1].Play();
            }
            if (_btn == null)
            {
                return;
            }
            // 代码控制按钮的图片旋转以及位置
            TweenRotation tween_rotation = _btn.GetComponent<TweenRotation>();
            TweenPosition tween_position = _btn.GetComponent<TweenPosition>();
            if (is_retract_right_btn)
            {
                if (tween_rotation != null)
                {
                    tween_rotation.Play();
                }
                if (tween_position != null)
                {
                    tween_position.Play();
                }
            }
            else
            {
                if (tween_rotation != null)
                {
                    tween_rotation.PlayReverse();
                }
                if (tween_position != null)
                {
                    tween_position.PlayReverse();
                }
            }
        }
        #endregion

        #region Optimize 
        /// <summary>
        /// Sets up the touch input events, the first-run guide and the combo sounds.
        /// </summary>
        void OptimizeInit()
        {
            EventRegister(true);
            ShowNewbieGuide();
            StartCoroutine(LoadDoubleHitAudioCilp());
        }

        /// <summary>
        /// Adds the FishInputManager on first use, then adds or removes the four touch handlers.
        /// </summary>
        void EventRegister(bool _register)
        {

            if (input_manager == null)
            {
                input_manager = gameObject.AddComponent<Game_Fish.FishInputManager>();
            }
            if (_register)
            {
                input_manager.EventTouchMove += MoveMouseChangePao;
                input_manager.EventLongTouch += TouchLongTime;
                input_manager.EventFastTouch += TouchFast;
                input_manager.EventTouchRetract += TouchRetractMove;
            }
            else
            {
                input_manager.EventTouchMove -= MoveMouseChangePao;
                input_manager.EventLongTouch -= TouchLongTime;
                input_manager.EventFastTouch -= TouchFast;
                input_manager.EventTouchRetract -= TouchRetractMove;
            }
        }

        /// <summary>
        /// Gives the input manager the local seat, the right retract button and the UI root. It
        /// must run after MyPlayerGroup is assigned.
        /// </summary>
        public void InitInputManager()
        {
            if (input_manager != null)
            {
                input_manager.Init(MyPlayerGroup.gameObject, button_right.gameObject, Parent_GameUI.parent.gameObject);
            }
        }

        /// <summary>
        /// A sideways swipe clicks the seat's left or right button.
        /// </summary>
        void MoveMouseChangePao(bool _is_left)
        {
            if (MyPlayerGroup == null)
            {
                return;
            }
            if (_is_left)
            {
                MyPlayerGroup.leftbutton.OnClick();
            }
            else
            {
                MyPlayerGroup.rightbutton.OnClick();
            }
        }

        /// <summary>
        /// A long touch flips auto-fire through the button handlers, which first close any open
        /// popup.
        /// </summary>
        void TouchLongTime()
        {
            if (IsAutoShot)
            {
                OnBtnCancelAutoShot();
            }
            else
            {
                OnBtnAutoShot();
            }
        }

        /// <summary>
        /// While a fish is locked, a fast-touch change is accepted only in a frame where a bullet
        /// was just sent, so it depends on Update having run first in that frame.
        /// </summary>
        void TouchFast(bool _is_fast)
        {
            if (MyPlayerGroup.FollowTargetFish != null && is_shot_bullet == false)
            {
                return;
            }
            if (_is_fast)
            {
                OnBtnSpeed();
            }
            else
            {
                OnBtnCancelSpeed();
            }
        }

        /// <summary>
        /// Toggles only when the retract flag equals the swipe flag. Two swipes the same way do
        /// nothing the second time.
        /// </summary>
        void TouchRetractMove(bool _is_left)
        {
            if (is_retract_right_btn == _is_left)
            {  // 收缩 左边 收缩右边
                ClickRightRetractBtn();
            }
        }

        /// <summary>
        /// Called by the input side to hold fire. Update clears it on mouse release.
        /// </summary>
        public void SetIsPressMouse(bool _is_press)
        {
            IsPressMouse = _is_press;
        }

        #region Show New Guide

        /// <summary>
        /// Shows the guide once per room. PlayerPrefs holds 0 until the player confirms it, under
        /// the room ID plus "_NewGuide".
        /// </summary>
        void ShowNewbieGuide()
        {
            int is_read = PlayerPrefs.GetInt(NetWServer.Instance.CurrentRoomInfo.uNameID + "_NewGuide", 0);
            if (is_read == 0)
            {
                StartCoroutine(CreateNewbieGuide());
            }
        }

        /// <summary>
        /// Shows the Tips_01 child and makes its click store the read flag and hide it.
        /// </summary>
        IEnumerator CreateNewbieGuide()
        {
            Transform _tips = Parent_FirstUI.FindChild("Tips_01");
            _tips.gameObject.SetActive(true);
            UIButton _btn = _tips.GetComponent<UIButton>();
            // 确认按钮
            EventDelegate.Set(_btn.onClick, () =>
            {
                HideNewbieGuide(_tips.gameObject);
            });
            yield return new WaitForEndOfFrame();
        }

        void HideNewbieGuide(GameObject _go)
        {
            PlayerPrefs.SetInt(NetWServer.Instance.CurrentRoomInfo.uNameID + "_NewGuide", 1);
            _go.SetActive(false);
        }

        #endregion

        #region DoubleHit
        /// <summary>
        /// Up to four combo sources found under AudioManger, and clips for counts 2 to 8 keyed by
        /// count.
        /// </summary>
        List<AudioSource> double_hit_audio_source = new List<AudioSource>();
        Dictionary<int, AudioClip> double_hit_clip_dic = new Dictionary<int, AudioClip>();
        /// <summary>
        /// Sounds play at counts 2, 6 and 10; 10 uses the clip for 8. The clips must have finished
        /// loading, since a missing key makes the dictionary indexer throw. With all sources busy
        /// no sound plays, but the seat animation always runs.
        /// </summary>
        public void DoubleHit(int _count)
        {
            // 音效
            if (_count == 2 || _count == 6 || _count == 10)
            {
                AudioClip _clip = _count > 8 ? double_hit_clip_dic[8] : double_hit_clip_dic[_count];
                for (int i = 0; i < double_hit_audio_source.Count; i++)
                {
                    AudioSource _audio_source = double_hit_audio_source[i];
                    if (!_audio_source.isPlaying)
                    {
                        _audio_source.volume = GameSet.GameMusicVolume;
                        _audio_source.PlayOneShot(_clip);
                        break;
                    }
                }
            }

            // 动画
            MyPlayerGroup.DoubleHit(_count);
        }

        /// <summary>
        /// Collects the existing KillAudio sources, then loads kill2 to kill8 one after another.
        /// </summary>
        IEnumerator LoadDoubleHitAudioCilp()
        {
            for (int i = 0; i < 4; i++)
            {
                Transform _tran = transform.FindChild("AudioManger/KillAudio" + (i + 1));
                if (_tran != null)
                {
                    double_hit_audio_source.Add(_tran.GetComponent<AudioSource>());
                }
            }
            // audioClip
            for (int i = 2; i <= 8; i++)
            {
                WWW AudioAssets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Audio/Game/kill" + i + ".u3d"));
                yield return AudioAssets;
                AssetBundle bundle = AudioAssets.assetBundle;
                AudioClip audioClip_kill = bundle.mainAsset as AudioClip;
                double_hit_clip_dic.Add(i, audioClip_kill);
                bundle.Unload(false);
                AudioAssets = null;
            }
        }
        #endregion


        /// <summary>
        /// Returns the loaded particle prefab by name, or null when the name was never loaded.
        /// </summary>
        public UnityEngine.GameObject GetParticleByName(string _name)
        {
            if (Dic_Assets_Particle.ContainsKey(_name))
            {
                return Dic_Assets_Particle[_name] as GameObject;
            }
            return null;
        }
        #region ShowMsgBox
        /// <summary>
        /// Reuses the message box when one exists; otherwise loads it.
        /// </summary>
        public void ShowBoxMsg(string msg)
        {
            if (UI_ShowBox == null)
            {
                StartCoroutine(CreateShowBox(msg));
            }
            else
            {

                UI_ShowBox.ShowBoxMsg(msg, () =>
                    {
                    }, false, false, false);
            }
        }

        bool is_loading_show_box;
        /// <summary>
        /// Only one load runs at a time. A message asked for while the box is loading is dropped.
        /// The new box takes the shared popup slot and the "Ngui" layer.
        /// </summary>
        IEnumerator CreateShowBox(string msg)
        {
            if (is_loading_show_box)
            {
                yield break;
            }
            is_loading_show_box = true;

            WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/NGUI/ShowMsgBox.u3d"));

            yield return assets;

            CurrentBoxObj = Instantiate(assets.assetBundle.mainAsset) as GameObject;
            CurrentBoxObj.transform.parent = this.Parent_SecondUI;
            CurrentBoxObj.transform.localPosition = Vector3.zero;
            CurrentBoxObj.transform.localScale = Vector3.one;
            NGUITools.SetLayer(CurrentBoxObj, LayerMask.NameToLayer("Ngui"));
            assets.assetBundle.Unload(false);
            UI_ShowBox = CurrentBoxObj.GetComponent<UIShowBox>();

            UI_ShowBox.ShowBoxMsg(msg, () =>
                {
                }, false, false, false);
            is_loading_show_box = false;
        }
        #endregion

        #endregion
        /// <summary>
        /// Touch input component, added on first registration and used by Send_LockFish and the
        /// touch handlers.
        /// </summary>
        Game_Fish.FishInputManager input_manager;
        #region Instance

        /// <summary>
        /// Shortcut to the game manager singleton, fetched on every use.
        /// </summary>
        public GameManager_40000104 m_GameManager
        {
            get
            {
                return GameManager_40000104.Instance;
            }
        }
        /// <summary>
        /// Clears the cached instance so a later lookup does not return a destroyed component.
        /// </summary>
        void OnDestroy()
        {
            myInstance = null;
        }
        /// <summary>
        /// Cached on first access by searching the scene, so it returns null when no such component
        /// exists.
        /// </summary>
        public static GameUIManager_40000104 Instance
        {
            get
            {
                if (myInstance == null)
                {
                    myInstance = FindObjectOfType(typeof(GameUIManager_40000104)) as GameUIManager_40000104;
                }
                return myInstance;
            }
        }
        private static GameUIManager_40000104 myInstance;

        #endregion
    }
}
