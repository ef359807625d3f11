/*
 * Fish creation and hit handling of 42000116 (the GameUIManager of this game has neither). The fish
 * prefabs come from the bundles FishA..FishG and FishHBoss that HW2Loading loads, each holding the
 * kinds below by the name "Fish_<kind>", and from the bundle of the scene's boss fish (InitBossFish);
 * the lock box shows the special fish 21/23/24/25 with their own prefabs (kind*10, e.g. "Fish_240")
 * when the bundle has them. The chain bomb (ZDX) has its own hit message (HandleHitLhzdxFish).
 */
using System.Collections;
using System.Collections.Generic;
using Game_Fish;
using UnityEngine;

namespace Game_42000116
{
    /// <summary>
    /// Keeps the loaded fish prefabs by kind and the live fish by ID, and turns server messages
    /// into fish on screen. Prefabs arrive through InitFishA to InitFishHBoss and through
    /// InitBossFish. CreateFish returns null until InitFishHBoss has set IsAssetInitComplete. Hit
    /// messages look up fish in FishList, credit the player group at the shooter's seat, and play
    /// the death, coin and reward effects. Every removal goes through DestroyFish, which also drops
    /// the list entry and my lock on that fish.
    /// </summary>
    public class FishManager_42000116 : MonoBehaviour
    {
        //每个资源包中的鱼种类
        static readonly int[][] BundleFishKinds = new int[][]
        {
            new int[] { 1, 2, 3, 4 },
            new int[] { 5, 6, 7, 8 },
            new int[] { 9, 10, 11, 12 },
            new int[] { 13, 14, 15 },
            new int[] { 16, 17 },
            new int[] { 18, 19 },
            new int[] { 26, 27, 28 },
            new int[] { 29, 30, 31, 32, 33 },
        };

        /// <summary>
        /// 所有鱼的资源加载完成（最后加载的 FishHBoss 之后）
        /// </summary>
        public bool IsAssetInitComplete = false;
        /// <summary>
        /// <summary>
        /// 场上的鱼（鱼ID -> 鱼）
        /// </summary>
        public Dictionary<uint, Fish_42000116> FishList = new Dictionary<uint, Fish_42000116>();
        /// <summary>
        /// 鱼死亡到消失的时间
        /// </summary>
        public float FishDeadTime = 1.5f;
        /// <summary>
        /// 倍率达到此值时显示大奖效果
        /// </summary>
        public int BigRewardBeilv = 50;
        /// <summary>
        /// 连击的最长间隔（秒）
        /// </summary>
        public float DoubleHitInterval = 1.5f;
        /// <summary>
        /// 切换场景时鱼淡出的时间
        /// </summary>
        public float ChangeSceneFadeTime = 1f;

        /// <summary>
        /// The prefab for each fish kind. Lock-box variants are stored under kind*10, such as 240
        /// for kind 24. Loading the same key again overwrites the earlier asset.
        /// </summary>
        private Dictionary<int, Object> _fishAssets = new Dictionary<int, Object>();
        /// <summary>
        /// The won-cannon effect on my own cannon. At most one is kept; the old one is destroyed
        /// before a new one is stored.
        /// </summary>
        private GameObject _fish30RailgunEffect;
        /// <summary>
        /// My combo count. A scoring hit within DoubleHitInterval of the previous one raises it,
        /// and a later hit resets it to 1.
        /// </summary>
        private int _doubleHitCount;
        /// <summary>
        /// Uses realtimeSinceStartup, so Time.timeScale does not affect the combo window.
        /// </summary>
        private float _lastMyHitTime;

        private static FishManager_42000116 _instance;

