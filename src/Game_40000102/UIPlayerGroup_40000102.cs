/*
 * One seat's panel of game 40000102: the same class as UIPlayerGroup_40000100 for this game's
 * prefabs; the table holds the money-stack prefabs as MoneyAnimation_1 (lower row) and
 * MoneyAnimation_2 (upper row).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Game_Fish;
#pragma warning disable
namespace Game_40000102
{
    /// <summary>
    /// Drives one seat's panel: the barrels and their turning, the lock-on preview of a target
    /// fish, bullet spawning and the per-seat bullet table, the money label, and the timed reward,
    /// flash, upgrade-particle and combo effects. Init must run before ShowUserInfo or
    /// AddMoneyAnimation, because it allocates MoneyAnimations and caches LocalTransCenterPos.
    /// Update keeps the lock and its countdowns current each frame.
    /// </summary>
    public class UIPlayerGroup_40000102 : MonoBehaviour
    {
        /// <summary>
        /// Sorting depth given to the locked-fish clone. The multiplier label is placed at this
        /// value plus one, so it draws above the clone.
        /// </summary>
        private const int Clone_Fish_Depth = 215;

        public GameObject Obj_ShotTarget;
        public GameObject Obj_BigMoneyReward;
        public GameObject Obj_SmallMoneyReward;
        public GameObject Obj_EXPLevelGroup;
        public GameObject Obj_UpEXPLevelAni;
        public Transform Parent_Gun;
        public Transform Trans_BulletPosition;
        public Transform Trans_Center;
        public GameObject[] Obj_GunTwos;
        public GameObject[] Obj_GunThrees;
        public GameObject[] Obj_PaoZhuos;
        public GameObject[] Obj_Effect_Flashs;
        public UISpriteAnimation UISpriteAni_Boom;
        public UISlider UISlider_Exp;
        public UILabel UILbl_ExpLevel;
        public UILabel UILbl_ExpLevelPercent;
        public Transform Trans_Aim;        
        public UILabel UILbl_GunLevel;
        public UILabel UILbl_NickName;
        public UILabel UILbl_LeftBullet;
        public UILabel UILbl_SmallMoneyReward;
        public UILabel UILbl_BigMoneyReward;
        public UILabel UILbl_Aim;
        public UITexture UITexture_Aim;
        public UISprite UISprite_Power;
        public SUserBaseInfo UserInfo;
        public UIButton UIBtn_Minus;
        public UIButton UIBtn_Add;

        [HideInInspector]
        public bool IsMyGroup = false;
        [HideInInspector]
        public Fish_40000102 FollowTargetFish = null;
        [HideInInspector]
        public Dictionary<ushort, Bullet_40000102> DicBullets = new Dictionary<ushort, Bullet_40000102>();

        /// <summary>
        /// Preview copy of FollowTargetFish shown under Obj_ShotTarget. Update uses it being
        /// non-null to tell that a lock display is live and must be torn down once the target stops
        /// being hittable.
        /// </summary>
        private GameObject FollowTargetCloneFishObj = null;
        /// <summary>
        /// Slots that the money-stack objects are parented to. AddMoneyAnimation uses indices 0 to
        /// 2, so at least three transforms are needed.
        /// </summary>
        public Transform[] Parent_MoneyAnimations;
        [HideInInspector]
        public GameObject[] MoneyAnimations;

        /// <summary>
        /// Countdown in seconds for the reward banners. ShowMoneyRewardEffect sets it, and Update
        /// hides both banners when it reaches zero.
        /// </summary>
        private float MoneyRewardTime = 0.0f;
        /// <summary>
        /// Countdown for the own-seat flash effects. ShowUserInfo sets it to 10 for the local seat,
        /// and Update switches off every entry of Obj_Effect_Flashs when it runs out.
        /// </summary>
        private float MyFlashEffectTime = 0f;
        /// <summary>
        /// Flipped on every AddMoneyAnimation call and passed to the new stack. Consecutive stacks
        /// therefore receive alternating values.
        /// </summary>
        private bool IsMoneyRed = false;

        // 改变状态的时候一定要调用PowerFlag
        private byte _PowerFlag = 0;

        // 炮台的朝向，用于计算准心在瞄准鱼后弹出的方向
        public int Direction = 0;

        // 保存本地坐标系下炮台中心
        public Vector3 LocalTransCenterPos = Vector3.zero;

        /// <summary>
        /// True only while the stored flag is zero. Going through PowerFlag or SetPower keeps the
        /// power sprite in step with this value.
        /// </summary>
        public bool IsNormalFlag
        {
            get { return _PowerFlag == 0; }
        }

        /// <summary>
        /// Minimum gap between drawn shots for other seats. ShotGun sets it to 0.04 and Update
        /// counts it down by frame time.
        /// </summary>
        private float ShotIntervalTime = 0.0f;

        [HideInInspector]
        public int HelJiQiRen_ID = 0;               // 安装了机器人的玩家id
        private UILabel label_target_fish_beilv;    // 瞄准鱼类的倍率
        private Transform trans_dounble_hit;        // 连击
        private UILabel label_double_hit_count;     // 连击数量
        private ParticleSystem change_gun_particle; // 升级特效
        /// <summary>
        /// Handle of the running combo-hide coroutine, kept so DoubleHit can stop it before
        /// starting a new one.
        /// </summary>
        private IEnumerator double_hit_routine;

        void Start()
        {
            // The multiplier label is optional: if the child is missing, SetLockFish skips writing
            // the multiplier.
            Transform trans_target_beilv = Obj_ShotTarget.transform.FindChild("FishBeilv");
            if (trans_target_beilv != null)
            {
                label_target_fish_beilv = trans_target_beilv.GetComponent<UILabel>();
            }

            // 连击
            trans_dounble_hit = transform.FindChild("LianJi_Flash");
            // Unlike FishBeilv, the combo child and its Label_Num are required. A missing one
            // makes Start throw, and DoubleHit later relies on these fields.
            label_double_hit_count = trans_dounble_hit.FindChild("Label_Num").GetComponent<UILabel>();
            trans_dounble_hit.gameObject.SetActive(false);
        }

        public void Init()
        {
            HideAllUI();

            // The panel starts inactive. Start therefore runs only when the seat is first
            // activated, not when Init is called.
            gameObject.SetActive(false);

            // Five slots are allocated, but AddMoneyAnimation only rotates through indices 0 to 2.
            MoneyAnimations = new GameObject[5];

            // 保存中心炮台的本地位置
            LocalTransCenterPos = GameUIManager_40000102.Instance.Parent_FirstUI.InverseTransformPoint(Parent_Gun.position);
        }

        /// <summary>
        /// Resets the panel to a blank state: effects off, lock visuals hidden, reward banners and
        /// every barrel variant hidden. It then rewires the two level buttons. EventDelegate.Set
        /// replaces the existing onClick list, so calling this again from ShowUserInfo does not
        /// stack handlers.
        /// </summary>
        private void HideAllUI()
        {
            UISpriteAni_Boom.enabled = false;
            UISprite_Power.gameObject.SetActive(false);
            Obj_ShotTarget.SetActive(false);
            UITexture_Aim.gameObject.SetActive(false);
            Trans_Aim.gameObject.SetActive(false);
            Obj_BigMoneyReward.SetActive(false);
            Obj_SmallMoneyReward.SetActive(false);
            Obj_EXPLevelGroup.SetActive(false);
            for (int i = 0; i < Obj_GunTwos.Length; i++)
            {
                Obj_GunTwos[i].SetActive(false);
            }
            for (int i = 0; i < Obj_GunThrees.Length; i++)
            {
                Obj_GunThrees[i].SetActive(false);
            }
            for (int i = 0; i < Obj_PaoZhuos.Length; i++)
            {
                Obj_PaoZhuos[i].SetActive(false);
            }
            for (int i = 0; i < Obj_Effect_Flashs.Length; i++)
            {
                Obj_Effect_Flashs[i].SetActive(false);
            }

            if (UIBtn_Minus != null)
            {
                UIBtn_Minus.gameObject.SetActive(false);
                EventDelegate.Set(UIBtn_Minus.onClick, OnBtnMinusGunLevelPress);
            }
            if (UIBtn_Add != null)
            {
                UIBtn_Add.gameObject.SetActive(false);
                EventDelegate.Set(UIBtn_Add.onClick, OnBtnAddGunLevelPress);
            }
        }

        private void OnBtnMinusGunLevelPress()
        {
            // The panel only raises the request. GameUIManager_40000102 decides the new level and
            // reports back through ChangeGunLevel or ShotGun.
            GameUIManager_40000102.Instance.ChangeGunLevel(false);
        }

        private void OnBtnAddGunLevelPress()
        {
            GameUIManager_40000102.Instance.ChangeGunLevel(true);
        }

        /// <summary>
        /// Binds a seat to a user and redraws everything from scratch. Call it whenever the
        /// occupant changes. The arrays indexed below need at least six entries, since index 5 is
        /// used directly.
        /// </summary>
        public void ShowUserInfo(SUserBaseInfo userInfo, bool isMy)
        {
            HideAllUI();

            UserInfo = userInfo;

            // A fresh dictionary means bullets recorded for the previous occupant are no longer
            // tracked by this seat.
            DicBullets = new Dictionary<ushort, Bullet_40000102>();

            int gunLevel = GameUIManager_40000102.Instance.GetGunLevelByVIPLevel(UserInfo.iVipLevel);

            // 改为只有一种炮台。
            Obj_PaoZhuos[5].SetActive(true);

            // 初始化经验数据
            if (GameManager_40000102.Instance.HasReceiveConfigData)
            {
                // The initial barrel count is read from the first config entry: a value of 2 shows
                // the two-barrel variant, and any other value shows the three-barrel variant. Both
                // are skipped until config data has arrived.
                UILbl_GunLevel.text = GameManager_40000102.Instance.ConfigData.nCannonLevelValList[0].ToString();

                if (GameManager_40000102.Instance.ConfigData.nCannonShowNumList[0] == 2)
                {
                    Obj_GunTwos[5].SetActive(true);
                }
                else
                {
                    Obj_GunThrees[5].SetActive(true);
                }

                ShowExpInfo();
            }

            UILbl_LeftBullet.text = userInfo.iMoney.ToString();
            UILbl_NickName.text = userInfo.szNickName;

            // Assigned through the property so the power sprite follows. A zero flag leaves the
            // sprite name unchanged, and HideAllUI has already hidden it.
            PowerFlag = 0;
            MyFlashEffectTime = 0.0f;

            IsMyGroup = false;

            if (isMy)
            {
                MyFlashEffectTime = 10.0f;

                IsMyGroup = true;

                Obj_Effect_Flashs[5].SetActive(true);

                Trans_Aim.GetComponent<UISprite>().spriteName = "Aim_Green";

                UITexture_Aim.mainTexture = GameUIManager_40000102.Instance.Texture_AimGreen;
                // The local seat gets a leading zero, so station 0 reads "01". Other seats show
                // only the number, so station 2 reads "3".
                UILbl_Aim.text = "0" + (UserInfo.iDeskStation + 1).ToString();

                UIBtn_Minus.gameObject.SetActive(true);
                UIBtn_Add.gameObject.SetActive(true);
            }
            else
            {
                UILbl_Aim.text = (UserInfo.iDeskStation + 1).ToString();
                UITexture_Aim.mainTexture = GameUIManager_40000102.Instance.Texture_AimBlue;
                Trans_Aim.GetComponent<UISprite>().spriteName = "Aim_Blue";
            }
        }

        public void ShowExpInfo()
        {
            int up, ui;
            float uv;
        }

        public IEnumerator UpdateExpLevel(MSG_GR_UpdateLevel updateLevelMsg)
        {
            yield break;
        }

        /// <summary>
        /// 设置炮台朝向
        /// </summary>
        private void SetParentGunEulerAngle()
        {
            // 计算目标与炮台中心连线的夹角。
            Vector3 targetPos = GameUIManager_40000102.Instance.Parent_FirstUI.InverseTransformPoint(FollowTargetFish.transform.position);
            // The target's z is reused for the center, so only the x and y offset decides the
            // direction.
            Vector3 dir = (targetPos - new Vector3(LocalTransCenterPos.x, LocalTransCenterPos.y, targetPos.z)).normalized;

            // Vector3.Angle is unsigned and ranges from 0 to 180, measured from the +x axis. A
            // target straight to the right gives 0, and one straight up gives 90.
            float angle = Vector3.Angle(dir, Vector3.right);
            // Seats with Direction 2 or below turn by angle-90 and the rest by 90-angle. For a
            // target straight up (angle 90) both give 0, while a target to the right gives -90 or
            // 90 respectively.
            if (Direction <= 2)
            {
                Parent_Gun.localEulerAngles = new Vector3(0.0f, 0.0f, angle - 90);
            }
            else
            {
                Parent_Gun.localEulerAngles = new Vector3(0.0f, 0.0f, 90 - angle);
            }
        }

        void Update()
        {
            // A target stored by SetLockFish while not hittable has no clone. Once it becomes
            // hittable, this branch calls SetLockFish again to build the preview.
            if (FollowTargetFish != null && !FollowTargetFish.IsDead && FollowTargetFish.IsCanHit)
            {
                if (FollowTargetCloneFishObj == null)
                {
                    SetLockFish(FollowTargetFish);
                }

                // 世界坐标系下。
                SetParentGunEulerAngle();

                Vector3 posFish = FollowTargetFish.GetFishLocalPosition();
                Vector3 posGun = GameUIManager_40000102.Instance.Parent_FirstUI.InverseTransformPoint(Parent_Gun.position);
                posGun = new Vector3(posGun.x, posGun.y, posFish.z);
                // Distance in Parent_FirstUI space, truncated to an integer, between the barrel
                // pivot and the fish at a shared z.
                int distance = (int)((posFish - posGun).magnitude);
                // The aim trail is sized in whole 52-unit steps after a 25-unit margin and one
                // step less. For example, a distance of 300 gives (275/52)-1 = 4 steps, so a width
                // of 208. Anything up to 128 gives zero.
                int traceCount = (distance - 25) / 52 - 1;
                if (traceCount > 0)
                {
                    UITexture_Aim.width = traceCount * 52;
                }
                else
                {
                    UITexture_Aim.width = 0;
                }

                Trans_Aim.position = FollowTargetFish.transform.position;
            }
            else if (FollowTargetCloneFishObj != null)
            {
                // Reached once the locked fish has died, become unhittable or been cleared. The
                // preview and markers are torn down and FollowTargetFish is reset, so the lock is
                // dropped rather than resumed.
                Destroy(FollowTargetCloneFishObj);

                Trans_Aim.gameObject.SetActive(false);
                UITexture_Aim.gameObject.SetActive(false);

                Obj_ShotTarget.SetActive(false);

                // The local seat's marker hides other seats' markers on the same fish (see
                // SetLockFish). Here those markers are shown again because the local lock is
                // ending.
                if (IsMyGroup && FollowTargetFish != null)
                {
                    for (int i = 0; i < GameUIManager_40000102.Instance.PlayerGroups.Length; i++)
                    {
                        if (FollowTargetFish.Equals(GameUIManager_40000102.Instance.PlayerGroups[i].FollowTargetFish) && !GameUIManager_40000102.Instance.PlayerGroups[i].IsMyGroup)
                        {
                            GameUIManager_40000102.Instance.PlayerGroups[i].Trans_Aim.gameObject.SetActive(true);
                        }
                    }

                }
                FollowTargetFish = null;
            }

            // 射击间隔
            if (ShotIntervalTime > 0.0f)
            {
                // Only ShotGun for other seats checks this value, so the local seat's shots are
                // never throttled.
                ShotIntervalTime -= Time.deltaTime;
            }

            if (MoneyRewardTime > 0.0f)
            {
                MoneyRewardTime -= Time.deltaTime;

                if (MoneyRewardTime <= 0.0f)
                {
                    Obj_SmallMoneyReward.SetActive(false);
                    Obj_BigMoneyReward.SetActive(false);
                }
            }
            if (MyFlashEffectTime > 0.0f)
            {
                MyFlashEffectTime -= Time.deltaTime;

                if (MyFlashEffectTime <= 0f)
                {
                    for (int i = 0; i < Obj_Effect_Flashs.Length; i++)
                    {
                        Obj_Effect_Flashs[i].SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Shows one banner and hides the other, so only the latest reward is visible. Every call
        /// restarts the five-second timer, which Update uses to hide both banners.
        /// </summary>
        public void ShowMoneyRewardEffect(int totalMoney, bool isBig)
        {
            if (isBig)
            {
                Obj_SmallMoneyReward.SetActive(false);
                Obj_BigMoneyReward.SetActive(true);
                UILbl_BigMoneyReward.text = totalMoney.ToString();
            }
            else
            {
                Obj_SmallMoneyReward.SetActive(true);
                Obj_BigMoneyReward.SetActive(false);
                UILbl_SmallMoneyReward.text = totalMoney.ToString();
            }

            MoneyRewardTime = 5.0f;
        }

        /// <summary>
        /// Keeps up to three stacks, newest in slot 0. The object in slot 2 is destroyed, slot 1
        /// moves to 2 and slot 0 moves to 1, then the new one takes slot 0. Every filled slot is
        /// then re-parented to the matching Parent_MoneyAnimations entry, so older stacks step one
        /// slot along.
        /// </summary>
        public void AddMoneyAnimation(int totalMoney, int rateNum, bool isUp)
        {
            if (MoneyAnimations[2] != null)
            {
                Destroy(MoneyAnimations[2]);
            }

            // i is a byte. After i = 1 it decrements to 0, the condition fails and the loop ends,
            // so only two moves happen.
            for (byte i = 2; i >= 1; i--)
            {
                MoneyAnimations[i] = MoneyAnimations[i - 1];
            }

            GameObject obj;

            if (isUp)
            {
                obj = Instantiate(GameUIManager_40000102.Instance.MoneyAnimation_2) as GameObject;
            }
            else
            {
                obj = Instantiate(GameUIManager_40000102.Instance.MoneyAnimation_1) as GameObject;
            }

            MoneyAnimations[0] = obj;

            for (byte i = 0; i < 3; i++)
            {
                if (MoneyAnimations[i] != null)
                {
                    // Identity local transform puts each stack exactly on its slot's anchor,
                    // whichever slot it held before.
                    MoneyAnimations[i].transform.parent = Parent_MoneyAnimations[i];
                    MoneyAnimations[i].transform.localPosition = Vector3.zero;
                    MoneyAnimations[i].transform.localEulerAngles = Vector3.zero;
                    MoneyAnimations[i].transform.localScale = Vector3.one;
                }
            }

            IsMoneyRed = !IsMoneyRed;

            obj.GetComponent<UIMoneyEffect_40000102>().InitData(totalMoney, rateNum, IsMoneyRed, isUp);
        }

        /// <summary>
        /// Shows either the two-barrel or three-barrel variant at the index the VIP level maps to,
        /// and returns the active one for ShotGun to animate. bulletLevel is only displayed.
        /// </summary>
        public GameObject ChangeGunLevel(int bulletLevel, bool isTwo)
        {
            UILbl_GunLevel.text = bulletLevel.ToString();
            int gunLevel = GameUIManager_40000102.Instance.GetGunLevelByVIPLevel(UserInfo.iVipLevel);

            if (isTwo)
            {
                // The upgrade particle plays only on a real switch from three barrels to two.
                // Repeating the same variant, or a state where neither was shown, stays silent.
                if (Obj_GunThrees[gunLevel].activeSelf && !Obj_GunTwos[gunLevel].activeSelf)
                {
                    PlayGunChangeParticle();
                }

                Obj_GunTwos[gunLevel].SetActive(true);
                Obj_GunThrees[gunLevel].SetActive(false);

                return Obj_GunTwos[gunLevel];
            }
            else
            {
                // Mirror case: the particle plays only when switching from two barrels to three.
                if (!Obj_GunThrees[gunLevel].activeSelf && Obj_GunTwos[gunLevel].activeSelf)
                {
                    PlayGunChangeParticle();
                }

                Obj_GunThrees[gunLevel].SetActive(true);
                Obj_GunTwos[gunLevel].SetActive(false);

                return Obj_GunThrees[gunLevel];
            }
        }

        /// <summary>
        /// Replaces this seat's lock. Passing null clears it, and a fish that is not hittable is
        /// stored without visuals so Update can finish the lock later. Other seats' markers are
        /// hidden while the local seat locks the same fish and are restored when the local lock
        /// moves elsewhere.
        /// </summary>
        public void SetLockFish(Fish_40000102 targetFish)
        {
            if (FollowTargetCloneFishObj != null)
            {
                Destroy(FollowTargetCloneFishObj);
            }

            // 鱼需要在炮台射程范围内
            if (targetFish != null && !targetFish.IsCanHit)
            {
                // FollowTargetFish is still updated here, which is what lets Update retry once
                // IsCanHit turns true.
                Trans_Aim.gameObject.SetActive(false);
                UITexture_Aim.gameObject.SetActive(false);
                Obj_ShotTarget.SetActive(false);
                FollowTargetFish = targetFish;
                return;
            }

            // The old target is still in FollowTargetFish at this point, so the other seats'
            // markers hidden for it are made visible again before switching.
            if (IsMyGroup && FollowTargetFish != null)
            {
                for (byte i = 0; i < GameUIManager_40000102.Instance.PlayerGroups.Length; i++)
                {
                    if (FollowTargetFish.Equals(GameUIManager_40000102.Instance.PlayerGroups[i].FollowTargetFish) && !GameUIManager_40000102.Instance.PlayerGroups[i].IsMyGroup)
                    {
                        GameUIManager_40000102.Instance.PlayerGroups[i].Trans_Aim.gameObject.SetActive(true);
                    }
                }
            }

            if (targetFish != null)
            {
                // CreateFish may return null. In that case nothing is shown, but FollowTargetFish
                // is still set at the end.
                FollowTargetCloneFishObj = GameUIManager_40000102.Instance.CreateFish(targetFish.FishData, targetFish.FishPointList, Clone_Fish_Depth, false, false);

                if (FollowTargetCloneFishObj != null)
                {
                    Obj_ShotTarget.SetActive(true);
                    if (label_target_fish_beilv != null)
                    {
                        // Kinds 23 and above, except 28, show "???". Other kinds read their base
                        // multiple from fishTypeBaseMul at kind minus one, so kind 1 reads the
                        // first entry.
                        if (targetFish.FishData.btFishKind >= 23 && targetFish.FishData.btFishKind != 28)
                        {
                            label_target_fish_beilv.text = "???";
                        }
                        else
                        {
                            label_target_fish_beilv.text = string.Format("x{0}", GameManager_40000102.Instance.ConfigData.fishTypeBaseMul[targetFish.FishData.btFishKind - 1].nBaseMultiple);
                        }
                        label_target_fish_beilv.depth = Clone_Fish_Depth + 1;
                    }
                    Trans_Aim.gameObject.SetActive(true);
                    UITexture_Aim.gameObject.SetActive(true);

                    if (IsMyGroup)
                    {
                        for (byte i = 0; i < GameUIManager_40000102.Instance.PlayerGroups.Length; i++)
                        {
                            // Only one marker per fish should show when the local seat shares a
                            // target, so the other seats' markers are hidden in favour of the
                            // local one.
                            if (targetFish.Equals(GameUIManager_40000102.Instance.PlayerGroups[i].FollowTargetFish) && !GameUIManager_40000102.Instance.PlayerGroups[i].IsMyGroup)
                            {
                                GameUIManager_40000102.Instance.PlayerGroups[i].Trans_Aim.gameObject.SetActive(false);
                            }
                        }
                    }
                    else
                    {
                        // The same rule seen from another seat: if the local seat already locks
                        // this fish, this seat's marker stays hidden.
                        if (targetFish.Equals(GameUIManager_40000102.Instance.MyPlayerGroup.FollowTargetFish))
                        {
                            Trans_Aim.gameObject.SetActive(false);
                        }
                    }

                    // With its collider off and its Fish_40000102 component disabled, the clone
                    // neither takes hits nor runs its own per-frame logic. It stays a static
                    // preview under Obj_ShotTarget.
                    FollowTargetCloneFishObj.collider.enabled = false;
                    FollowTargetCloneFishObj.GetComponent<Fish_40000102>().MyChildObj.SetActive(true);
                    FollowTargetCloneFishObj.GetComponent<Fish_40000102>().enabled = false;

                    FollowTargetCloneFishObj.transform.parent = Obj_ShotTarget.transform;
                    FollowTargetCloneFishObj.transform.localPosition = Vector3.zero;
                    FollowTargetCloneFishObj.transform.localEulerAngles = new Vector3(-90.0f, 90.0f, 0.0f);

                    // Scaling is applied after re-parenting and zeroing the local position, so it
                    // works in Obj_ShotTarget's space.
                    FollowTargetCloneFishObj.GetComponent<Fish_40000102>().SetTargetFishScale();
                }
            }
            else
            {
                Trans_Aim.gameObject.SetActive(false);
                UITexture_Aim.gameObject.SetActive(false);
                Obj_ShotTarget.SetActive(false);
            }

            FollowTargetFish = targetFish;
        }

        /// <summary>
        /// Setting the flag updates the sprite name only for the energy and bomb types. Visibility
        /// is handled by SetPower.
        /// </summary>
        private byte PowerFlag
        {
            get { return _PowerFlag; }
            set
            {
                _PowerFlag = value;

                if (_PowerFlag == (byte)GunBulletType.enEnergy)
                {
                    UISprite_Power.spriteName = "UI_Game_Nengliangpao";
                }
                else if (_PowerFlag == (byte)GunBulletType.enBomb)
                {
                    UISprite_Power.spriteName = "Icon_Zhonglipao";
                }
            }
        }

        public void SetPower(byte flag)
        {
            PowerFlag = flag;

            // Any flag other than enNormal shows the power sprite.
            bool isBomb = (flag == (byte)GunBulletType.enNormal) ? false : true;
            UISprite_Power.gameObject.SetActive(isBomb);
        }

        /// <summary>
        /// Adds a signed amount to the seat's balance and clamps it at zero for display. For the
        /// local seat, the same unclamped amount is also applied to CommonBase._MyUserInfo. For
        /// example, a balance of 5 changed by -10 shows 0 while _MyUserInfo drops by 10.
        /// </summary>
        public void ChangeMoney(int money)
        {
            UserInfo.iMoney += money;

            if (UserInfo.iMoney < 0)
            {
                UserInfo.iMoney = 0;
            }

            if (IsMyGroup)
            {
                CommonBase._MyUserInfo.iMoney += money;

                // ReSetMyMoney is a static delegate and may have no listener, so it is checked
                // before the call.
                if (UISettlement.ReSetMyMoney != null)
                {
                    UISettlement.ReSetMyMoney(UserInfo.iMoney);
                }
            }

            UILbl_LeftBullet.text = UserInfo.iMoney.ToString();
        }

        /// <summary>
        /// 开炮
        /// </summary>
        public void ShotGun(bool isTwo, ushort bulletID, int gunLevel, float zRotation, bool JiQiRen, byte ChairID)
        {
            // 扣子弹
            ChangeMoney(-gunLevel);

            // The cost is already deducted above. A throttled shot from another seat still changes
            // the balance but spawns no bullet.
            if (!IsMyGroup)
            {
                if (ShotIntervalTime > 0.0f)
                {
                    return;
                }
                ShotIntervalTime = 0.04f;
            }

            Transform bulletTran;

            // Shows the right barrel variant (playing the switch particle if needed) and returns
            // it so its TweenPosition can be replayed below.
            GameObject gun = ChangeGunLevel(gunLevel, isTwo);

            TweenPosition tween = gun.GetComponent<TweenPosition>();

            // Locked shots aim at the fish. Otherwise the supplied zRotation is used directly.
            if (FollowTargetFish != null && !FollowTargetFish.IsDead && FollowTargetFish.IsCanHit)
            {
                SetParentGunEulerAngle();
            }
            else
            {
                Parent_Gun.localEulerAngles = new Vector3(0.0f, 0.0f, zRotation);
            }

            if (isTwo)
            {
                if (PowerFlag == (byte)GunBulletType.enEnergy)
                {
                    bulletTran = GamePoolManager_40000102.Instance.BulletSpawnPool.Spawn(GamePoolManager_40000102.Instance.Trans_BulletBlue_2);
                }
                else if (PowerFlag == (byte)GunBulletType.enBomb)
                {
                    bulletTran = GamePoolManager_40000102.Instance.BulletSpawnPool.Spawn(GamePoolManager_40000102.Instance.Trans_BulletRed_2);
                }
                else
                {
                    bulletTran = GamePoolManager_40000102.Instance.BulletSpawnPool.Spawn(GamePoolManager_40000102.Instance.Trans_Bullet_2);
                }
            }
            else
            {
                if (PowerFlag == (byte)GunBulletType.enEnergy)
                {
                    bulletTran = GamePoolManager_40000102.Instance.BulletSpawnPool.Spawn(GamePoolManager_40000102.Instance.Trans_BulletBlue_3);
                }
                else if (PowerFlag == (byte)GunBulletType.enBomb)
                {
                    bulletTran = GamePoolManager_40000102.Instance.BulletSpawnPool.Spawn(GamePoolManager_40000102.Instance.Trans_BulletRed_3);
                }
                else
                {
                    bulletTran = GamePoolManager_40000102.Instance.BulletSpawnPool.Spawn(GamePoolManager_40000102.Instance.Trans_Bullet_3);
                }
            }

            // The spawn point is copied with z forced to 0, whatever depth Trans_BulletPosition
            // has.
            bulletTran.position = new Vector3(Trans_BulletPosition.position.x, Trans_BulletPosition.position.y, 0);

            bulletTran.eulerAngles = Trans_BulletPosition.eulerAngles;
            bulletTran.localScale = Vector3.one;

            tween.enabled = true;
            tween.ResetToBeginning();
            tween.PlayForward();

            UISpriteAni_Boom.enabled = true;
            UISpriteAni_Boom.ResetToBeginning();

            Bullet_40000102 newBullet = bulletTran.GetComponent<Bullet_40000102>();

            // A repeated bulletID keeps the earlier entry. The new bullet is still initialized but
            // not recorded in DicBullets.
            if (!DicBullets.ContainsKey(bulletID))
            {
                DicBullets.Add(bulletID, newBullet);
            }

            // The start point is converted into the pool's local space, because that is the space
            // InitData receives.
            Vector3 pos = GamePoolManager_40000102.Instance.BulletSpawnPool.transform.InverseTransformPoint(Trans_BulletPosition.position);

            newBullet.InitData(FollowTargetFish, this, pos, IsMyGroup, bulletID, PowerFlag, isTwo, JiQiRen, ChairID);

            // 限制屏幕上子弹的数量，超过上限后，随机销毁一个子弹
            if (DicBullets.Count > GameManager_40000102.Instance.ConfigData.nBulletCountInSereen)
            {
                // When the count passes nBulletCountInSereen, one random recorded bullet is
                // destroyed, which may be the one just fired. With a cap of 20, the 21st entry
                // triggers one DestroyBullet call.
                List<ushort> ls = new List<ushort>(DicBullets.Keys);
                ushort key = ls[UnityEngine.Random.Range(0, ls.Count)];
                DicBullets[key].DestroyBullet();
            }
        }

        #region  升级特效
        /// <summary>
        /// Creates the upgrade particle once and reuses it. It is parented beside the barrel
        /// variants, under Obj_GunTwos[0]'s parent, and offset to (0, 30, -1000). If the prefab
        /// lookup fails, an error is logged and nothing plays.
        /// </summary>
        void PlayGunChangeParticle()
        {
            if (change_gun_particle == null)
            {
                GameObject obj = GameUIManager_40000102.Instance.GetParticleByName("Particle_Upgrade_Prefab");
                if (obj == null)
                {
                    Debug.LogError("Particle_Upgrade 不存在");
                    return;
                }
                GameObject particleObj = Instantiate(obj) as GameObject;
                particleObj.transform.parent = Obj_GunTwos[0].transform.parent;
                particleObj.transform.localPosition = new Vector3(0, 30, -1000);
                particleObj.transform.localScale = Vector3.one;
                change_gun_particle = particleObj.GetComponent<ParticleSystem>();
            }
            change_gun_particle.gameObject.SetActive(true);
            change_gun_particle.Play();

            // 取消 HideGunChangeParticle
            CancelInvoke("HideGunChangeParticle");
            // Cancelling first means a fresh upgrade restarts the full two seconds instead of
            // being hidden early by an earlier timer.
            const float hideTime = 2f;  // 特效大概2秒后隐藏
            Invoke("HideGunChangeParticle", hideTime);

        }

        // 隐藏升级特效
        void HideGunChangeParticle()
        {
            if (change_gun_particle != null)
            {
                // Only deactivates the object. The particle instance is kept for the next
                // PlayGunChangeParticle.
                change_gun_particle.gameObject.SetActive(false);
            }
        }
        #endregion

        /// <summary>
        /// Shows the combo panel with the given count and replays its animation. The previous hide
        /// coroutine is stopped so the panel stays up until two seconds after the latest call.
        /// </summary>
        public void DoubleHit(int _count)
        {
            if (!trans_dounble_hit.gameObject.activeSelf)
            {
                trans_dounble_hit.gameObject.SetActive(true);
            }

            Animation anim = trans_dounble_hit.GetComponent<Animation>();
            anim.Play("LJ_Animations");
            label_double_hit_count.text = _count.ToString();

            if (double_hit_routine != null)
            {
                StopCoroutine(double_hit_routine);
            }
            double_hit_routine = DoubleHitAnimationPlayOver();
            StartCoroutine(double_hit_routine);
        }

        /// <summary>
        /// Hides the combo panel two seconds after the last DoubleHit. Stopping and restarting this
        /// coroutine keeps a burst of hits from hiding it mid-streak.
        /// </summary>
        IEnumerator DoubleHitAnimationPlayOver()
        {
            yield return new WaitForSeconds(2f);
            trans_dounble_hit.gameObject.SetActive(false);
        }
    }
}
