/*
 * Fish creation and hit handling of 40000118 (the GameUIManager of this game has neither). The fish
 * prefabs come from the bundles FishA..FishH that HJLPLoading loads, each holding the kinds below by
 * the name "Fish_<kind>"; the lock box shows the special fish 21/23/24/25 with their own prefabs
 * (kind*10, e.g. "Fish_240"), taken from the bundle of the fish itself.
 */
using System.Collections;
using System.Collections.Generic;
using Game_Fish;
using UnityEngine;

namespace Game_40000118
{
    /// <summary>
    /// Single scene instance reached through Instance. Prefabs must be registered through
    /// InitFishA..InitFishH before CreateFish returns anything. Every fish created with
    /// isAddToFishList stays in FishList under its server ID until DestroyFish removes it.
    /// HandleHitFish marks hit fish dead, starts their gold effects and hands them to DestroyFish
    /// with the FishDeadTime delay.
    /// </summary>
    public class FishManager_40000118 : MonoBehaviour
    {
        //每个资源包中的鱼种类
        static readonly int[][] BundleFishKinds = new int[][]
        {
            new int[] { 1, 2, 3, 4, 5 },
            new int[] { 6, 7, 8, 9, 10 },
            new int[] { 11, 12, 13, 14, 15 },
            new int[] { 16, 17, 18, 19 },
            new int[] { 20, 21, 22, 210 },
            new int[] { 23, 24, 25, 230, 240, 250 },
            new int[] { 26, 27, 28 },
            new int[] { 29, 30, 31, 32, 33 },
        };

        /// <summary>
        /// 所有鱼的资源加载完成（HJLPLoading 设置）
        /// </summary>
        public bool IsAssetInitComplete = false;
        /// <summary>
        /// 特效资源包（小内存时为空，不播放特效）
        /// </summary>
        public AssetBundle particleAB;
        /// <summary>
        /// 场上的鱼（鱼ID -> 鱼）
        /// </summary>
        public Dictionary<uint, Fish_40000118> FishList = new Dictionary<uint, Fish_40000118>();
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
        /// Prefab per fish kind, filled by InitFish. A kind loaded twice keeps the last asset, and
        /// a kind whose name is absent from its bundle gets no entry.
        /// </summary>
        private Dictionary<int, Object> _fishAssets = new Dictionary<int, Object>();
        /// <summary>
        /// The one railgun effect on screen. It is kept so that a second kind-30 kill or
        /// Fish30RailgunGunEffectDestroy can remove it before it expires on its own after 5
        /// seconds.
        /// </summary>
        private GameObject _fish30RailgunEffect;
        /// <summary>
        /// Length of my current run of scoring hits; only hits from my own seat update it.
        /// </summary>
        private int _doubleHitCount;
        /// <summary>
        /// Taken from Time.realtimeSinceStartup, so the combo window is measured in real seconds,
        /// not scaled game time.
        /// </summary>
        private float _lastMyHitTime;

        private static FishManager_40000118 _instance;

