/*
 * Runs a lucky-wheel draw window. The server's reply to the open request sets a random stop
 * position and moves the wheel into state 0. From then on Update steps through a state machine:
 * the wheel spins, and a pointer wobbles at each 12-degree segment. Then either the pointer swings
 * back or the wheel turns back a little, and the prize is announced. Coins are then spawned in
 * waves, tweened away, and the prize is added to the player's money before the window destroys
 * itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIHallCJ : MonoBehaviour
{
    public UIButton UI_Btn_Open;

    public UIButton UI_Btn_Close;

    public Transform UI_Pan;

    public BoxCollider BarCollider;

    public List<UILabel> RewardList;

    /// <summary>
    /// Number of 12-degree wheel segments given to each prize slot in order; they add up to 30, one
    /// full turn, which matches the % 30 test in PanRotation.
    /// </summary>
    int[] PanRates = new int[] { 1, 6, 2, 4, 3, 4, 6, 4 };

#region 内部定义
    //转盘下标
    int PanIndex = 0;
    //转动当前时间
    float PanCurTime = 0;
    //状态参数
    int PanCurState = 4;
    //获得奖励
    int GetReward = 0;
    //停止下标
    int PanStopIndex = 0;
    //最小旋转速度
    float MinRotSpeed = 3;
    //旋转速度
    float PanSpeed = 0;
    //转盘旋转角
    float PanLastAngle = 0;
    //停止角
    float ToBackAngle = 0;
    //是否播放音乐
    bool IsPlayMusic = false;
#endregion



#region 内部定义
    //奖励值
    List<int> RewardValues = new List<int>();
    //金币存储
    List<GameObject> CoinList = new List<GameObject>();
    //金币总数
    int[] Coins = new int[] { 1, 2, 3, 4, 6, 8, 6, 10 };
    //生成金币个数
    int[] Counts = new int[] { 1, 1, 1, 1, 1, 1, 2, 2 };
    //随机反弹
    int IsBack = 0;
    //停止角度
    float StopAngle = 0;
    //获得金币数
    int CoinCount = 0;
    //剩余金币数
    int CoinLast = 0;
    //生成金币个数
    int Coin = 0;
#endregion

    void Start()
    {
        // Re-enables the open button's collider, which OpenReward turns off during a draw.
        BoxCollider obj = UI_Btn_Open.gameObject.GetComponent<BoxCollider>();
        if (obj)
        {
            obj.enabled = true;
        }

        EventDelegate.Set(UI_Btn_Close.onClick, OnCJClose);
        EventDelegate.Set(UI_Btn_Open.onClick, OnCJOpen);
    }

    /// <summary>
    /// 更新奖励列表
    /// </summary>
    /// <param name="RewardInfo"></param>
    public void UpdateRewardList(List<TagDWRouletteInfo> RewardInfo)
    {
        RewardValues.Clear();
        for (int i = 0; i < RewardInfo.Count; ++i)
        {
            // iUIIndex is 1-based; entries whose label slot does not exist are skipped and are
            // also left out of RewardValues.
            if (RewardInfo[i].iUIIndex - 1 >= RewardList.Count)
            {
                continue;
            }
            UILabel t_Label = RewardList[RewardInfo[i].iUIIndex - 1];
            TagDWRouletteInfo info = RewardInfo[i];
            t_Label.text = info.iGameMoeny.ToString();
            RewardValues.Add(RewardInfo[i].iGameMoeny);
        }

        // Sorted ascending so that HandleCoin's index is the prize's rank, with the smallest prize
        // at Coins[0].
        RewardValues.Sort();
    }

    /// <summary>
    /// 请求抽奖
    /// </summary>
    /// <param name="mainMsg"></param>
    public void RequestCJReward(byte[] mainMsg)
    {
        MSG_S_DW_ROULETTE_OPEN_REWARD reward = DataParse.BytesToStruct<MSG_S_DW_ROULETTE_OPEN_REWARD>(mainMsg);
        int index = 0;
        // Slot 1 keeps index 1; other slots map as 10 minus the slot, e.g. slot 3 becomes index 7.
        if (reward.iUIIndex == 1)
        {
            index = reward.iUIIndex;
        }
        else
        {
            index = 10 - reward.iUIIndex;
        }

        GetReward = reward.iGameMoeny;
        PanIndex = 1;
        PanCurTime = 0;

#region 生成随机值
        // Integer Range excludes the maximum, so IsBack is 0 or 1; StopAngle is a float between 13
        // and 15.1 degrees.
        IsBack = UnityEngine.Random.Range(0, 2);
        StopAngle = UnityEngine.Random.Range(13.0f, 15.1f);
#endregion

        PanCurState = 0;
        int rates = 0;
        if (index > 1)
        {
            // rates sums the segment counts up to the chosen slot, and the stop segment is picked
            // at random inside that slot's block, e.g. index 7 gives 26 and a stop in 21..26, or
            // 20..25 when IsBack is 1.
            for (int i = 0; i < index; ++i)
            {
                rates = rates + PanRates[i];
            }
            PanStopIndex = UnityEngine.Random.Range(rates - PanRates[index - 1] + 1, rates + 1);
            if (IsBack >= 1)
            {
                PanStopIndex = PanStopIndex - 1;
            }
        }
        else
        {
            PanStopIndex = 1;
        }

        //清空金币
        CoinList.Clear();
    }

    void PlayStart()
    {
        AudioManager.PlayEffectAudio("Start");
    }

    //关闭
    public void OnCJClose()
    {
        Destroy(this.gameObject);
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// 打开抽奖
    /// </summary>
    void OnCJOpen()
    {
        // While OpenReward is still pending, further clicks are ignored, so one click sends one
        // request.
        if (IsInvoking("OpenReward"))
        {
            return;
        }
        // The start sound plays after half a second and the request is sent after one second.
        Invoke("PlayStart", 0.5f);

        Invoke("OpenReward", 1.0f);
    }

    void OpenReward()
    {
        BoxCollider obj = UI_Btn_Open.gameObject.GetComponent<BoxCollider>();

        if (obj)
        {
            // The button stays disabled for the rest of this window's life, which prevents a
            // second draw.
            obj.enabled = false;
        }

        UIHallCJMgr.Instance.ResquestCJReward();
    }
    /// <summary>
    /// 更新转盘状态
    /// </summary>
    void Update()
    {
        // 0 spins the wheel, 6 swings the pointer back, 5 turns the wheel back, 3 announces the
        // prize once, and 1, 2 and 4 are idle.
        switch (PanCurState)
        {
            case 0: PanRotation(); break;
            case 5: PanBack(); break;
            case 1: break;
            case 2: break;
            case 3:PanRotationEnd(); break;
            case 6: PanRotationTO(); break;
            case 4: break;
        }
    }

    //实现转盘的旋转效果
    void PanRotation()
    {
        PanCurTime += Time.deltaTime;
        
        int m_RotateEndIndex = 0;
        // With IsBack set, one more segment passes before slowing down, which leaves room for the
        // stop segment chosen one lower.
        m_RotateEndIndex = IsBack == 1 ? 41 : 40;

        // Deceleration starts only 40 or 41 segments after the stop segment, which is more than
        // one full 30-segment turn.
        if (PanIndex >= (PanStopIndex + m_RotateEndIndex))
        {
            //开始减速
            if (PanSpeed != MinRotSpeed)
            {
                // Speed falls by 55 degrees per second each second and is clamped at MinRotSpeed,
                // after which it stays constant.
                PanSpeed -= (Time.deltaTime * 55);
                PanSpeed = PanSpeed < MinRotSpeed ? MinRotSpeed : PanSpeed;
            }
        }
        else if (PanCurTime <= 1.1f)
        {
            // Speed rises linearly at 100 degrees per second each second, reaching 110 after 1.1
            // s, and is capped at 255 from about 2.55 s onward.
            PanSpeed = PanCurTime * 100;
        }
        else
        {
            PanSpeed = PanCurTime * 100;
            PanSpeed = PanSpeed > 255 ? 255 : PanSpeed;
        }

        

        float _unRotateZ = 0;
        float _RotateZ = 0;
        
        // The stop test only runs once speed is 20 or less and the current segment lines up,
        // modulo a full turn, with the chosen stop segment.
        if (PanSpeed <= 20 && PanIndex % 30 == PanStopIndex % 30)
        {
            // With IsBack the wheel halts once StopAngle degrees into the segment and the pointer
            // swings back (state 6); otherwise it overshoots to 8 degrees and the wheel turns back
            // (state 5).
            if (PanLastAngle <= -(PanIndex - 1) * 12 - StopAngle && IsBack == 1)
            {
                ToBackAngle = this.BarCollider.gameObject.transform.localEulerAngles.z;
                PanCurState = 6;
                return;
            }
            else if (PanLastAngle <= -(PanIndex - 1) * 12 - 8 && IsBack != 1)
            {
                ToBackAngle = this.BarCollider.gameObject.transform.localEulerAngles.z;
                PanCurState = 5;
                return;
            }
            else
            {
                _unRotateZ = PanLastAngle - (PanSpeed * Time.deltaTime);
            }
        }
        else
        {
            _unRotateZ = PanLastAngle - (PanSpeed * Time.deltaTime);
        }

        PanLastAngle = _unRotateZ;

        UI_Pan.localEulerAngles = new Vector3(0, 0, _unRotateZ);

        // PanIndex counts segments passed; segment n starts at -(n-1)*12, and the counter advances
        // once the wheel is 16 degrees past that start.
        if (_unRotateZ < -(PanIndex - 1) * 12 - 16)
        {
            IsPlayMusic = false;
            PanIndex++;
        }

        // The pointer's swing range grows with speed: at rest it moves between 0 and 32 degrees,
        // and at full speed (255) between 28 and 36.
        float start = Linear(0, 28, PanSpeed / 255);
        float end = Linear(32, 36, PanSpeed / 255);

        if (PanSpeed < 100)
        {
            // Within each segment the pointer is pushed up from start to end over one stretch of
            // wheel angle and falls back over the next; below speed 100 the rise is longer and the
            // fall shorter.
            if (_unRotateZ <= -(PanIndex - 1) * 12 - 3.8f && _unRotateZ >= -(PanIndex - 1) * 12 - 12)
            {
                _RotateZ = Linear(start, end, (-(PanIndex - 1) * 12 - 4 - _unRotateZ) / 8.2f);
                BarCollider.gameObject.transform.localEulerAngles = new Vector3(0, 0, _RotateZ);
            }
            else if (_unRotateZ <= -(PanIndex - 1) * 12 - 12 && _unRotateZ >= -(PanIndex - 1) * 12 - 14)
            {
                _RotateZ = Linear(end, start, (-(PanIndex - 1) * 12 - 11 - _unRotateZ) / 2);
                BarCollider.gameObject.transform.localEulerAngles = new Vector3(0, 0, _RotateZ);
            }
        }
        else if (PanSpeed < 200)
        {
            if (_unRotateZ <= -(PanIndex - 1) * 12 - 3.8f && _unRotateZ >= -(PanIndex - 1) * 12 - 11)
            {
                _RotateZ = Linear(start, end, (-(PanIndex - 1) * 12 - 4 - _unRotateZ) / 7.2f);
                BarCollider.gameObject.transform.localEulerAngles = new Vector3(0, 0, _RotateZ);
            }
            else if (_unRotateZ <= -(PanIndex - 1) * 12 - 11 && _unRotateZ >= -(PanIndex - 1) * 12 - 16)
            {
                _RotateZ = Linear(end, start, (-(PanIndex - 1) * 12 - 11 - _unRotateZ) / 5);
                BarCollider.gameObject.transform.localEulerAngles = new Vector3(0, 0, _RotateZ);
            }
        }
        else
        {
            if (_unRotateZ <= -(PanIndex - 1) * 12 - 3.8f && _unRotateZ >= -(PanIndex - 1) * 12 - 11)
            {
                _RotateZ = Linear(start, end, (-(PanIndex - 1) * 12 - 4 - _unRotateZ) / 7.2f);
                BarCollider.gameObject.transform.localEulerAngles = new Vector3(0, 0, _RotateZ);
            }
            else if (_unRotateZ <= -(PanIndex - 1) * 12 - 11 && _unRotateZ >= -(PanIndex - 1) * 12 - 16)
            {
                _RotateZ = Linear(end, start, (-(PanIndex - 1) * 12 - 11 - _unRotateZ) / 5);
                BarCollider.gameObject.transform.localEulerAngles = new Vector3(0, 0, _RotateZ);
            }
        }

        // The tick sound plays once per segment; IsPlayMusic is reset when PanIndex advances.
        if (_unRotateZ < -(PanIndex - 1) * 12 - 12.0f && !IsPlayMusic)
        {
            IsPlayMusic = true;
            AudioManager.PlayEffectAudio("Reel1");
        }
    }

    void PanRotationTO()
    {
        // Turns the pointer toward zero at 20 degrees per second and moves to state 3 once it
        // passes zero.
        PanSpeed = 20;
        ToBackAngle = ToBackAngle - (PanSpeed * Time.deltaTime);
        if (ToBackAngle < 0)
        {
            PanCurState = 3;
            ToBackAngle = 0;
        }
        BarCollider.gameObject.transform.localEulerAngles = new Vector3(0, 0, ToBackAngle);
    }

    void PanBack()
    {
        float _unRotateZ = 0;
        float _RotateZ = 0;
        PanSpeed = MinRotSpeed;
        // The wheel turns back in the positive direction at MinRotSpeed until it is within 3.8
        // degrees of the segment start; it then snaps to 3.7 degrees and resets the pointer.
        _unRotateZ = PanLastAngle + (PanSpeed * Time.deltaTime);

        if (PanLastAngle > -(PanIndex - 1) * 12 - 3.8f)
        {
            PanCurState = 3;
            _unRotateZ = -(PanIndex - 1) * 12 - 3.7f;
            UI_Pan.localEulerAngles = new Vector3(0, 0, _unRotateZ);
            BarCollider.gameObject.transform.localEulerAngles = Vector3.zero;
            return;
        }
        else
        {
            _RotateZ = _unRotateZ + (PanIndex - 1) * 12 + 8;

            _RotateZ = _RotateZ < 0 ? 0 : _RotateZ;
            // The pointer moves from the angle it had when the overshoot ended toward -4 degrees
            // as the wheel turns back 5.2 degrees.
            float play = Linear(ToBackAngle, -4, _RotateZ / 5.2f);
            BarCollider.gameObject.transform.localEulerAngles = new Vector3(0, 0, play);
        }

        PanLastAngle = _unRotateZ;

        UI_Pan.localEulerAngles = new Vector3(0, 0, _unRotateZ);
    }

    void PanRotationEnd()
    {
        // Switching to idle first makes this run once, even though Update would call it again on
        // the next frame.
        PanCurState = 4;

        Loading.Instance.ShowNoteMsg("恭喜您中了" + GetReward + "游戏币");

        AudioManager.PlayEffectAudio("win");

        this.Invoke("HandleCoin", 1);
    }

    /// <summary>
    /// Mathf.Lerp clamps value to 0..1, so angles outside a window never push the pointer past
    /// start or end.
    /// </summary>
    float Linear(float start, float end, float value)
    {
        return Mathf.Lerp(start, end, value);
    }

    float EaseInCirc(float start, float end, float value)
    {
        end -= start;
        // Circular ease-in: value 0 gives start, value 1 gives end, with slow change near the
        // start.
        return -end * (Mathf.Sqrt(1 - value * value) - 1) + start;
    }

   float EaseOutCirc(float start, float end, float value)
   {
       // Circular ease-out: value is shifted to -1..0 so the change is fast at first and slows
       // near end.
       value--;
       end -= start;
       return end * Mathf.Sqrt(1 - value * value) + start;
   }

    void HandleCoin()
    {
        // A prize not found in RewardValues falls back to rank 0.
        int coinIndex = GetCoinIndexByCoin();
        Debug.Log("coinIndex" + coinIndex + "getReward" + GetReward);
        CoinCount = Counts[coinIndex];
        // Coins are split into waves of Coin each with a remainder in CoinLast, both capped at 20,
        // e.g. rank 7 gives 10 coins in 2 waves of 5.
        CoinLast = Coins[coinIndex] % Counts[coinIndex];
        Coin = Coins[coinIndex] / Counts[coinIndex];

        Coin = Mathf.Min(20, Coin);
        CoinLast = Mathf.Min(20, CoinLast);

        StartCoroutine(ShowCion());
    }

    int GetCoinIndexByCoin()
    {
        int count = RewardValues.Count;

        for (int i = 0; i < count; ++i)
        {
            if (RewardValues[i] == GetReward)
            {
                return i;
            }
        }
        return 0;
    }

    IEnumerator ShowCion()
    {
        //生成奖励玩家多少倍金币
        int index = Coin;

        // CoinCount counts waves still to show.
        if (CoinCount == 0)
        {
            yield break;
        }

        if (CoinCount == 1)
        {
            // The last wave shows the remainder when there is one, otherwise a normal wave.
            index = CoinLast != 0 ? CoinLast : Coin;
        }

        //协程加载金币
        WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(0, true, "/Prefab/Hall/Ani_Coin.u3d"));

        yield return assets;

        Object obj_Coin = assets.assetBundle.mainAsset;

		assets.assetBundle.Unload(false);

        for (int i = 0; i < index; ++i)
        {
            GameObject Ani_Coin = Instantiate(obj_Coin) as GameObject;

            Ani_Coin.transform.parent = this.transform;

            float coinPosition = 0;
            if (i <= 7)
            {
                // The first eight coins alternate on either side of x = -50 at 60-unit steps (-50,
                // -110, 10, -170, 70, ...); later coins get a random x from -280 to 179.
                coinPosition = (i % 2 == 0) ? -50 + ((i + 1) / 2) * 60 : -50 - (((i + 1) / 2) * 60);
            }
            else
            {
                coinPosition = Random.Range(-280, 180);
            }

            Ani_Coin.transform.localPosition = new Vector3(coinPosition, -320, 0);
            Ani_Coin.transform.localEulerAngles = Vector3.zero;
            Ani_Coin.transform.localScale = Vector3.one;
            Ani_Coin.name = "Ani_Coin" + i;

            Animation cionAni = Ani_Coin.GetComponent<Animation>();
            cionAni.Play("Coin");
            cionAni.wrapMode = WrapMode.Loop;
           
            CoinList.Add(Ani_Coin);
        }

        CoinCount--;
        AudioManager.PlayEffectAudio("coin");
        this.Invoke("ShowCion", 1.0f);
        // After the last wave the coins start tweening one second later.
        if (CoinCount == 0)
        {
            Invoke("TweenCoin", 1.0f);
        }
    }

    void TweenCoin()
    {
        for (int i = 0; i < CoinList.Count; ++i)
        {
            TweenPosition tweePosition = CoinList[i].GetComponent<TweenPosition>();
            TweenScale tweenScale = CoinList[i].GetComponent<TweenScale>();

            if (tweePosition)
            {
                // Each tween starts from the coin's current place and is restarted from the
                // beginning.
                tweePosition.from = CoinList[i].transform.localPosition;
                tweePosition.enabled = true;
                tweePosition.ResetToBeginning();
            }

            if (tweenScale)
            {
                tweenScale.enabled = true;
                tweenScale.ResetToBeginning();
            }
        }

        Invoke("DestoryCoin", 1);
    }

    void DestoryCoin()
    {
        Debug.Log("转盘前金币 =" + CommonBase._MyUserInfo.iMoney);
        // The prize is added to the local money only after the coin animation, then the hall
        // display and, when present, the NetWServer display are refreshed.
        CommonBase._MyUserInfo.iMoney = CommonBase._MyUserInfo.iMoney + GetReward;
        Debug.Log("转盘后金币 =" + CommonBase._MyUserInfo.iMoney);
        HallManager.Instance.FlashUserInfo();
        if(NetWServer.Instance != null) NetWServer.Instance.FlashUserInfo();
        for (int i = 0; i < CoinList.Count; ++i)
        {
            HallManager.Instance.DestroyGameObject(CoinList[i]);
        }

        AudioManager.StopAudio("coin");

        // Coins, the coin sound and finally this window itself are removed, which ends the draw.
        HallManager.Instance.DestroyGameObject(this.gameObject);
    }
}