        public static FishManager_42000116 Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType(typeof(FishManager_42000116)) as FishManager_42000116;
                }
                return _instance;
            }
        }

        GameManager_42000116 m_GameManager
        {
            get { return GameManager_42000116.Instance; }
        }

        GameUIManager_42000116 m_GameUIManager
        {
            get { return GameUIManager_42000116.Instance; }
        }

        void OnDestroy()
        {
            _instance = null;
        }

        #region 资源
        /// <summary>
        /// Each call loads one row of BundleFishKinds. For example, A loads kinds 1-4 and G loads
        /// kinds 26-28.
        /// </summary>
        public void InitFishA(AssetBundle bundle) { InitFish(bundle, 0); }
        public void InitFishB(AssetBundle bundle) { InitFish(bundle, 1); }
        public void InitFishC(AssetBundle bundle) { InitFish(bundle, 2); }
        public void InitFishD(AssetBundle bundle) { InitFish(bundle, 3); }
        public void InitFishE(AssetBundle bundle) { InitFish(bundle, 4); }
        public void InitFishF(AssetBundle bundle) { InitFish(bundle, 5); }
        public void InitFishG(AssetBundle bundle) { InitFish(bundle, 6); }

        public void InitFishHBoss(AssetBundle bundle)
        {
            // HBoss loads row 7, kinds 29-33. It is the only place that sets IsAssetInitComplete,
            // so CreateFish returns null for every fish until this has run.
            InitFish(bundle, 7);
            IsAssetInitComplete = true;
        }

        /// <summary>
        /// 场景的 boss 鱼（fishId 即鱼的种类）
        /// </summary>
        public void InitBossFish(AssetBundle bundle, int fishId)
        {
            if (bundle == null)
            {
                return;
            }
            Object asset = bundle.Load("Fish_" + fishId);
            if (asset != null)
            {
                _fishAssets[fishId] = asset;
            }
            // The lock-box prefab is optional. A boss of kind 24 may also ship "Fish_240", which
            // is kept under 240.
            Object lockAsset = bundle.Load("Fish_" + fishId * 10);
            if (lockAsset != null)
            {
                _fishAssets[fishId * 10] = lockAsset;
            }
        }

        /// <summary>
        /// boss 鱼的资源包卸载后去掉它的资源
        /// </summary>
        public void RemoveBossFishAsset(int fishId)
        {
            // Removes both the fish key and its lock-box key. A key that is not present is simply
            // ignored.
            _fishAssets.Remove(fishId);
            _fishAssets.Remove(fishId * 10);
        }

        private void InitFish(AssetBundle bundle, int group)
        {
            if (bundle == null)
            {
                Debug.LogError("FishManager_42000116: 鱼的资源包为空 " + group);
                return;
            }
            // group selects the row; the callers in this class pass 0 to 7.
            int[] kinds = BundleFishKinds[group];
            for (int i = 0; i < kinds.Length; i++)
            {
                Object asset = bundle.Load("Fish_" + kinds[i]);
                // Kinds the bundle lacks are skipped here. CreateFish logs the missing asset
                // later.
                if (asset != null)
                {
                    _fishAssets[kinds[i]] = asset;
                }
            }
        }

        private Object GetFishAsset(int kind)
        {
            Object asset;
            if (_fishAssets.TryGetValue(kind, out asset) && asset != null)
            {
                return asset;
            }
            //锁定框里的特殊鱼没有单独的资源时用鱼本身
            if (kind >= 100 && _fishAssets.TryGetValue(kind / 10, out asset) && asset != null)
            {
                return asset;
            }
            return null;
        }

        private int GetFishDepthByFishKind(int kind)
        {
            // The depth grows with kind: kind 1 gives 5 and kind 10 gives 32.
            return 2 + kind * 3;
        }
        #endregion

        #region 创建鱼
        /// <summary>
        /// 创建一条鱼。isYuZhen：鱼阵的鱼（场景切换中也创建）；isTargetFish：锁定框里的鱼（不检查配置和状态）
        /// </summary>
        public Fish_42000116 CreateFish(CMD_S_FishTrace fishData, List<FishPoint> pointsList, int depth, bool isInitMove, bool isAddToFishList, bool isYuZhen, bool isTargetFish)
        {
            // Nothing is created before all fish bundles are in or while the UI manager is
            // missing.
            if (!IsAssetInitComplete || m_GameUIManager == null)
            {
                return null;
            }
            if (!isTargetFish)
            {
                // A fish needs at least two path points. Lock-box fish skip this check and the
                // state check below.
                if (!m_GameManager.HasReceiveConfigData || pointsList == null || pointsList.Count < 2)
                {
                    return null;
                }
                // During GameState_Jiesuan, only fish-formation fish are created.
                if (!isYuZhen && m_GameManager.CurrentGameState == GameState_42000116.GameState_Jiesuan)
                {
                    return null;
                }
            }
            Object asset = GetFishAsset(fishData.btFishKind);
            if (asset == null)
            {
                Debug.LogError("FishManager_42000116: 没有鱼的资源 " + fishData.btFishKind);
                return null;
            }
            GameObject fishObj = Instantiate(asset) as GameObject;
            fishObj.name = "Fish_" + fishData.btFishKind + "_" + fishData.dwFishID;
            fishObj.layer = LayerMask.NameToLayer("Fish");   //bullets hit only what is on the fish layer
            fishObj.transform.parent = m_GameUIManager.Parent_Fish;
            fishObj.transform.localScale = Vector3.one;
            if (pointsList != null && pointsList.Count > 0)
            {
                // The fish starts on the first path point.
                fishObj.transform.localPosition = pointsList[0].MovePoint;
            }
            fishObj.SetActive(true);
            Fish_42000116 fish = fishObj.GetComponent<Fish_42000116>();
            fish.FishData = fishData;
            fish.FishPointList = pointsList;
            // Lock-box fish take depth as given. Other fish use depth when it is positive, and the
            // kind-based depth otherwise.
            fish.SetFishDepth(isTargetFish ? depth : (depth > 0 ? depth : GetFishDepthByFishKind(fishData.btFishKind)));
            // Passes -1 instead of the base multiplier for lock-box fish and for a base multiplier
            // of zero or less.
            fish.SetLabelNumText(isTargetFish || fishData.iBaseMul <= 0 ? -1 : fishData.iBaseMul, 0);
            if (isInitMove)
            {
                // Called only after FishData and FishPointList are assigned.
                fish.InitMoveData();
            }
            if (isAddToFishList)
            {
                Fish_42000116 oldFish;
                // A duplicate ID replaces the older fish, which is destroyed at once so that two
                // objects never share one FishList entry.
                if (FishList.TryGetValue(fishData.dwFishID, out oldFish) && oldFish != null && oldFish != fish)
                {
                    DestroyFish(oldFish, 0f);
                }
                FishList[fishData.dwFishID] = fish;
            }
            return fish;
        }

        /// <summary>
        /// 创建服务器发来的普通鱼
        /// </summary>
        public Fish_42000116 CreateFish(CMD_S_FishTrace fishData, List<FishPoint> pointsList)
        {
            // A server fish uses the kind-based depth, starts moving, is listed, and is neither a
            // formation fish nor a lock-box fish.
            return CreateFish(fishData, pointsList, GetFishDepthByFishKind(fishData.btFishKind), true, true, false, false);
        }

        /// <summary>
        /// 销毁鱼（time 秒后），并从鱼列表中移除
        /// </summary>
        public void DestroyFish(Fish_42000116 fish, float time)
        {
            if (fish == null)
            {
                return;
            }
            Fish_42000116 listFish;
            // Removes the entry only when it still points at this fish, so destroying a replaced
            // fish leaves its successor listed.
            if (FishList.TryGetValue(fish.FishData.dwFishID, out listFish) && listFish == fish)
            {
                FishList.Remove(fish.FishData.dwFishID);
            }
            GameUIManager_42000116 gum = m_GameUIManager;
            if (gum != null)
            {
                for (int i = 0; i < gum.PlayerGroups.Length; i++)
                {
                    // If my own group is locked on this fish, the lock is released.
                    if (gum.PlayerGroups[i] != null && fish.Equals(gum.PlayerGroups[i].FollowTargetFish) && gum.PlayerGroups[i].IsMyGroup)
                    {
                        gum.Send_LockFish(false, fish.FishData.dwFishID, null);
                    }
                }
            }
            // IsDead is set at once even when destruction is delayed, so bullets and hit handling
            // ignore the fish while it dies.
            fish.IsDead = true;
            Destroy(fish.gameObject, time);
        }

        /// <summary>
        /// 切换场景：场上的鱼淡出后消失（isImmediately 时立即消失）
        /// </summary>
        public void ChangeSceneFishHandler(bool isImmediately)
        {
            // Copies the values first, because DestroyFish removes entries from FishList during
            // the loop.
            List<Fish_42000116> fishs = new List<Fish_42000116>(FishList.Values);
            for (int i = 0; i < fishs.Count; i++)
            {
                if (fishs[i] == null)
                {
                    continue;
                }
                if (isImmediately)
                {
                    DestroyFish(fishs[i], 0f);
                }
                else
                {
                    fishs[i].FadeOut(ChangeSceneFadeTime);
                }
            }
            // Fading fish leave the list at once, so later hit messages for their IDs find
            // nothing.
            FishList.Clear();
        }
        #endregion

        #region 击中鱼
        public void HandleHitFish(CMD_S_HitFish hitFishMsg, List<HitSubFishItem> subFishList)
        {
            GameUIManager_42000116 gum = m_GameUIManager;
            int direction = m_GameManager.GetFishPlayerDirection(hitFishMsg.wChairID);
            // Messages for a seat outside this screen's player groups are dropped.
            if (gum == null || direction < 0 || direction >= gum.PlayerGroups.Length)
            {
                return;
            }
            UIPlayerGroup_42000116 playerGroup = gum.PlayerGroups[direction];
            bool isMine = hitFishMsg.wChairID == m_GameManager.MyUserInfo.iDeskStation;
            if (playerGroup.gameObject.activeInHierarchy)
            {
                // The money changes only for a group that is shown.
                playerGroup.ChangeMoney(hitFishMsg.iFishScore);
            }
            // The multiplier is the score divided by the value of the cannon level used. An
            // out-of-range level or a non-positive value falls back to 1.
            int cannonValue = 1;
            if (hitFishMsg.byCannonLevelIndex < m_GameManager.ConfigData.nCannonLevelValSize && m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex] > 0)
            {
                cannonValue = m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
            }
            // Integer division: a score of 5000 with a cannon value of 100 gives 50, which reaches
            // the default BigRewardBeilv.
            int beilv = hitFishMsg.iFishScore / cannonValue;

            Fish_42000116 deadFish;
            FishList.TryGetValue(hitFishMsg.dwFishID, out deadFish);
            // The fish may be missing or already dead. Then no death plays here, but the money and
            // effects below still apply.
            if (deadFish != null && !deadFish.IsDead)
            {
                KillFish(deadFish, playerGroup, hitFishMsg.iFishScore, beilv);
                if (deadFish.IsShake && gum.ShakeControl != null)
                {
                    gum.ShakeControl.Shake();
                }
                //boss 鱼
                if (hitFishMsg.btFishKind >= 20 && hitFishMsg.btFishKind <= 25)
                {
                    playtexiao(GamePoolManager_42000116.Instance.WinBossAnimPrafab, Vector3.zero);
                }
            }
            //一起死亡的鱼
            if (subFishList != null)
            {
                for (int i = 0; i < subFishList.Count; i++)
                {
                    Fish_42000116 subFish;
                    if (FishList.TryGetValue(subFishList[i].dwFishID, out subFish) && subFish != null && !subFish.IsDead)
                    {
                        // Each sub fish uses its own score with the same cannon value for its
                        // multiplier.
                        KillFish(subFish, playerGroup, subFishList[i].iFishScore, subFishList[i].iFishScore / cannonValue);
                    }
                }
            }
            //得到的炮（免费炮）：钻头炮、电磁炮有炮台上的特效，开炮时消失
            if (hitFishMsg.btPropMark != 0)
            {
                // btPropMark carries the gun status won from the fish.
                playerGroup.ChangeGunStatus(hitFishMsg.btPropMark);
                Transform gunEffect = null;
                if (hitFishMsg.btPropMark == (byte)UIPlayerGroup_42000116.GunStatusEnum.ZuanTou)
                {
                    gunEffect = GamePoolManager_42000116.Instance.AniZTP_XNPrefab;
                }
                else if (hitFishMsg.btPropMark == (byte)UIPlayerGroup_42000116.GunStatusEnum.Railgun)
                {
                    gunEffect = GamePoolManager_42000116.Instance.AniRailgun_XNPrefab;
                }
                // Only my own seat shows the cannon effect, and the old one is removed first so
                // just one exists.
                if (gunEffect != null && isMine)
                {
                    Fish30RailgunGunEffectDestroy();
                    // Trans_Center's world position is converted into Parent_FirstUI local space,
                    // which playtexiao expects.
                    _fish30RailgunEffect = playtexiao(gunEffect, gum.Parent_FirstUI.InverseTransformPoint(playerGroup.Trans_Center.position));
                }
            }
            if (hitFishMsg.iFishScore > 0)
            {
                playerGroup.AddMoneyAnimation(hitFishMsg.iFishScore, beilv, direction >= 2);
                if (beilv >= BigRewardBeilv)
                {
                    // Shown after the same FishDeadTime delay that KillFish uses to destroy the
                    // fish.
                    StartCoroutine(ShowMoneyRewardEffect(playerGroup, hitFishMsg.iFishScore, FishDeadTime));
                }
                if (isMine)
                {
                    //连击
                    _doubleHitCount = Time.realtimeSinceStartup - _lastMyHitTime <= DoubleHitInterval ? _doubleHitCount + 1 : 1;
                    _lastMyHitTime = Time.realtimeSinceStartup;
                    // A single hit is not shown as a combo.
                    if (_doubleHitCount >= 2)
                    {
                        gum.DoubleHit(_doubleHitCount);
                    }
                }
            }
        }

        /// <summary>
        /// 鱼死亡：显示得分，金币飞向炮台，稍后销毁
        /// </summary>
        private void KillFish(Fish_42000116 fish, UIPlayerGroup_42000116 playerGroup, int score, int beilv)
        {
            fish.PlayDeadAnimation();
            fish.ShowGoldNum(score, -1, playerGroup.IsMyGroup, beilv >= BigRewardBeilv, 1000);
            MoneyPoint moneyPoint = new MoneyPoint();
            moneyPoint.FishPos = fish.GetFishLocalPosition();
            moneyPoint.TargetPos = playerGroup.Trans_Center.position;
            moneyPoint.FishBeilv = beilv;
            // With the default 1.5 s, the coins start at 1.4 s, just before the fish is destroyed.
            StartCoroutine(CreateMoneyGold(moneyPoint, FishDeadTime - 0.1f, beilv >= BigRewardBeilv, false));
            // The fish is destroyed after FishDeadTime.
            DestroyFish(fish, FishDeadTime);
        }

        /// <summary>
        /// delay 秒后金币从鱼的位置（Parent_FirstUI 下的本地坐标）飞向 TargetPos（世界坐标）；
        /// isCoinTeXiao 时在鱼的位置播放金币特效，isShake 时震屏
        /// </summary>
        public IEnumerator CreateMoneyGold(MoneyPoint moneyPoint, float delay, bool isCoinTeXiao, bool isShake)
        {
            if (delay > 0)
            {
                yield return new WaitForSeconds(delay);
            }
            if (isCoinTeXiao)
            {
                // FishPos is a local point under Parent_FirstUI, which is what playtexiao expects.
                playtexiao(GamePoolManager_42000116.Instance.CoinTeXiaoPrefab, moneyPoint.FishPos);
            }
            if (isShake && m_GameUIManager != null && m_GameUIManager.ShakeControl != null)
            {
                m_GameUIManager.ShakeControl.Shake();
            }
            // Receives FishPos as a local point and TargetPos as a world point, in the way
            // KillFish fills them.
            GoldEffectManager_42000116.Instance.PlayGoldEffect(moneyPoint);
        }

        /// <summary>
        /// 自己的分数增加（连环炸弹的得分在动画结束后加）
        /// </summary>
        public void ChangeMineMoney(int score)
        {
            UIPlayerGroup_42000116 myGroup = m_GameUIManager != null ? m_GameUIManager.MyPlayerGroup : null;
            if (myGroup == null)
            {
                return;
            }
            myGroup.ChangeMoney(score);
            int cannonValue = 1;
            // The multiplier shown uses my current gun level, not necessarily the level the shot
            // was fired with.
            if (m_GameManager.MyGunLevel < m_GameManager.ConfigData.nCannonLevelValSize && m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel] > 0)
            {
                cannonValue = m_GameManager.ConfigData.nCannonLevelValList[m_GameManager.MyGunLevel];
            }
            myGroup.AddMoneyAnimation(score, score / cannonValue, myGroup.IsUpPlayer);
        }

        /// <summary>
        /// 连环炸弹鱼被打死：弹出框和连续爆炸的鱼阵（ZDXDeadEffectTip），分数在动画结束后加给自己；
        /// 其他玩家的分数直接加上
        /// </summary>
        public void HandleHitLhzdxFish(CMD_S_HitLhzdxFish hitFish, List<stLhzdxZhenItem> zhenList)
        {
            GameUIManager_42000116 gum = m_GameUIManager;
            int direction = m_GameManager.GetFishPlayerDirection(hitFish.btChairID);
            if (gum == null || direction < 0 || direction >= gum.PlayerGroups.Length)
            {
                return;
            }
            bool isMine = hitFish.btChairID == m_GameManager.MyUserInfo.iDeskStation;
            Transform tipPrefab = GamePoolManager_42000116.Instance.ZDXDeadEffectTipPrefab;
            // The tip needs a valid cannon level. Without the prefab or with a bad level, no
            // animation runs and my score is added at once below.
            if (tipPrefab != null && hitFish.btCannonLevelIndex < m_GameManager.ConfigData.nCannonLevelValSize)
            {
                Transform tipTrans = Instantiate(tipPrefab) as Transform;
                tipTrans.parent = gum.Parent_SecondUI;
                tipTrans.localPosition = Vector3.zero;
                tipTrans.localScale = Vector3.one;
                tipTrans.gameObject.SetActive(true);
                tipTrans.GetComponent<ZDXDeadEffectTip_42000116>().Show(hitFish, zhenList);
            }
            else if (isMine)
            {
                ChangeMineMoney(hitFish.iFishScore);
            }
            // Other players get their score immediately. Mine is added by the tip, or by the
            // branch above.
            if (!isMine && gum.PlayerGroups[direction].gameObject.activeInHierarchy)
            {
                gum.PlayerGroups[direction].ChangeMoney(hitFish.iFishScore);
            }
        }

        private IEnumerator ShowMoneyRewardEffect(UIPlayerGroup_42000116 playerGroup, int score, float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            // The group may have been hidden during the wait.
            if (playerGroup != null && playerGroup.gameObject.activeInHierarchy)
            {
                playerGroup.ShowMoneyRewardEffect(score);
            }
        }
        #endregion

        #region 特效
        /// <summary>
        /// 在 localPos（Parent_FirstUI 下的本地坐标）播放特效，5 秒后销毁
        /// </summary>
        public GameObject playtexiao(Transform prefab, Vector3 localPos)
        {
            if (prefab == null || m_GameUIManager == null)
            {
                return null;
            }
            Transform effect = Instantiate(prefab) as Transform;
            effect.parent = m_GameUIManager.Parent_FirstUI;
            effect.localPosition = localPos;
            effect.localScale = Vector3.one;
            effect.gameObject.SetActive(true);
            // Every effect is destroyed after 5 s, whatever its length.
            Destroy(effect.gameObject, 5.0f);
            return effect.gameObject;
        }

        /// <summary>
        /// 免费炮发射后去掉炮台上的特效
        /// </summary>
        public void Fish30RailgunGunEffectDestroy()
        {
            // Does nothing when no effect is stored.
            if (_fish30RailgunEffect != null)
            {
                Destroy(_fish30RailgunEffect);
                _fish30RailgunEffect = null;
            }
        }
        #endregion
    }
}