        /// <summary>
        /// Searches the scene on first use and caches the result. After OnDestroy clears the cache,
        /// the next access searches again and returns null if no manager is left.
        /// </summary>
        public static FishManager_40000118 Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType(typeof(FishManager_40000118)) as FishManager_40000118;
                }
                return _instance;
            }
        }

        GameManager_40000118 m_GameManager
        {
            get { return GameManager_40000118.Instance; }
        }

        GameUIManager_40000118 m_GameUIManager
        {
            get { return GameUIManager_40000118.Instance; }
        }

        void OnDestroy()
        {
            _instance = null;
        }

        #region 资源
        /// <summary>
        /// Each entry point fixes the row of BundleFishKinds, A = row 0 through H = row 7, so the
        /// bundle must hold the prefabs named for that row.
        /// </summary>
        public void InitFishA(AssetBundle bundle) { InitFish(bundle, 0); }
        public void InitFishB(AssetBundle bundle) { InitFish(bundle, 1); }
        public void InitFishC(AssetBundle bundle) { InitFish(bundle, 2); }
        public void InitFishD(AssetBundle bundle) { InitFish(bundle, 3); }
        public void InitFishE(AssetBundle bundle) { InitFish(bundle, 4); }
        public void InitFishF(AssetBundle bundle) { InitFish(bundle, 5); }
        public void InitFishG(AssetBundle bundle) { InitFish(bundle, 6); }
        public void InitFishH(AssetBundle bundle) { InitFish(bundle, 7); }

        /// <summary>
        /// Loads "Fish_&lt;kind&gt;" for every kind of the row. A null bundle logs and adds
        /// nothing, so fish of that row later fail in CreateFish with a missing-asset error.
        /// </summary>
        private void InitFish(AssetBundle bundle, int group)
        {
            if (bundle == null)
            {
                Debug.LogError("FishManager_40000118: 鱼的资源包为空 " + group);
                return;
            }
            // group must be 0..7; other values index past the table.
            int[] kinds = BundleFishKinds[group];
            for (int i = 0; i < kinds.Length; i++)
            {
                Object asset = bundle.Load("Fish_" + kinds[i]);
                if (asset != null)
                {
                    _fishAssets[kinds[i]] = asset;
                }
            }
        }

        /// <summary>
        /// Tries the exact kind first. For kinds of 100 and above it falls back to kind / 10, e.g.
        /// 240 with no entry of its own uses the prefab of kind 24. A missing kind below 100 yields
        /// null.
        /// </summary>
        private Object GetFishAsset(int kind)
        {
            Object asset;
            if (_fishAssets.TryGetValue(kind, out asset) && asset != null)
            {
                return asset;
            }
            //锁定框里的特殊鱼没有单独的资源时用鱼本身
            if (kind >= 100 && _fishAssets.TryGetValue(kind / 10, out asset))
            {
                return asset;
            }
            return null;
        }

        /// <summary>
        /// Spaces kinds three depth units apart, e.g. kind 1 gets 5 and kind 2 gets 8. SetFishDepth
        /// puts sprites at depth - 1 and the label at depth + 1, so kind k occupies 3k+1..3k+3 and
        /// never overlaps the next kind.
        /// </summary>
        private int GetFishDepthByFishKind(int kind)
        {
            return 2 + kind * 3;
        }
        #endregion

        #region 创建鱼
        /// <summary>
        /// 创建一条鱼。isYuZhen：鱼阵的鱼（场景切换中也创建）；isTargetFish：锁定框里的鱼（不检查配置和状态）
        /// </summary>
        public Fish_40000118 CreateFish(CMD_S_FishTrace fishData, List<FishPoint> pointsList, int depth, bool isInitMove, bool isAddToFishList, bool isYuZhen, bool isTargetFish)
        {
            // Nothing is created before the assets are marked complete or while the UI manager is
            // missing; the caller gets null.
            if (!IsAssetInitComplete || m_GameUIManager == null)
            {
                return null;
            }
            // Lock box fish skip the config, path and state checks, so they may be created with a
            // null or one-point path.
            if (!isTargetFish)
            {
                // Ordinary fish need the config and at least two points, because InitMoveData
                // reads the first segment.
                if (!m_GameManager.HasReceiveConfigData || pointsList == null || pointsList.Count < 2)
                {
                    return null;
                }
                // In GameState_Jiesuan only formation fish are created; other fish arriving then
                // are dropped.
                if (!isYuZhen && m_GameManager.CurrentGameState == GameState_40000118.GameState_Jiesuan)
                {
                    return null;
                }
            }
            Object asset = GetFishAsset(fishData.btFishKind);
            if (asset == null)
            {
                Debug.LogError("FishManager_40000118: 没有鱼的资源 " + fishData.btFishKind);
                return null;
            }
            // Each fish is a fresh instance whose name carries kind and server ID, e.g.
            // "Fish_12_345".
            GameObject fishObj = Instantiate(asset) as GameObject;
            fishObj.name = "Fish_" + fishData.btFishKind + "_" + fishData.dwFishID;
            fishObj.layer = LayerMask.NameToLayer("Fish");   //bullets hit only what is on the fish layer
            // Parented under Parent_Fish first, then its scale is reset to one relative to that
            // parent.
            fishObj.transform.parent = m_GameUIManager.Parent_Fish;
            fishObj.transform.localScale = Vector3.one;
            if (pointsList != null && pointsList.Count > 0)
            {
                fishObj.transform.localPosition = pointsList[0].MovePoint;
            }
            fishObj.SetActive(true);
            // The prefab root must carry Fish_40000118. FishData and FishPointList are assigned
            // before InitMoveData because that method reads both.
            Fish_40000118 fish = fishObj.GetComponent<Fish_40000118>();
            fish.FishData = fishData;
            fish.FishPointList = pointsList;
            // Lock box fish use the given depth as is. Others use a positive given depth, or else
            // the kind depth, e.g. a formation fish passed 0 with kind 4 gets 14.
            fish.SetFishDepth(isTargetFish ? depth : (depth > 0 ? depth : GetFishDepthByFishKind(fishData.btFishKind)));
            // -1 hides the number, so lock box fish and fish without a positive base multiplier
            // show none; no zero padding is asked for.
            fish.SetLabelNumText(isTargetFish || fishData.iBaseMul <= 0 ? -1 : fishData.iBaseMul, 0);
            // Callers that pass false, such as formation fish, must start movement themselves.
            // Until then IsCanMove stays false and Update does not move the fish.
            if (isInitMove)
            {
                fish.InitMoveData();
            }
            if (isAddToFishList)
            {
                // A fish whose ID is already on the field replaces the old one, which is destroyed
                // at once. DestroyFish removes the old entry, then the new fish is stored under
                // the same ID.
                Fish_40000118 oldFish;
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
        public Fish_40000118 CreateFish(CMD_S_FishTrace fishData, List<FishPoint> pointsList)
        {
            // Form used for queued server fish: kind depth, moving at once, listed, and neither a
            // formation nor a lock box fish.
            return CreateFish(fishData, pointsList, GetFishDepthByFishKind(fishData.btFishKind), true, true, false, false);
        }

        /// <summary>
        /// 销毁鱼（time 秒后），并从鱼列表中移除
        /// </summary>
        public void DestroyFish(Fish_40000118 fish, float time)
        {
            if (fish == null)
            {
                return;
            }
            // Removes the entry only if it still points at this fish. Destroying a fish that was
            // already replaced under the same ID therefore leaves its successor listed.
            Fish_40000118 listFish;
            if (FishList.TryGetValue(fish.FishData.dwFishID, out listFish) && listFish == fish)
            {
                FishList.Remove(fish.FishData.dwFishID);
            }
            GameUIManager_40000118 gum = m_GameUIManager;
            if (gum != null)
            {
                // If my own group still follows this fish, an unlock is sent first so the lock
                // does not outlive the fish.
                for (int i = 0; i < gum.PlayerGroups.Length; i++)
                {
                    if (gum.PlayerGroups[i] != null && fish.Equals(gum.PlayerGroups[i].FollowTargetFish) && gum.PlayerGroups[i].IsMyGroup)
                    {
                        gum.Send_LockFish(false, fish.FishData.dwFishID, null);
                    }
                }
            }
            // Marking it dead disables its collider and IsCanHit, so it takes no bullets during
            // the delay before Destroy runs.
            fish.IsDead = true;
            Destroy(fish.gameObject, time);
        }
        #endregion

        #region 击中鱼
        /// <summary>
        /// Applies one hit result. It credits the seat, kills the main fish and any sub fish still
        /// alive, and applies a prop gun. For a positive score it also starts the money animation,
        /// the delayed big reward and my combo count.
        /// </summary>
        public void HandleHitFish(CMD_S_HitFish hitFishMsg, List<HitSubFishItem> subFishList)
        {
            GameUIManager_40000118 gum = m_GameUIManager;
            int direction = m_GameManager.GetFishPlayerDirection(hitFishMsg.wChairID);
            // Chairs outside 0..3 map to -1 and are ignored, as is every hit while the UI manager
            // is gone.
            if (gum == null || direction < 0 || direction >= gum.PlayerGroups.Length)
            {
                return;
            }
            UIPlayerGroup_40000118 playerGroup = gum.PlayerGroups[direction];
            bool isMine = hitFishMsg.wChairID == m_GameManager.MyUserInfo.iDeskStation;
            // The score change shows only on a visible seat panel, while the money animation below
            // runs regardless.
            if (playerGroup.gameObject.activeInHierarchy)
            {
                playerGroup.ChangeMoney(hitFishMsg.iFishScore);
            }
            // Cannon value comes from the config by level index. It falls back to 1 for an
            // out-of-range index or a non-positive entry, which also keeps the division below from
            // dividing by zero.
            int cannonValue = 1;
            if (hitFishMsg.byCannonLevelIndex < m_GameManager.ConfigData.nCannonLevelValSize && m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex] > 0)
            {
                cannonValue = m_GameManager.ConfigData.nCannonLevelValList[hitFishMsg.byCannonLevelIndex];
            }
            // Integer multiplier, e.g. score 5000 with cannon value 100 gives 50 and reaches the
            // default BigRewardBeilv, while 4999 gives 49 and no big reward.
            int beilv = hitFishMsg.iFishScore / cannonValue;

            Fish_40000118 deadFish;
            // The fish may already be gone; then score, prop and effects still apply without a
            // kill.
            FishList.TryGetValue(hitFishMsg.dwFishID, out deadFish);
            if (deadFish != null && !deadFish.IsDead)
            {
                KillFish(deadFish, playerGroup, hitFishMsg.iFishScore, beilv);
                if (deadFish.IsShake && gum.ShakeControl != null)
                {
                    gum.ShakeControl.Shake();
                }
                // Checks the kind in the message, not the fish object. The previous railgun effect
                // is removed, and the new one is placed at Fish30DeadParticlePos, or at the panel
                // centre when that is unset.
                if (hitFishMsg.btFishKind == 30)
                {
                    //电磁炮鱼：电磁炮特效，开炮时消失
                    Fish30RailgunGunEffectDestroy();
                    _fish30RailgunEffect = playtexiao(playerGroup.Fish30DeadParticlePos != null ? playerGroup.Fish30DeadParticlePos.position : playerGroup.Trans_Center.position, "Particle_Railgun");
                }
            }
            //一起死亡的鱼
            if (subFishList != null)
            {
                // Each sub fish gets its own multiplier from its own score with the same cannon
                // value; IDs not on the field or already dead are skipped.
                for (int i = 0; i < subFishList.Count; i++)
                {
                    Fish_40000118 subFish;
                    if (FishList.TryGetValue(subFishList[i].dwFishID, out subFish) && subFish != null && !subFish.IsDead)
                    {
                        KillFish(subFish, playerGroup, subFishList[i].iFishScore, subFishList[i].iFishScore / cannonValue);
                    }
                }
            }
            //得到的炮（免费炮）
            if (hitFishMsg.btPropMark != 0)
            {
                // A non-zero prop mark switches the gun status even when the score is zero.
                playerGroup.ChangeGunStatus(hitFishMsg.btPropMark);
            }
            if (hitFishMsg.iFishScore > 0)
            {
                // The flag is true for seats 2 and 3, the upper seats.
                playerGroup.AddMoneyAnimation(hitFishMsg.iFishScore, beilv, direction >= 2);
                if (beilv >= BigRewardBeilv)
                {
                    // The big reward waits FishDeadTime, so it appears once the fish has been
                    // removed.
                    StartCoroutine(ShowMoneyRewardEffect(playerGroup, hitFishMsg.iFishScore, FishDeadTime));
                }
                if (isMine)
                {
                    //连击
                    _doubleHitCount = Time.realtimeSinceStartup - _lastMyHitTime <= DoubleHitInterval ? _doubleHitCount + 1 : 1;
                    _lastMyHitTime = Time.realtimeSinceStartup;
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
        private void KillFish(Fish_40000118 fish, UIPlayerGroup_40000118 playerGroup, int score, int beilv)
        {
            // Set at once, ahead of the delayed destroy, so the fish stops moving and a later
            // message cannot kill it twice.
            fish.IsDead = true;
            fish.IsCanMove = false;
            // The fish position is taken in the gold pool's local space, while the target stays in
            // world space.
            Vector3 fishPos = GamePoolManager_40000118.Instance.GoldSpawnPool.transform.InverseTransformPoint(fish.transform.position);
            ShowGoldNum(fish, score);
            MoneyPoint moneyPoint = new MoneyPoint();
            moneyPoint.FishPos = fishPos;
            moneyPoint.TargetPos = playerGroup.Trans_Center.position;
            moneyPoint.FishBeilv = beilv;
            // The gold effect lasts 0.1 s less than the fish's remaining life, e.g. 1.4 s with the
            // default 1.5, so it ends before the fish is destroyed.
            GoldEffectManager_40000118.Instance.PlayGoldEffect(moneyPoint, FishDeadTime - 0.1f, beilv);
            DestroyFish(fish, FishDeadTime);
        }

        /// <summary>
        /// 鱼身上的得分数字（跟随鱼，鱼销毁后回到对象池）
        /// </summary>
        private void ShowGoldNum(Fish_40000118 fish, int score)
        {
            GamePoolManager_40000118 pool = GamePoolManager_40000118.Instance;
            // No number is shown for zero or negative scores, or when the pool has no number
            // prefab.
            if (pool.Trans_MoneyNum == null || score <= 0)
            {
                return;
            }
            Transform numTrans = pool.GoldNumSpawnPool.Spawn(pool.Trans_MoneyNum);
            numTrans.localScale = Vector3.one;
            UILabel numLabel = numTrans.GetComponentInChildren<UILabel>();
            if (numLabel != null)
            {
                numLabel.text = score.ToString();
            }
            // The component is added at run time when the pooled prefab lacks it, so every spawned
            // number follows its fish.
            FishDeadGoldMoneyControl_40000118 control = numTrans.GetComponent<FishDeadGoldMoneyControl_40000118>();
            if (control == null)
            {
                control = numTrans.gameObject.AddComponent<FishDeadGoldMoneyControl_40000118>();
            }
            control.FishTrans = fish.transform;
        }

        /// <summary>
        /// After the wait the seat may have been vacated, so the effect is shown only if its panel
        /// is still active.
        /// </summary>
        private IEnumerator ShowMoneyRewardEffect(UIPlayerGroup_40000118 playerGroup, int score, float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            if (playerGroup != null && playerGroup.gameObject.activeInHierarchy)
            {
                playerGroup.ShowMoneyRewardEffect(score);
            }
        }
        #endregion

        #region 特效
        /// <summary>
        /// 在 pos（世界坐标）播放特效，5 秒后销毁
        /// </summary>
        public GameObject playtexiao(Vector3 pos, string psName)
        {
            // Returns null without a particle bundle or UI manager, so the railgun caller just has
            // nothing stored to remove later.
            if (particleAB == null || m_GameUIManager == null)
            {
                return null;
            }
            Object asset = particleAB.Load(psName);
            if (asset == null)
            {
                return null;
            }
            GameObject effect = Instantiate(asset) as GameObject;
            // The parent is set before the world position, so pos stays in world coordinates;
            // scale is then reset to one inside Parent_FirstUI.
            effect.transform.parent = m_GameUIManager.Parent_FirstUI;
            effect.transform.position = pos;
            effect.transform.localScale = Vector3.one;
            effect.SetActive(true);
            Destroy(effect, 5.0f);
            return effect;
        }

        /// <summary>
        /// 电磁炮发射后去掉电磁炮特效
        /// </summary>
        public void Fish30RailgunGunEffectDestroy()
        {
            // Does nothing when no effect is stored; clearing the field keeps a later call from
            // acting on a destroyed object.
            if (_fish30RailgunEffect != null)
            {
                Destroy(_fish30RailgunEffect);
                _fish30RailgunEffect = null;
            }
        }
        #endregion
    }
}
