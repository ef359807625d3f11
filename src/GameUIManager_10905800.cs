/*
 * Drives the client screen of a round with twelve prize indices. It keeps the local and table-wide
 * bet arrays, the round state and the countdown, and turns server messages into UI, audio and
 * network requests. Start wires the buttons, then loads head textures and tower assets before
 * asking GameManager_10905800 to start delivering data. A round runs through NotyfyUserBet
 * (betting opens and the clock starts), then UpdateUserBetRsp for each bet change, then
 * OpenCutPrize or GameOpenPrize (betting locks, the wheel and tower animate, and finish callbacks
 * read mCurPrize), then GameAccounts, which records the result and resets mCurPrize. Popups and
 * banners are loaded lazily from asset bundles and reused afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GameUIManager_10905800 : MonoBehaviour
{
    public AudioSource Audio_GameBG;			//背景音效
    /// <summary>
    /// Pool of effect sources. PlayGameSound takes the first one that is not playing, so the array
    /// length caps how many effects can overlap.
    /// </summary>
    public AudioSource[] Audio_Game;		//当前音效
	public UIButton UIBtn_GameSet;			//游戏设置按钮
	public UIButton UIBtn_Super;			//超端按钮
	public UIButton UIBtn_Bank;				//银行按钮
	public UIButton UIBtn_Help;				//帮助按钮
	public UIButton UIBtn_ShowBet;			//下注展开按钮
	public UIButton UIBtn_HideBet;			//下注隐藏按钮
	public UIButton UIBtn_Exit;				//退出按钮
	public GameObject Obj_GameGroup;		//游戏界面
	public GameObject PanelSecond;			//弹出界面
	public UILabel Label_NickName;			//用户昵称
	public UILabel Label_Money;				//用户游戏币
    public UILabel Label_BetMoney;          //下注金币
	public UISprite Sprite_LevelIcon;		//用户等级
	/// <summary>
	/// Indexed by seat % 8, one head per seat. Only the eight seats of the local player's group of
	/// eight are shown.
	/// </summary>
	public UISLWHPlayer[] PlayerHead;		//用户列表
    [HideInInspector]
    public Texture[] mHeadTexture = new Texture[2];	//用户图像 0-男 1-女
    public UITurnCtrl MyTurn;		        //转盘
    public UITower MyTower;	                //动物塔
    private GameObject Obj_GameResult;			//游戏结算界面
	private GameObject Obj_GameNote;			//客户端提示界面
    private GameObject Obj_BoxMsg;				//提示信息界面
	private GameObject Obj_BeginBet;			//开始下注文字
	private GameObject Obj_BeginGame;			//开始游戏文字
	private GameObject Obj_GameSet;				//游戏设置界面
    [HideInInspector]
    public GameObject Obj_Font_XYFB;				//闲鱼翻倍文字
    [HideInInspector]
    public GameObject Obj_Font_DSY;				//大三元文字
    [HideInInspector]
    public GameObject Obj_Font_DSX;				//大四喜文字
    [HideInInspector]
    public int m_CurStation = GameConfig_10905800.GS_WAIT_BET;		    //当状态
    /// <summary>
    /// Whole seconds left on the countdown. ReduceTime lowers it by one each second.
    /// </summary>
    int ClockTime;								//时间
    public UILabel UILbl_TimeClock;				//游戏时间
    public UILabel UILbl_BetClock;              //下注时间

    [HideInInspector]
    public byte[] Base = new byte[GameConfig_10905800.BET_ZONE_COUNT];					//底分 赔率
    [HideInInspector]
    public int[] ChipsInfo = new int[GameConfig_10905800.CHIP_COUNT];					//下注筹码
    [HideInInspector]
    public long[] OldMyBet = new long[GameConfig_10905800.BET_ZONE_COUNT];				//上一次下注个区域下注信息
    [HideInInspector]
    public long[] CurMyBet = new long[GameConfig_10905800.BET_ZONE_COUNT];				//我的下注信息
    [HideInInspector]
    public long[] CurTotalBet = new long[GameConfig_10905800.BET_ZONE_COUNT];			//总注信息
    /// <summary>
    /// Twelve counters, one per prize index, overwritten as a whole by InserGameStatistics.
    /// </summary>
    public int[] m_PrizesCount = new int[12];				//动物统计
    public int m_CurGameCount;							//当前游戏总局数
    /// <summary>
    /// One entry per seat. OnUserNotInfo replaces the whole list, and successful bet changes patch
    /// it in place.
    /// </summary>
    private List<UserBetIterm> mListBetInfo = new List<UserBetIterm>();	//超端下注信息
    [HideInInspector]
    public bool mAuto;						            //是否续压

    private GameObject Obj_Help;						//帮助对象
    private GameObject Obj_bank;                        //银行对象
    public UIGameRecord UIRecord;						//游戏记录对象
    public UIGameBetPanel UIBetGroup;					//下注对象
    private UISuperManager SuperManager;				//超端对象
    private bool isDestroyLoadingFlag;

    /// <summary>
    /// Indexed directly by prize index 0–11. Row index / 3 picks the animal and column index % 3
    /// picks the color; for example, index 7 gives green_monkey.
    /// </summary>
    private string[] ResultAudio = new string[] { 
		"red_lion",   "green_lion","yellow_lion",
		"red_panda",  "green_panda", "yellow_panda",
		"red_monkey", "green_monkey","yellow_monkey",
		"red_rabbit", "green_rabbit", "yellow_rabbit"
	};

    /// <summary>
    /// Indexed by prize index / 3, in the same animal order as the rows of ResultAudio.
    /// </summary>
    private string[] AnimalSound = new string[] { 
		"Lion", "Panda", "Mokey", "Rabbit"
	};


    /// <summary>
    /// Indexed by chZXHIndex; only 0–2 are played.
    /// </summary>
    private string[] ZHXAudio = new string[] { 
		"Zhuang","He","Xian"
	};

    private string[] AnimalAudio = new string[] { 
		"Animal_lion", "Animal_panda", "Animal_monkey", "Animal_rabbit"
	};

    /// <summary>
    /// Indexed by prize index % 3, matching the column order of ResultAudio.
    /// </summary>
    private string[] ColorAudio = new string[] { 
		"Red", "Green", "Yellow"
	};

    /// <summary>
    /// Prize of the current round. OpenCutPrize and GameOpenPrize set it, the animation finish
    /// callbacks read it, and GameAccounts resets it to out-of-range values.
    /// </summary>
    private OpenPrise mCurPrize = new OpenPrise();

    void Start()
    {
        // Buttons, labels and the clock are set up synchronously. Asset loading continues in the
        // coroutine over later frames.
        Init();
        RefreshUserInfo();

        StartCoroutine(LoadReasourse());
    }

    /* 键盘-退出游戏 */
    void Update()
    {
        // Escape follows the same rule as the exit button. While the prize is being drawn and the
        // player has any stake, exit is refused with a note; otherwise a confirm box is shown.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (m_CurStation == GameConfig_10905800.GS_WAIT_PRISE)
            {
                long Money = 0;
                for (int i = 0; i < CurMyBet.Length; i++)
                {
                    Money += CurMyBet[i];
                }
                if (Money > 0)
                    ShowNoteMsg("亲，正在开奖中哦，请看看结果吧！",2f);
                else
                    ShowBoxMsg("确定要退出游戏？！", delegate { ExitGame(); }, false);
            }
            else
            {
                ShowBoxMsg("确定要退出游戏？！", delegate { ExitGame(); }, false);
            }
        }
    }

    /* 异步加载资源 */
    IEnumerator LoadReasourse()
    {
        // Each load is awaited in turn. GameBase_StartListenData runs only after all three finish,
        // so incoming data finds head textures and tower assets already loaded.
        yield return StartCoroutine(LoadHead());
        yield return StartCoroutine(MyTower.LoadTexture());
        yield return StartCoroutine(MyTower.LoadAnimal());
        GameManager_10905800.Instance.GameBase_StartListenData();
    }
    
	/* 异步加载资源 */
    IEnumerator LoadHead()
    {
        // Two separate bundles fill slots 0 and 1. A failed load leaves only its own slot null,
        // and the second load still runs.
        WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Image/Head/0_0.u3d"));
        yield return assets;
        if (null != assets.assetBundle)
        {
            mHeadTexture[0] = assets.assetBundle.mainAsset as Texture;
            // Unload(false) frees the bundle but keeps the Texture already taken from it.
            assets.assetBundle.Unload(false);
        }

        assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Image/Head/0_1.u3d"));
        yield return assets;
        if (null != assets.assetBundle)
        {
            mHeadTexture[1] = assets.assetBundle.mainAsset as Texture;
            assets.assetBundle.Unload(false);
        }
    }

    public void Init()
    {
        // The settings, bank, help and super buttons are null-checked. The show-bet, hide-bet and
        // exit buttons are used without a check, so they must be assigned.
        if (null != UIBtn_GameSet)
        {
            EventDelegate.Set(UIBtn_GameSet.onClick, OnGameSetBtnPress);
        }

        if (null != UIBtn_Bank)
        {
            EventDelegate.Set(UIBtn_Bank.onClick, OnBankPress);
        }

        if (null != UIBtn_Help)
        {
            EventDelegate.Set(UIBtn_Help.onClick, OnHelpPress);
        }

        EventDelegate.Set(UIBtn_ShowBet.onClick, OnShowBetBtnPress);
        EventDelegate.Set(UIBtn_HideBet.onClick, OnHideBetBtnPress);

        if (null != UIBtn_Super)
        {
            EventDelegate.Set(UIBtn_Super.onClick, OnSuperBtnPress);
            // The super button stays hidden until OnUserNotInfo or ShowGmButton turns it on.
            UIBtn_Super.gameObject.SetActive(false);
        }
            
        EventDelegate.Set(UIBtn_Exit.onClick, OnBtnExitPress);
        Label_BetMoney.text = "0";
        StopClock();
        // When the wheel reports that it has finished, OnZHXTurnFinish plays the sound for
        // mCurPrize.chZXHIndex.
        MyTurn.SetOnFinished(OnZHXTurnFinish);
    }

    /* 显示GM按钮 */
    public void ShowGmButton(bool bShow)
    {
        UIBtn_Super.gameObject.SetActive(bShow);
    }

    /* 更新用户列表 */
    public void UpdateUIPlayer(bool bShow, int nDeskNO, int nDeskStation)
    {
        // Seats are grouped in eights: seat / 8 is the group and seat % 8 is the head slot. The
        // update is dropped unless the changed seat is at the local player's desk and in the same
        // group. For example, local seat 11 and changed seat 14 are both in group 1, so head slot
        // 6 is updated.
        int iUserID = CommonBase._MyUserInfo.uiUserID;
        if (iUserID <= 0)
        {
            Debug.LogError("用户ID为空，不能更新用户信息！！！");
            return;
        }

        List<SUserBaseInfo> listUserInfo = NetWServer.Instance.RoomUserList;
        int iMyDeskNO = CommonBase._MyUserInfo.iDeskNO;
        int iMyDeskStation = CommonBase._MyUserInfo.iDeskStation;

        if (nDeskNO != iMyDeskNO || (iMyDeskStation / 8) != (nDeskStation / 8))
        {
            Debug.LogError("不能更新用户信息！！！ nDeskNO=" + nDeskNO + " iMyDeskNO=" + iMyDeskNO + " iMyDeskIndex=" + iMyDeskStation + " nDeskStation=" + nDeskStation);
            return;
        }

        for (int i = 0; i < listUserInfo.Count; i++)
        {
            SUserBaseInfo myInfo = listUserInfo[i];
            if (myInfo == null || myInfo.iDeskNO != iMyDeskNO)
                continue;

            // The changed seat uses the caller's bShow. Every other seat in the same group at this
            // desk is set visible.
            if (nDeskStation == myInfo.iDeskStation)
            {
                PlayerHead[myInfo.iDeskStation % 8].UpdateUIPlayer(bShow, myInfo, mHeadTexture);
            }
            else if (iMyDeskStation < 8 && myInfo.iDeskStation < 8)
            {
                PlayerHead[myInfo.iDeskStation % 8].UpdateUIPlayer(true, myInfo, mHeadTexture);
            }
            else if ((iMyDeskStation / 8) == (myInfo.iDeskStation / 8))
            {
                PlayerHead[myInfo.iDeskStation % 8].UpdateUIPlayer(true, myInfo, mHeadTexture);
            }
        }
    }

    /* 刷新用户信息 */
    public void RefreshUserInfo()
    {
        // Nothing is drawn until a user id has been assigned.
        if (GameManager_10905800.Instance.MyUserInfo.uiUserID <= 0)
            return;

        if (null != Label_NickName)
        {
            Label_NickName.text = GameManager_10905800.Instance.MyUserInfo.szNickName;
        }

        if (null != Label_Money)
        {
            Label_Money.text = GameManager_10905800.Instance.MyUserInfo.iMoney.ToString();
        }
        Debug.LogError("RefreshUserInfo " + Label_Money.text);
        UIBetGroup.UpdateChipBtnStatus();
    }

	/* 播放游戏音效 */
    public void PlayGameSound(string audioPath)
    {
        AudioSource audioSource = null;
        // The first idle source is used. If every source is playing, the sound is dropped and only
        // logged.
        for (int i = 0; i < Audio_Game.Length; i++)
        {
            if (!Audio_Game[i].isPlaying)
            {
                audioSource = Audio_Game[i];
                break;
            }
        }

        if (null != audioSource)
        {
            StartCoroutine(PlayMusic(audioSource, audioPath, GameSet.GameMusicVolume));
        }
        else
        {
            Debug.Log("没有声音！！！" + audioPath);
        }
    }

    /* 播放声效 */
    public void PlayBackgroundMusic(string audioPath)
    {
        // The single background source is reused, so the new clip replaces the current one once
        // its bundle has loaded.
        StartCoroutine(PlayMusic(Audio_GameBG, audioPath, GameSet.BGMusicVolume));
    }

    /* 异步加载音乐 */
    private IEnumerator PlayMusic(AudioSource Audio, string audioPath, float Volume)
    {
        // Each clip lives in its own bundle under /Audio/. Loop is forced off, so background
        // tracks also play only once.
        WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Audio/" + audioPath + ".u3d"));
        yield return assets;
        if (null != assets.assetBundle && null != assets.assetBundle.mainAsset)
        {
            AudioClip audioClip = assets.assetBundle.mainAsset as AudioClip;
            Audio.clip = audioClip;
            Audio.volume = Volume;
            Audio.loop = false;
            Audio.Play();
            assets.assetBundle.Unload(false);
        }
        else
        {
            Debug.LogError("音乐错误：" + CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Audio/" + audioPath + ".u3d"));
        }
    }

    /* 停止背景音效 */
    public void StopBackgroundMusic()
    {
        Audio_GameBG.loop = false;
        Audio_GameBG.Stop();
    }

    /* 停止游戏音效 */
    public void StopGameSound()
    {
        for (int i = 0; i < Audio_Game.Length; i++)
        {
            Audio_Game[i].Stop();
        }
    }

    /* 显示提示框 */
    public void ShowBoxMsg(string msg, NGUIButtonEvent.ButtonEvent confirmEvent, bool isOnlyConfirm)
    {
        // The box prefab is loaded on first use and then reused. Both paths apply the message and
        // the confirm callback.
        if (Obj_BoxMsg == null)
        {
            StartCoroutine(LoadShowBox(msg, confirmEvent, isOnlyConfirm));
        }
        else
        {
            Obj_BoxMsg.GetComponent<UIShowBox>().ShowBoxMsg(msg, confirmEvent, isOnlyConfirm);
            Obj_BoxMsg.SetActive(true);
        }        
    }

    /* 异步加载提示窗口 */
    IEnumerator LoadShowBox(string msg, NGUIButtonEvent.ButtonEvent confirmEvent, bool isOnlyConfirm)
    {
        WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/NGUI/ShowMsgBox.u3d"));
        yield return assets;
        if (null != assets.assetBundle)
        {
            Obj_BoxMsg = Instantiate(assets.assetBundle.mainAsset) as GameObject;
            // Parented under PanelSecond with identity local position and scale, so the popup is
            // laid out in that panel's space.
            Obj_BoxMsg.transform.parent = PanelSecond.transform;
            Obj_BoxMsg.transform.localPosition = Vector3.zero;
            Obj_BoxMsg.transform.localScale = Vector3.one;
            Obj_BoxMsg.GetComponent<UIShowBox>().ShowBoxMsg(msg, confirmEvent, isOnlyConfirm);
            Obj_BoxMsg.SetActive(true);
            assets.assetBundle.Unload(false);
        }
        else
        {
            Debug.LogError("加载LoadShowBox 失败！！！");
        }
    }

    /* 更新窗口声音 */
    public void UpdateVolume()
    {
        // Applies the current settings to sources that are already playing. PlayMusic also applies
        // them to each new clip.
        Audio_GameBG.volume = GameSet.BGMusicVolume;
        for (int i = 0; i < Audio_Game.Length; i++)
        {
            Audio_Game[i].volume = GameSet.GameMusicVolume;
        }
    }

	/* 游戏状态信息 */
    public void SetGameStation(byte[] mainMsg)
    {
        // The message starts with a GameStation struct, and what follows depends on bStation.
        // Waiting for bets adds one UserChangeBet. Waiting for the prize adds a UserChangeBet plus
        // an OpenPrise. Accounts adds a UserChangeBet plus a GameAccounts.
        int nStructLength = DataParse.GetStructLength<GameStation>();
        byte[] buf = new byte[nStructLength];
        Array.Copy(mainMsg, 0, buf, 0, nStructLength);
        GameStation gamestation = DataParse.BytesToStruct<GameStation>(buf);

		// Base, chips, records and tower are applied before the tail is checked. They stay updated
		// even when a length check below fails and returns.
		m_CurStation = gamestation.bStation;
        Array.Copy(gamestation.byBase, Base, Base.Length);
        UIBetGroup.UpdateBase();

        Array.Copy(gamestation.Chips, ChipsInfo, ChipsInfo.Length);
        UIBetGroup.UpdateChipBtnStatus();

        List<RecordIterm> listRecord = new List<RecordIterm>();
        if (gamestation.stRecord != null && listRecord != null)
        {
            // Only the first byRecordCount entries of stRecord are used.
            for (int i = 0; i < gamestation.byRecordCount; i++)
            {
                listRecord.Add(gamestation.stRecord[i]);
            }
            UIRecord.Init(listRecord);
        }

        MyTower.ResetAnimalAndColor(gamestation.byAnimal, gamestation.byColor);

        /* 重置倒计时 */
        StopClock();
        if (m_CurStation == GameConfig_10905800.GS_WAIT_BET) /*游戏等待下注状态*/
        {
            // iLeaveTime is in milliseconds and is truncated to whole seconds; for example, 15500
            // gives a 15-second clock.
            StartClock(gamestation.iLeaveTime / 1000);

            // The tail after GameStation must be exactly one UserChangeBet. On a mismatch the
            // sizes are logged and the bet part and bet panel are skipped.
            int nChangBetLen = mainMsg.Length - nStructLength;
            if (nChangBetLen != DataParse.GetStructLength<UserChangeBet>())
            {
                Debug.LogError("GS_WAIT_BET ERROR!  nChangBetLen:" + nChangBetLen + " UserChangeBet Len: " + DataParse.GetStructLength<UserChangeBet>());
                return;
            }

            byte[] ChangeBetBuf = new byte[nChangBetLen];
            Array.Copy(mainMsg, nStructLength, ChangeBetBuf, 0, nChangBetLen);
            UserChangeBet ChangeBet = DataParse.BytesToStruct<UserChangeBet>(ChangeBetBuf);
            // The bet data is replayed through the same path used for live bet changes, which
            // rebuilds CurMyBet, CurTotalBet and the labels.
            UpdateUserBetRsp(ChangeBet);

            UIBetGroup.UpdateBetBtnStatus(true);
            UIBetGroup.ShowBetGroup();
        }
        else if (m_CurStation == GameConfig_10905800.GS_WAIT_PRISE) /*游戏等待开奖状态*/
        {
            int nUserChangeSize = DataParse.GetStructLength<UserChangeBet>();
            int nOpenPrise = DataParse.GetStructLength<OpenPrise>();
            if (mainMsg.Length - nStructLength != nUserChangeSize + nOpenPrise)
            {
                Debug.LogError("GS_WAIT_PRISE ERROR!  nPriseLen:" + (mainMsg.Length - nStructLength) + " UserChangeBet Len: " + nUserChangeSize + " OpenPrise:" + nOpenPrise);
                return;
            }

            byte[] ChangeBetBuf = new byte[nUserChangeSize];
            Array.Copy(mainMsg, nStructLength, ChangeBetBuf, 0, nUserChangeSize);
            UserChangeBet ChangeBet = DataParse.BytesToStruct<UserChangeBet>(ChangeBetBuf);
            UpdateUserBetRsp(ChangeBet);
            // Moves the read offset past the bet block to where the OpenPrise block starts.
            nStructLength += nUserChangeSize;

            byte[] OpenPriseBuf = new byte[nOpenPrise];
            Array.Copy(mainMsg, nStructLength, OpenPriseBuf, 0, nOpenPrise);
        }
        else if (m_CurStation == GameConfig_10905800.GS_WAIT_ACCOUNTS) /*游戏结算状态*/
        {
            int nUserChangeSize = DataParse.GetStructLength<UserChangeBet>();
            int nAccounts = DataParse.GetStructLength<GameAccounts>();
            if (mainMsg.Length - nStructLength != nUserChangeSize + nAccounts)
            {
                Debug.LogError("GS_WAIT_ACCOUNTS ERROR!  nAccounts: " + (mainMsg.Length - nStructLength) + " UserChangeBet Len: " + nUserChangeSize + " GameAccounts :" + nAccounts);
                return;
            }

            byte[] ChangeBetBuf = new byte[nUserChangeSize];
            Array.Copy(mainMsg, nStructLength, ChangeBetBuf, 0, nUserChangeSize);
            UserChangeBet ChangeBet = DataParse.BytesToStruct<UserChangeBet>(ChangeBetBuf);
            UpdateUserBetRsp(ChangeBet);
            // Moves the read offset past the bet block to where the GameAccounts block starts.
            nStructLength += nUserChangeSize;

            byte[] GameAccountsBuf = new byte[nAccounts];
            Array.Copy(mainMsg, nStructLength, GameAccountsBuf, 0, nAccounts);
            GameAccounts Accounts = DataParse.BytesToStruct<GameAccounts>(GameAccountsBuf);
        }
    }

	/* 转盘动画结束事件 */
    public void OnTurnFinish()
    {
        // Expects chPriseIndex in 0–11. index / 3 selects one of the four animal sounds; for
        // example, 10 gives Animal_rabbit.
        UIBetGroup.BtnFlash(mCurPrize);

        int type = mCurPrize.chPriseIndex / 3;
        PlayGameSound(AnimalAudio[type]);

        StopBackgroundMusic();
        PlayBackgroundMusic("animal_move");
    }

	/* 动物动画结束事件 */
    public void OnTowerTurnFinish()
    {
        // This range check means that a callback arriving after GameAccounts, which sets the index
        // to 0xff, plays nothing.
        if (0 <= mCurPrize.chPriseIndex && mCurPrize.chPriseIndex < 12)
        {
            // index % 3 picks the color; for example, 4 gives Green.
            int type = mCurPrize.chPriseIndex % 3;
            PlayGameSound(ColorAudio[type]);
        }
    }

	/* 转盘动画结束事件 */
    public void OnZHXTurnFinish()
    {
        // Out-of-range values, including the 0xff set by GameAccounts, play no sound.
        int index = mCurPrize.chZXHIndex;
        if (0 <= index && index < 3)
        {
            PlayGameSound(ZHXAudio[index]);
        }
    }

	/* 动物动画结束事件 */
    public void OnAnimalTurnFinush()
    {
        StartCoroutine(PlayAnimalTurnFinushMusic());
    }

    public IEnumerator PlayAnimalTurnFinushMusic()
    {
        // Plays the combined animal-and-color call first, then the animal's own sound 0.8 s later.
        // For example, index 2 plays yellow_lion and then Lion.
        int PrizeIndex = mCurPrize.chPriseIndex;
        if (0 <= PrizeIndex && PrizeIndex < 12)
        {
            int animaltype = PrizeIndex / 3;
            PlayGameSound(ResultAudio[PrizeIndex]);
            yield return new WaitForSeconds(0.8f);
            PlayGameSound(AnimalSound[animaltype]);
        }
    }

	/* 获取当前用户下注金额 */
    public long UserBetMoney()
    {
        // Sum of the local stake over all zones; it is zero before any bet.
        long CurBetMoney = 0;
        for (int i = 0; i < CurMyBet.Length; i++ )
        {
            CurBetMoney += CurMyBet[i];
        }
        return CurBetMoney;
    }

	/* 下注通知开始 */
    public void NotyfyUserBet(NoteUserBet Note)
    {
        // Starts a betting phase. Local and total bets are cleared, but OldMyBet is kept for
        // continued betting.
        m_CurStation = Note.bStation;

        StopGameSound();
        Array.Clear(CurMyBet, 0, CurMyBet.Length);
        Array.Clear(CurTotalBet, 0, CurTotalBet.Length);
        Array.Copy(Note.Base, Base, Base.Length);
        Array.Copy(Note.Chips, ChipsInfo, ChipsInfo.Length);
        Label_BetMoney.text = "0";
        PlayBetBegin();

        PlayBackgroundMusic("wait");
        // Note.nLeave is in milliseconds, and the clock takes whole seconds.
        StartClock(Note.nLeave / 1000);

        if (null != Obj_GameResult)
        {
            Obj_GameResult.SetActive(false);
        }

        UIBetGroup.Init();
        UIBetGroup.UpdateBetBtnStatus(true);
        UIBetGroup.ShowBetGroup();
        MyTower.NotyfyUserBet(Note);

        // Clears the bet effect on the eight heads of the local player's group. For example, seat
        // 11 is in group 1, so j runs from 8 to 15 and touches head slots 0–7.
        if (CommonBase._MyUserInfo.uiUserID > 0)
        {
            int iMyStation = CommonBase._MyUserInfo.iDeskStation;
            int nperDeskCount = 8;
            int startIndex = iMyStation / nperDeskCount;
            int endIndex = startIndex * nperDeskCount;
            for (int i = (startIndex + 1) * nperDeskCount, j = endIndex; j < i; j++)
            {
                PlayerHead[j % nperDeskCount].PlayEffect(false);
            }
        }

        // In auto mode, the previous round's OldMyBet is resent as soon as betting opens.
        if (mAuto)
        {
            OnContinueBetBtnPress();
        }
    }

	/* 更新用户下注信息回复 */
    public void UpdateUserBetRsp(UserChangeBet ChangeBet)
    {
        // Result notes and changes to CurMyBet apply only when the message is for the local seat.
        // Other seats' messages update only the totals and the super list.
        if (GameManager_10905800.Instance.MyUserInfo.iDeskStation == ChangeBet.nDeskStation)
        {
            if (ChangeBet.nResult == 1)
            {
                ShowNoteMsg("下注失败，身上的游戏币不够！", 2.0f);
            }
            else if (ChangeBet.nResult == 2)
            {
                ShowNoteMsg("下注失败，超过了游戏限制！", 2.0f);   
            }
			else if (ChangeBet.nResult == 0) 
			{
				// An nType of 0 or more is a delta to one zone, and a negative amount is a
				// withdrawal. A negative nType carries full per-zone arrays that replace the local
				// ones.
				if (0 <= ChangeBet.nType)
				{
					CurMyBet[ChangeBet.nType] += ChangeBet.nUserChangMoney;
                    // The bet sound plays only for additions, not for withdrawals.
                    if (0 < ChangeBet.nUserChangMoney)
                    {
                        PlayGameSound("bet");
                    }
				}
				else 
				{
					Array.Copy(ChangeBet.MyBet, CurMyBet, CurMyBet.Length);
				}

			    // The shown balance is the stored money minus the current stake; MyUserInfo.iMoney
			    // itself is not changed. For example, 1000 with bets of 100 and 50 shows 150
			    // staked and 850 left.
			    int BetMoney = 0;
                for (int i = 0; i < CurMyBet.Length; i++)
                {
                    BetMoney += (int)CurMyBet[i];
                }
				Label_BetMoney.text = BetMoney.ToString();
				
				int Money = (int)GameManager_10905800.Instance.MyUserInfo.iMoney;
				Money -= BetMoney;
				Label_Money.text = Money.ToString();
			}
        };

        // Totals are updated for every seat and for every result code, failed ones included.
        if (0 <= ChangeBet.nType)
        {
            CurTotalBet[ChangeBet.nType] += ChangeBet.nUserChangMoney;
        }
        else
        {
            Array.Copy(ChangeBet.TotalBet, CurTotalBet, CurTotalBet.Length);
        }

        UIBetGroup.UpdateUIUserBet();
		// The per-seat super list is patched only for successful changes, then pushed to the super
		// panel if that panel is open.
		if (ChangeBet.nResult == 0) 
		{
			for (int i = 0; i < mListBetInfo.Count; i++) 
			{
				if(ChangeBet.nDeskStation == mListBetInfo[i].mDeskStation)
				{
					if (0 <= ChangeBet.nType)
					{
						mListBetInfo[i].mUserBet[ChangeBet.nType] += ChangeBet.nUserChangMoney;
					}
					else 
					{
						for (int j = 0; j < ChangeBet.MyBet.Length; j++)
						{
							mListBetInfo[i].mUserBet[j] = (int)ChangeBet.MyBet[j];
						}
					}
					// Only the first entry with this seat is updated.
					break;
				}
			}
		
			if (null != SuperManager && SuperManager.gameObject.activeInHierarchy)
			{
				SuperManager.UpdateIterm(mListBetInfo);
			}
		}
    }

	/* 用户下注 */
    public void OnUserBet(int nIndex, int nMoney)
    {
        // Local checks before sending. Betting must be open, and a withdrawal (negative nMoney)
        // cannot exceed that zone's stake; for example, 50 staked and nMoney -100 is dropped.
        if (m_CurStation != GameConfig_10905800.GS_WAIT_BET)
            return;

        if (nMoney < 0 && CurMyBet[nIndex] < -nMoney)
            return;

        UserBetReq BetData = new UserBetReq();
        BetData.nDeskStation = GameManager_10905800.Instance.MyUserInfo.iDeskStation;
        BetData.nBetIndex = nIndex;
        BetData.nMoney = nMoney;
        GameManager_10905800.Instance.SendGameData<UserBetReq>(BetData, GameConfig_10905800.MDM_GM_GAME_NOTIFY, GameConfig_10905800.ASS_GM_USER_BET);
    }

	/* 服务器通知开奖 */
    public void OpenCutPrize(OpenPrise Prise)
    {
        // Snapshots the stake for continued betting, locks betting and starts the wheel and tower
        // at once. Unlike GameOpenPrize, it shows no banners and leaves m_CurStation unchanged.
        mCurPrize = Prise; 
        Array.Copy(CurMyBet, OldMyBet, OldMyBet.Length);
        UIBetGroup.HideBetGroup();
        UIBetGroup.UpdateBetBtnStatus(false);
        StopClock();
        MyTurn.GameOpenPrize(mCurPrize);
        MyTower.GameOpenPrize(mCurPrize);
        // The draw track plays only when neither special light is set. Play_Font_DSY and
        // Play_Font_DSX start their own tracks instead.
        if (mCurPrize.nAnimalLight < 0 && mCurPrize.nColorLight < 0)
        {
            PlayBackgroundMusic("draw");
        }
    }

    /* 游戏开始开奖 */
    public void GameOpenPrize(OpenPrise Prise)
    {
        mCurPrize = Prise;
        Array.Copy(CurMyBet, OldMyBet, OldMyBet.Length);
        UIBetGroup.HideBetGroup();
        UIBetGroup.UpdateBetBtnStatus(false);
        StopClock();
        // The state is set before the coroutine starts, so OpenPrize's later check sees this value
        // unless another message changes it during the waits.
        m_CurStation = Prise.bStation;
        StartCoroutine(OpenPrize());
    }

    /* 开奖 */
    public IEnumerator OpenPrize()
    {
        // Closes the bank panel, if one was loaded, before the draw plays.
        if (null != Obj_bank)
        {
            Obj_bank.GetComponent<UIGameBank>().OnBtnClosePress();
        }

        PlayGameBegin();
        // Each banner's wait is taken off iLeaveTime, so it tracks the time left for the
        // animations. For example, 10000 ms with the multiplier banner and one light leaves 10000
        // − 2000 − 2500 − 2500 = 3000 ms.
        mCurPrize.iLeaveTime -= 2000;
        yield return new WaitForSeconds(2.0f);
        if (1 < mCurPrize.nChunYuBase)
        {
            // Its value picks the banner's digit sprite.
            Play_Font_XYFB(mCurPrize.nChunYuBase);
            mCurPrize.iLeaveTime -= 2500;
            yield return new WaitForSeconds(2.5f);
        }
        if (0 <= mCurPrize.nAnimalLight)
        {
            Play_Font_DSY();
            mCurPrize.iLeaveTime -= 2500;
            yield return new WaitForSeconds(2.5f);
        }
        if (0 <= mCurPrize.nColorLight)
        {
            Play_Font_DSX();
            mCurPrize.iLeaveTime -= 2500;
            yield return new WaitForSeconds(2.5f);
        }

        // The state is checked again because it may have changed during up to 9.5 s of banners.
        if (m_CurStation == GameConfig_10905800.GS_WAIT_PRISE)
        {
            MyTurn.GameOpenPrize(mCurPrize);
            // With about 1.5 s or less left, the tower starts directly; otherwise its coroutine
            // variant is used. For example, 3000 ms gives 3, which takes the coroutine path.
            if (mCurPrize.iLeaveTime / 1000 <= 1.5)
            {
                MyTower.GameOpenPrize(mCurPrize);
            }
            else
            {
                StartCoroutine(MyTower.GameOpenPrize1(mCurPrize));
            }

            if (mCurPrize.nAnimalLight < 0 && mCurPrize.nColorLight < 0)
            {
                PlayBackgroundMusic("draw");
            }
        }
    }

	/* 游戏结算 */
    public void GameAccounts(GameAccounts Accounts)
    {
        UIBetGroup.HideBetGroup();
        m_CurStation = Accounts.bStation;

        // Row and column are computed before the range check. An index outside 0–11 leaves the bet
        // group hidden and the state set, but skips everything below.
        int index = Accounts.chPriseIndex;
        int row = index / 3;
        int col = index % 3;
        if (index < 0 || index >= 12)
        {
            return;
        }

        // Only one flag is kept per record, in priority order: multiplier (1), then animal light
        // (2), then color light (3). 0 means none of them.
        int flag = 0;
        if (Accounts.nChunYuBase > 1)
            flag = 1;
        else if(Accounts.nAnimalLight >= 0)
            flag = 2;
        else if(Accounts.nColorLight >= 0)
            flag = 3;         

        // For example, index 8 records row 2, column 2.
        RecordIterm record = new RecordIterm(row, col, Accounts.chZXHIndex,flag);
        UIRecord.InsertRecordIterm(record);
        UIBetGroup.UpdateUIUserBet();
        // The server's balance replaces the local one before RefreshUserInfo redraws the labels
        // and chip buttons.
        GameManager_10905800.Instance.MyUserInfo.iMoney = Accounts.nUserMoney;
        RefreshUserInfo();
        
        if (null == Obj_GameResult)
        {
            // The first result loads the panel asynchronously, and later results reuse it. Base
            // and CurMyBet are passed by ref.
            StartCoroutine(LoadGameResultObj(Accounts, Base, CurMyBet, Accounts.nPoint));
        }
        else
        {
            Obj_GameResult.GetComponent<UISLWHResult>().Init(Accounts, ref Base, ref CurMyBet, Accounts.nPoint);
            Obj_GameResult.SetActive(true);
        }
        MyTower.GameAccounts(Accounts);      

        PlayBackgroundMusic("payout");

        if (Accounts.nAnimalLight >= 0)
        {
            // The win sound follows the row order of AnimalSound: 0 is lion, 1 panda, 2 monkey,
            // and any other row rabbit.
            if (0 == row)
                PlayGameSound("win_lion");
            else if (1 == row)
                PlayGameSound("win_panda");
            else if (2 == row)
                PlayGameSound("win_monkey");
            else
                PlayGameSound("win_rabbit");

        }
        // Resets to out-of-range indices so that late finish callbacks fail their range checks and
        // play nothing. The multiplier goes back to 1 and both lights to -1.
        mCurPrize.chPriseIndex = 0xff;
        mCurPrize.chZXHIndex = 0xff;
        mCurPrize.nChunYuBase = 1;
        mCurPrize.nAnimalLight = -1;
        mCurPrize.nColorLight = -1;
    }

    /* 统计 */
    public void InserGameStatistics(GameStatistics gamestatistics)
    {
        // Copies exactly 12 counts, so the incoming array must hold at least 12.
        for (int i = 0; i < 12; i++)
        {
            m_PrizesCount[i] = gamestatistics.m_PrizesCount[i];
        }
        m_CurGameCount = gamestatistics.m_CurGameCount;
    }
    
    /* 闲鱼翻倍提示 */
    public void Play_Font_XYFB(int nBase)
    {
        // The first call loads and plays the banner with nBase passed as text; later calls replay
        // the cached one. The sprite name is "Base_0" + nBase; for example, 2 gives Base_02.
        if (null == Obj_Font_XYFB)
        {
            StartCoroutine(LoadGameObj("Font_XYFB",nBase.ToString()));
        }
        else
        {
            Obj_Font_XYFB.SetActive(true);
            Obj_Font_XYFB.transform.FindChild("Base").gameObject.GetComponent<UISprite>().spriteName = "Base_0" + nBase;
            PlayGameSound("lightning");
            UISpriteAnimation xyfbAnimation = Obj_Font_XYFB.GetComponent<UISpriteAnimation>();
            xyfbAnimation.enabled = true;
            xyfbAnimation.ResetToBeginning();
            xyfbAnimation.Play();

            TweenAlpha xyfbAlphatween = Obj_Font_XYFB.GetComponent<TweenAlpha>();
            // EventDelegate.Set replaces earlier handlers, so replays do not stack hide callbacks.
            // The end of the alpha tween hides the banner.
            EventDelegate.Set(xyfbAlphatween.onFinished, Stop_Font_XYFB);
            xyfbAlphatween.enabled = true;
            xyfbAlphatween.ResetToBeginning();
        }
    }

    public void Stop_Font_XYFB()
    {
        if (null != Obj_Font_XYFB)
        {
            Obj_Font_XYFB.SetActive(false);
        }
    }

    /* 大三元提示 */
    public void Play_Font_DSY()
    {
        if (null == Obj_Font_DSY)
        {
            StartCoroutine(LoadGameObj("Font_DSY"));
        }
        else
        {
            Obj_Font_DSY.SetActive(true);
            UISpriteAnimation dsyAnimation = Obj_Font_DSY.GetComponent<UISpriteAnimation>();
            dsyAnimation.enabled = true;
            dsyAnimation.ResetToBeginning();
            dsyAnimation.Play();

            TweenAlpha dsyAlphatween = Obj_Font_DSY.GetComponent<TweenAlpha>();
            EventDelegate.Set(dsyAlphatween.onFinished, Stop_Font_DSY);
            dsyAlphatween.enabled = true;
            dsyAlphatween.ResetToBeginning();
        }

        // The bigthree track plays on both the load path and the reuse path.
        PlayBackgroundMusic("bigthree");
    }

    public void Stop_Font_DSY()
    {
        if (null != Obj_Font_DSY)
        {
            Obj_Font_DSY.SetActive(false);
        }
    }

    /* 大四喜提示 */
    public void Play_Font_DSX()
    {
        if (null == Obj_Font_DSX)
        {
            StartCoroutine(LoadGameObj("Font_DSX"));           
        }
        else
        {
            Obj_Font_DSX.SetActive(true);
            UISpriteAnimation dsyAnimation = Obj_Font_DSX.GetComponent<UISpriteAnimation>();
            dsyAnimation.enabled = true;
            dsyAnimation.ResetToBeginning();
            dsyAnimation.Play();
            TweenAlpha dsyAlphatween = Obj_Font_DSX.GetComponent<TweenAlpha>();
            EventDelegate.Set(dsyAlphatween.onFinished, Stop_Font_DSX);
            dsyAlphatween.enabled = true;
            dsyAlphatween.ResetToBeginning();
        }
        // The bigfour track plays on both the load path and the reuse path.
        PlayBackgroundMusic("bigfour");
    }

    public void Stop_Font_DSX()
    {
        if (null != Obj_Font_DSX)
        {
            Obj_Font_DSX.SetActive(false);
        }
    }

    /* 游戏开始 */
    public void PlayGameBegin()
    {
        if (null == Obj_BeginGame)
        {
            StartCoroutine(LoadGameObj("Game_Note_Start"));            
        }
        else
        {
            Obj_BeginGame.SetActive(true);
            TweenAlpha tween = Obj_BeginGame.GetComponent<TweenAlpha>();
            tween.enabled = true;
            // Re-registers StopGameBegin so the text hides when the fade ends.
            tween.SetOnFinished(StopGameBegin);
            tween.ResetToBeginning();
        }
    }

    public void StopGameBegin()
    {
        if (null != Obj_BeginGame)
        {
            Obj_BeginGame.SetActive(false);
        }
    }

    /* 下注开始 */
    public void PlayBetBegin()
    {
        if (null == Obj_BeginBet)
        {
            StartCoroutine(LoadGameObj("Game_Note_Yafen"));            
        }
        else
        {
            Obj_BeginBet.SetActive(true);
            TweenAlpha tween = Obj_BeginBet.GetComponent<TweenAlpha>();
            tween.enabled = true;
            tween.SetOnFinished(StopBetBegin);
            tween.ResetToBeginning();
        }
        
        // The start sound plays even while the prefab is still loading.
        PlayGameSound("start_bet");
    }

    public void StopBetBegin()
    {
        if (null != Obj_BeginBet)
        {
            Obj_BeginBet.SetActive(false);
        }
    }

    /* 开始倒计时 */
    public void StartClock(int time)
    {
        // Both labels show the value padded to two digits, for example 7 as 07. Any pending
        // ReduceTime is cancelled first, so only one countdown chain runs. A time of zero or less
        // shows the value but does not show the clock.
        ClockTime = time;
        UILbl_TimeClock.text = ClockTime.ToString().PadLeft(2, '0');
        UILbl_BetClock.text = ClockTime.ToString().PadLeft(2, '0');

        CancelInvoke("ReduceTime");
        if (0 < time)
        {
            UILbl_TimeClock.gameObject.SetActive(true);
            Invoke("ReduceTime", 1.0f);
        }
    }

    /*  每秒倒计时 -1 */
    private void ReduceTime()
    {
        // Each call lowers the count and reschedules itself one second later. The countdown sound
        // plays on every tick at 5 or below, the final 0 included. For example, starting from 3,
        // the ticks show 02, 01, then 00, and StopClock is scheduled one second later.
        ClockTime--;
        if (ClockTime <= 5)
        {
            PlayGameSound("countdown");
        }

        if (0 < ClockTime)
        {
            UILbl_TimeClock.text = ClockTime.ToString().PadLeft(2, '0');
            UILbl_BetClock.text = ClockTime.ToString().PadLeft(2, '0');
            Invoke("ReduceTime", 1.0f);
        }
        else
        {
            // Clamps the count so the labels never show a negative value.
            ClockTime = 0;
            UILbl_TimeClock.text = ClockTime.ToString().PadLeft(2, '0');
            UILbl_BetClock.text = ClockTime.ToString().PadLeft(2, '0');
            Invoke("StopClock", 1.0f);
        }
    }

    /* 停止倒计时 */
    public void StopClock()
    {
        // Hides only the main clock. The bet clock stays visible and shows 00.
        CancelInvoke("ReduceTime");
        UILbl_TimeClock.gameObject.SetActive(false);
        UILbl_BetClock.text = "00";
    }

    /* 续压 */
    public void OnContinueBetBtnPress()
    {
        // Resends the previous round's stake from OldMyBet as one request carrying the full
        // per-zone array. Nothing is sent when no zone holds a positive amount.
        if (m_CurStation != GameConfig_10905800.GS_WAIT_BET)
        {
            Debug.LogError("续押状态不对！");
            return;
        }

        bool Flag = false;
        for (int i = 0; i < OldMyBet.Length; i++)
        {
            if (OldMyBet[i] > 0)
            {
                Flag = true;
                break;
            }
        }

        if (!Flag)
            return;

        UserContinueBetReq BetData = new UserContinueBetReq(0);
        BetData.nDeskStation = GameManager_10905800.Instance.MyUserInfo.iDeskStation;
        Array.Copy(OldMyBet, BetData.MyBet, OldMyBet.Length);
        GameManager_10905800.Instance.SendGameData<UserContinueBetReq>(BetData, GameConfig_10905800.MDM_GM_GAME_NOTIFY, GameConfig_10905800.ASS_GM_CONTINUE_BET);
    }

    /* 自动续压 */
    public void OnAutoBetPress()
    {
        if (m_CurStation != GameConfig_10905800.GS_WAIT_BET)
            return;

        // Requires a current stake. With none, auto mode is cancelled in the bet panel and a note
        // is shown; otherwise the current stake is sent as a continue request.
        bool Flag = false;
        for (int i = 0; i < CurMyBet.Length; i++)
        {
            if (CurMyBet[i] > 0)
            {
                Flag = true;
                break;
            }
        }

        if (!Flag)
        {
			UIBetGroup.OnCancelAutoPress();
            ShowNoteMsg("请先下注！", 2.0f);
            return;
        }

        UserContinueBetReq BetData = new UserContinueBetReq(0);
        BetData.nDeskStation = GameManager_10905800.Instance.MyUserInfo.iDeskStation;
        Array.Copy(CurMyBet, BetData.MyBet, CurMyBet.Length);
        GameManager_10905800.Instance.SendGameData<UserContinueBetReq>(BetData, GameConfig_10905800.MDM_GM_GAME_NOTIFY, GameConfig_10905800.ASS_GM_CONTINUE_BET);
    }

    /* 取消下注 */
    public void OnCancelBetBtnPress()
    {
        if (m_CurStation != GameConfig_10905800.GS_WAIT_BET)
            return;

        PlayGameSound("reset_bet");
        // This request carries no payload.
        GameManager_10905800.Instance.SendGameData(GameConfig_10905800.MDM_GM_GAME_NOTIFY, GameConfig_10905800.ASS_GM_CANCEL_BET);
    }

    /* 收到超端用户信息 */
    public void OnUserNotInfo(object data)
    {
        // The first 4 bytes are skipped, and the rest is parsed as a list of UserBetIterm that
        // replaces mListBetInfo. A buffer of 4 bytes or fewer is ignored and the old list is kept.
        byte[] buff = data as byte[];
        if (null == buff || (buff.Length <= 4))
        {
            return;
        }

        int nBuffLength = buff.Length - 4;
        byte[] UserNotInfoBuf = new byte[nBuffLength];
        Array.Copy(buff, 4, UserNotInfoBuf, 0, nBuffLength);
        mListBetInfo.Clear();
        this.mListBetInfo = DataParse.ByteListToStructList<UserBetIterm>(UserNotInfoBuf);

        // Receiving this list is what makes the super button visible.
        UIBtn_Super.gameObject.SetActive(true);

        if ((null != SuperManager) && SuperManager.gameObject.activeInHierarchy)
        {
            SuperManager.UpdateIterm(mListBetInfo);   
        }
    }

    /* 超端-控制-申请回复 */
    public void OnSupperApply(object data)
    {
        byte[] buff = data as byte[];
        if (null == buff || (buff.Length <= 0))
        {
            return;
        }

        // The result int sits after a 4-byte prefix and one ControlInfo struct. A negative value
        // shows ERROR, and anything else shows OK.
        int nStructLength = DataParse.GetStructLength<ControlInfo>();
        int type = BitConverter.ToInt32(buff,nStructLength+4);

        if(0 > type)
            ShowNoteMsg("ERROR！", 2.0f);
        else
            ShowNoteMsg("OK！", 2.0f);
    }

    /* 通知当前押注信息 */
    public void OnUsersBet(object data)
    {
        byte[] buff = data as byte[];
        if (null == buff || (buff.Length <= 0))
        {
            return;
        }

        int iUserID = CommonBase._MyUserInfo.uiUserID;
        if (iUserID <= 0)
        {
            Debug.LogError("用户ID为空，不能更新用户信息！！！");
            return;
        }

        // The buffer holds one Int64 per seat at offset seat × 8. For each seat in the local
        // group, the head effect shows whether that seat has a positive bet. For example, seat 11
        // reads offsets 64–120 for seats 8–15.
        int iMyStation = CommonBase._MyUserInfo.iDeskStation;
        int nperDeskCount = 8;
        int startIndex = iMyStation / nperDeskCount;
        int endIndex = startIndex * nperDeskCount;
        for (int i = (startIndex + 1) * nperDeskCount, j = endIndex; j < i; j++)
        {
            // Seats whose offset falls outside the buffer are left as they were.
            if (j * 8 < buff.Length)
            {
                Int64 bet = BitConverter.ToInt64(buff, j * 8);
                PlayerHead[j % nperDeskCount].PlayEffect((bet > 0));
            }
        }
    }

    /* 游戏设置 */
    private void OnGameSetBtnPress()
    {
        if (null != Obj_GameSet)
        {
            Obj_GameSet.SetActive(true);
        }
        else
        {
            StartCoroutine(LoadGameObj("Game_Set"));
        }
    }

    /* 游戏提示信息 */
    public void ShowNoteMsg(string msg, float time = 2.0f)
    {
        // On first use the note is loaded and hides after a fixed 2 s, whatever time was passed.
        // Afterwards the given time is used, and 0 or less falls back to 2 s.
        if (null == Obj_GameNote)
        {
            StartCoroutine(LoadGameObj("Game_Note",msg));
        }
        else
        {
            Obj_GameNote.SetActive(true);
            UILabel Label = Obj_GameNote.transform.FindChild("Label").GetComponent<UILabel>();
            if (null != Label)
            {
                Label.text = msg;
            }

            Obj_GameNote.SetActive(true);
            if (time <= 0)
            {
                time = 2.0f;
            }
            Invoke("HideNote", time);
        }                      
    }

    public void HideNote()
    {
        if (null != Obj_GameNote)
        {
            Obj_GameNote.SetActive(false);
        }
    }

	/* 帮助界面 */
    private void OnHelpPress()
    {
        if (null != Obj_Help)
        {
			Obj_Help.SetActive(true);
			TweenPosition pos = Obj_Help.GetComponent<TweenPosition>();
			pos.enabled = true;
            // Replays the slide-in tween each time the cached help panel is reopened.
            pos.PlayForward();
        }
        else
        {
            StartCoroutine(LoadGameObj("Game_Help"));
        }
    }

    /* 游戏银行 */
    private void OnBankPress()
    {
        // The bank cannot be opened during accounts.
        if (m_CurStation == GameConfig_10905800.GS_WAIT_ACCOUNTS)
            return;
        if (null == Obj_bank)
        {
            StartCoroutine(LoadGameObj("Game_Bank"));
        }
        else
        {
            Obj_bank.SetActive(true);
        }
    }

    /* 异步加载游戏界面 */
    public IEnumerator LoadGameObj(string strResource, string strParameter = "")
    {
        // Resources are matched by prefix, so the two Game_Note_ names must be tested before plain
        // Game_Note, which would otherwise catch them. Each branch instantiates the prefab under
        // PanelSecond, stores it in its field and unloads the bundle while keeping the instance.
        WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/NGUI/" + strResource + ".u3d"));
        yield return assets;
        if (null != assets.assetBundle)
        {
            if (strResource.StartsWith("Game_Help"))
            {
                Obj_Help = Instantiate(assets.assetBundle.mainAsset) as GameObject;
                Obj_Help.transform.parent = PanelSecond.transform;
                Obj_Help.transform.localPosition = Vector3.zero;
                Obj_Help.transform.localScale = Vector3.one;
				TweenPosition pos = Obj_Help.GetComponent<TweenPosition>();
				pos.enabled = true;
                pos.PlayForward();
                assets.assetBundle.Unload(false);
            }
            else if (strResource.StartsWith("Game_Note_Start"))
            {
                Obj_BeginGame = Instantiate(assets.assetBundle.mainAsset) as GameObject;
                Obj_BeginGame.transform.parent = PanelSecond.transform;
                Obj_BeginGame.transform.localPosition = Vector3.zero;
                Obj_BeginGame.transform.localScale = Vector3.one;
                TweenAlpha tween= Obj_BeginGame.GetComponent<TweenAlpha>();
                tween.SetOnFinished(StopGameBegin);
                assets.assetBundle.Unload(false);
            }
            else if (strResource.StartsWith("Game_Note_Yafen"))
            {
                Obj_BeginBet = Instantiate(assets.assetBundle.mainAsset) as GameObject;
                Obj_BeginBet.transform.parent = PanelSecond.transform;
                Obj_BeginBet.transform.localPosition = Vector3.zero;
                Obj_BeginBet.transform.localScale = Vector3.one;
                TweenAlpha tween = Obj_BeginBet.GetComponent<TweenAlpha>();
                tween.SetOnFinished(StopBetBegin);
                assets.assetBundle.Unload(false);
            }
            else if (strResource.StartsWith("Game_Note"))
            {
                Obj_GameNote = Instantiate(assets.assetBundle.mainAsset) as GameObject;
                Obj_GameNote.transform.parent = PanelSecond.transform;
                Obj_GameNote.transform.localPosition = Vector3.zero;
                Obj_GameNote.transform.localScale = Vector3.one;
                UILabel Label = Obj_GameNote.transform.FindChild("Label").GetComponent<UILabel>();
                if (null != Label)
                {
                    Label.text = strParameter;
                }
                // Fixed 2 s, matching the default of ShowNoteMsg.
                Invoke("HideNote", 2.0f);
                assets.assetBundle.Unload(false);
            }
            else if (strResource.StartsWith("Font_XYFB"))
            {
                Obj_Font_XYFB = Instantiate(assets.assetBundle.mainAsset) as GameObject;
                Obj_Font_XYFB.transform.parent = PanelSecond.transform;
                Obj_Font_XYFB.transform.localPosition = Vector3.zero;
                Obj_Font_XYFB.transform.localScale = Vector3.one;
                // Here strParameter carries the multiplier as text.
                Obj_Font_XYFB.transform.FindChild("Base").gameObject.GetComponent<UISprite>().spriteName = "Base_0"+strParameter;
                PlayGameSound("lightning");
                UISpriteAnimation xyfbAnimation = Obj_Font_XYFB.GetComponent<UISpriteAnimation>();
                xyfbAnimation.enabled = true;
                xyfbAnimation.ResetToBeginning();
                xyfbAnimation.Play();
                TweenAlpha xyfbAlpha = Obj_Font_XYFB.GetComponent<TweenAlpha>();
                EventDelegate.Set(xyfbAlpha.onFinished, Stop_Font_XYFB);
                xyfbAlpha.enabled = true;
                xyfbAlpha.ResetToBeginning();
                assets.assetBundle.Unload(false);
            }
            else if (strResource.StartsWith("Game_Bank"))
            {
                Obj_bank = Instantiate(assets.assetBundle.mainAsset) as GameObject;
                Obj_bank.transform.parent = PanelSecond.transform;
                Obj_bank.transform.localPosition = Vector3.zero;
                Obj_bank.transform.localScale = Vector3.one;
                assets.assetBundle.Unload(false);
            }
            else if (strResource.StartsWith("Game_Set"))
            {
                Obj_GameSet = Instantiate(assets.assetBundle.mainAsset) as GameObject;
                Obj_GameSet.transform.parent = PanelSecond.transform;
                Obj_GameSet.transform.localPosition = Vector3.zero;
                Obj_GameSet.transform.localScale = Vector3.one;
                assets.assetBundle.Unload(false);
            }
            else if (strResource.StartsWith("Font_DSY"))
            {
                Obj_Font_DSY = Instantiate(assets.assetBundle.mainAsset) as GameObject;
                Obj_Font_DSY.transform.parent = PanelSecond.transform;
                Obj_Font_DSY.transform.localPosition = Vector3.zero;
                Obj_Font_DSY.transform.localScale = Vector3.one;
                UISpriteAnimation dsyAnimation = Obj_Font_DSY.GetComponent<UISpriteAnimation>();
                dsyAnimation.enabled = true;
                dsyAnimation.ResetToBeginning();
                dsyAnimation.Play();
                TweenAlpha dsyAlphatween = Obj_Font_DSY.GetComponent<TweenAlpha>();
                EventDelegate.Set(dsyAlphatween.onFinished, Stop_Font_DSY);
                dsyAlphatween.enabled = true;
                dsyAlphatween.ResetToBeginning();
                assets.assetBundle.Unload(false);
            }
            else if (strResource.StartsWith("Font_DSX"))
            {
                Obj_Font_DSX = Instantiate(assets.assetBundle.mainAsset) as GameObject;
                Obj_Font_DSX.transform.parent = PanelSecond.transform;
                Obj_Font_DSX.transform.localPosition = Vector3.zero;
                Obj_Font_DSX.transform.localScale = Vector3.one;
                UISpriteAnimation dsyAnimation = Obj_Font_DSX.GetComponent<UISpriteAnimation>();
                dsyAnimation.enabled = true;
                dsyAnimation.ResetToBeginning();
                dsyAnimation.Play();
                TweenAlpha dsyAlphatween = Obj_Font_DSX.GetComponent<TweenAlpha>();
                EventDelegate.Set(dsyAlphatween.onFinished, Stop_Font_DSX);
                dsyAlphatween.enabled = true;
                dsyAlphatween.ResetToBeginning();
                assets.assetBundle.Unload(false);
            }
            else
            {
                Debug.Log("LoadGameObj error!!!!" + strResource);
                assets.assetBundle.Unload(false);
            }
        }
        else
        {
            Debug.Log("LoadGameObj error!!!!" + strResource);
        }
    }

    /* 异步加载结算界面 */
    public IEnumerator LoadGameResultObj(GameAccounts Accounts, byte[] Base, long[] CurMyBet, int nScore)
    {
        WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Prefab/NGUI/Game_JS.u3d"));
        yield return assets;
        if (null != assets.assetBundle)
        {
            Obj_GameResult = Instantiate(assets.assetBundle.mainAsset) as GameObject;
            // Parented to Obj_GameGroup rather than PanelSecond. The parameters Base and CurMyBet
            // shadow the fields of the same names.
            Obj_GameResult.transform.parent = Obj_GameGroup.transform;
            Obj_GameResult.transform.localPosition = Vector3.zero;
            Obj_GameResult.transform.localScale = Vector3.one;
            Obj_GameResult.GetComponent<UISLWHResult>().Init(Accounts, ref Base, ref CurMyBet, Accounts.nPoint);
            Obj_GameResult.SetActive(true);
            assets.assetBundle.Unload(false);
        }
    }

    /* 展开下注界面 */
    private void OnShowBetBtnPress()
    {
        UIBetGroup.ShowBetGroup();
    }

    /* 隐藏下注界面 */
    private void OnHideBetBtnPress()
    {
        UIBetGroup.HideBetGroup();
    }

    /* 超端界面 */
    private void OnSuperBtnPress()
    {
    }

    /* 退出游戏 */
    private void OnBtnExitPress()
    {
        // Same exit rule as the Escape handling in Update.
        if (m_CurStation == GameConfig_10905800.GS_WAIT_PRISE)
        {
            long Money = 0;
            for (int i = 0; i < CurMyBet.Length; i++)
            {
                Money += CurMyBet[i];
            }
            if (Money > 0)
                ShowNoteMsg("亲，正在开奖中哦，请看看结果吧！", 2.0f);
            else
                ShowBoxMsg("确定要退出游戏？！", delegate { ExitGame(); }, false);
        }
        else
        {
            ShowBoxMsg("确定要退出游戏？！", delegate { ExitGame(); }, false);
        }
    }

    /* 退出游戏 */
    private void ExitGame()
    {
        GameManager_10905800.Instance.GameBase_QuitGame();
    }

    /* ----------------------------------------------------------------------------------------- 单例 */
    static GameUIManager_10905800 myInstance;

    /// <summary>
    /// Found with FindObjectOfType on first access and cached. While no instance exists it returns
    /// null and searches again on the next access.
    /// </summary>
    public static GameUIManager_10905800 Instance
    {
        get
        {
            if (myInstance == null)
            {
                myInstance = FindObjectOfType(typeof(GameUIManager_10905800)) as GameUIManager_10905800; 
            }
            return myInstance;
        }
    }
    /* ------------------------------------------------------------------------------------------ */
}
