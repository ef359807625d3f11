/*
 * Keeps one seat's panel in step with its player's data and target. Init runs once with the seat
 * id, then ShowUserInfo fills the panel when a player sits. After that, ChangeMoney refreshes the
 * balance, ShotGun spawns pooled bullets and tracks them in DicBullets, and SetLockFish builds a
 * frozen copy of the locked fish as a preview. Update does the per-frame work: it turns the gun
 * toward the locked fish, runs the reward, flash and shot-interval timers, and tears down the
 * preview once the fish is lost. Seats coordinate through GameUIManager's PlayerGroups array, so
 * that when the local player and another seat lock the same fish only one aim marker shows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game_40000112
{
    public class UIPlayerGroup_40000112 : MonoBehaviour
    {
        #region Public
        public GameObject Effect_Flash;
        public GameObject Obj_Gun_Two;
        public GameObject Obj_Gun_Three;
        public GameObject Obj_ShotTarget;
        public GameObject Obj_BigMoneyReward;
        public GameObject Obj_SmallMoneyReward;
        public GameObject Obj_EXPLevelGroup;
        public GameObject Obj_UpEXPLevelAni;

        public Transform Parent_Gun;
        public Transform Trans_BulletPosition;
        public Transform Trans_Center;

        public UISpriteAnimation UISpriteAni_Boom;
        public UISpriteAnimation UISpriteAni_Boom2;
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
        public UISprite UISprite_GunTwo;
        public UISprite UISprite_GunThree;
        public UILabel UILbl_DingCountTime;
        public UISprite UISprite_Power;

        /// <summary>
        /// Holds the balance that ChangeMoney changes; ShowUserInfo replaces it whenever a player
        /// sits.
        /// </summary>
        public SUserBaseInfo UserInfo;
        [HideInInspector]
        public bool IsMyGroup = false;
        [HideInInspector]
        public Fish_40000112 FollowTargetFish = null;
        /// <summary>
        /// Disabled copy of the locked fish, parented under Obj_ShotTarget as a preview; Update
        /// uses its null state to decide whether to build the preview or tear it down.
        /// </summary>
        GameObject FollowTargetCloneFishObj = null;

        /// <summary>
        /// Needs at least three anchors, one per MoneyAnimations slot, because AddMoneyAnimation
        /// and ShowMoney index them 0 to 2.
        /// </summary>
        public Transform[] Parent_MoneyAnimations;
        [HideInInspector]
        public GameObject[] MoneyAnimations;
        /// <summary>
        /// Seconds until Update hides the slot-2 animation; AddMoneyAnimation resets it to 3, so
        /// the oldest animation stays visible for three seconds after the latest reward.
        /// </summary>
        float HideTime = 3;
        /// <summary>
        /// Set to 4 by ShowMoneyRewardEffect; when it crosses zero, Update hides both reward
        /// templates.
        /// </summary>
        float MoneyRewardTime = 0;
        /// <summary>
        /// Set to 10 seconds only for the local seat; Update turns Effect_Flash off when it runs
        /// out.
        /// </summary>
        float MyFlashEffectTime = 0;
        /// <summary>
        /// Toggled on every AddMoneyAnimation and passed to InitData, so consecutive animations
        /// alternate.
        /// </summary>
        bool IsMoneyRed = false;
        bool moneyTeamPosSaved = false;
        Vector3 moneyTeamBasePos;
        [HideInInspector]
        public Dictionary<UInt16, Bullet_40000112> DicBullets = new Dictionary<ushort, Bullet_40000112>();
        /// <summary>
        /// 0 means a normal cannon and 1 the energy cannon, as the PowerFlag setter shows;
        /// IsNormalFlag is true only at 0.
        /// </summary>
        byte _PowerFlag = 0x00;
        public bool IsNormalFlag
        {
            get
            {
                return (_PowerFlag==(byte)0);
            }
         }

        /// <summary>
        /// Values of 2 or less pick one gun-rotation formula in Update, and larger values pick the
        /// mirrored one.
        /// </summary>
        public int Direction;
        /// <summary>
        /// Gun pivot in Parent_FirstUI local space, computed once in Init.
        /// </summary>
        public Vector3 LocalTransCenterPos;
        /// <summary>
        /// Minimum gap between drawn shots from other seats; the local seat is never throttled.
        /// </summary>
        float ShotIntervalTime = 0.0f;

        [HideInInspector]
        public int HelJiQiRen_ID = 0;//当前是否为机器人射击 座位ID
        #endregion

        #region AIRen
        /// <summary>
        /// SetButtonOff shows both buttons only on the local seat.
        /// </summary>
        public ChangeGunShoot_40000112 rightbutton;  //射击按钮2
        public ChangeGunShoot_40000112 leftbutton;   //射击按钮1
        #endregion
        #region Public
        /// <summary>
        /// Shown by UpDateUserInfo while the balance is above iTipBaoJiMoney.
        /// </summary>
        public GameObject BaoJi_Object;

        /// <summary>
        /// 玩家ID
        /// </summary>
        private Int32 _index;
        /// <summary>
        /// Seat id stored by Init; it also supplies the GoldBox sprite suffix.
        /// </summary>
        public Int32 index        
        {
            get
            {
                return _index;
            }
        }
        #endregion
        /// <summary>
        /// Multiplier label under the preview; it stays null if the FishBeilv child is missing, and
        /// SetLockFish then skips the multiplier text.
        /// </summary>
        private UILabel label_target_fish_beilv;

        /// <summary>
        /// Looks up the preview multiplier label and the combo panel. The combo child and its
        /// Label_Num must exist, because their lookups are dereferenced without checks. The combo
        /// panel starts hidden until DoubleHit.
        /// </summary>
        void Start()
        {
            Transform ts = Obj_ShotTarget.transform.FindChild("FishBeilv");
            if (ts != null)
                this.label_target_fish_beilv = ts.GetComponent<UILabel>();

            trans_dounble_hit = this.transform.FindChild("LianJi_Flash");
            label_double_hit_count = this.trans_dounble_hit.FindChild("Label_Num").GetComponent<UILabel>();
            this.trans_dounble_hit.gameObject.SetActive(false);
        }

        /// <summary>
        /// Called once per seat: stores the id, hides all optional parts, picks the seat's gold-box
        /// sprite (id 2 gives UI_PlayerGoldBox_2) and deactivates the whole panel.
        /// </summary>
        public void Init(Int32 id)
        {
            // 玩家ID
            _index = id;

            HideAllUI();

            transform.FindChild("GoldBox").GetComponent<UISprite>().spriteName = "UI_PlayerGoldBox_" + id;

            this.gameObject.SetActive(false);

            this.MoneyAnimations = new GameObject[3];

            // Converts the pivot into the same space in which Update converts fish positions, so
            // the aim direction compares points in one coordinate system.
            LocalTransCenterPos = GameUIManager_40000112.Instance.Parent_FirstUI.InverseTransformPoint(this.Trans_Center.position);
        }
        /// <summary>
        /// Hides every optional element; ShowUserInfo calls it first so that a reused seat drops
        /// the previous player's barrels, target, rewards and indicators.
        /// </summary>
        void HideAllUI()
        {
            UISpriteAni_Boom.enabled = false;

            Effect_Flash.SetActive(false);
            Obj_Gun_Two.SetActive(false);
            Obj_Gun_Three.SetActive(false);
            this.UISprite_Power.gameObject.SetActive(false);
            Obj_ShotTarget.SetActive(false);
            this.Trans_Aim.gameObject.SetActive(false);
            Obj_BigMoneyReward.SetActive(false);
            Obj_SmallMoneyReward.SetActive(false);
            Obj_EXPLevelGroup.SetActive(false);
            BaoJi_Object.SetActive(false);
        }

        /// <summary>
        /// Runs on every activation; the coroutine checks IsMyGroup one fixed-update step later
        /// rather than at once, so a value assigned after activation in the same frame is the one
        /// that counts.
        /// </summary>
        void OnEnable()
        {
            StartCoroutine(SetButtonOff());     
        }

        /// <summary>
        /// Shows both shoot buttons only on the local seat and hides them elsewhere; a missing
        /// button is skipped.
        /// </summary>
        IEnumerator SetButtonOff()
        {
            yield return new WaitForFixedUpdate();

                if (!IsMyGroup)
                {
                    Debug.LogError("被设置为空");
                    if (rightbutton)//右门炮台上禁用或打开射击按钮
                    {
                        rightbutton.gameObject.SetActive(false);
                    }
                    if (leftbutton)//左门炮台上禁用或打开射击按钮
                    {
                        leftbutton.gameObject.SetActive(false);
                    }
                }
                else
                {
                    Debug.LogError("打开");
                    if (rightbutton)//右门炮台上禁用或打开射击按钮
                    {
                        rightbutton.gameObject.SetActive(true);
                    }
                    if (leftbutton)//左门炮台上禁用或打开射击按钮
                    {
                        leftbutton.gameObject.SetActive(true);
                    }
                }
        }

        /// <summary>
        /// Resets the panel for a newly seated player. With config data present, the gun label
        /// takes the first cannon level, and a first show number of 2 turns on the two-barrel gun,
        /// any other value the three-barrel gun. Without config data both barrels stay hidden until
        /// the first ChangeGunLevel. The local seat gets a 10-second flash, a green aim sprite, a
        /// zero-padded seat label (station 0 shows 01) and its MoneyTeam placed 20 units left of
        /// its original position. Other seats show an unpadded number and a blue aim sprite.
        /// </summary>
        public void ShowUserInfo(SUserBaseInfo userInfo, bool isMy)
        {
            HideAllUI();

            this.UserInfo = userInfo;

            // A fresh dictionary means bullet IDs from the previous occupant cannot collide with
            // new ones.
            DicBullets = new Dictionary<UInt16, Bullet_40000112>();

            if (GameManager_40000112.Instance.HasReceiveConfigData)
            {//时不时会没有配置数据
                UILbl_GunLevel.text = GameManager_40000112.Instance.ConfigData.nCannonLevelValList[0].ToString();
                if (GameManager_40000112.Instance.ConfigData.nCannonShowNumList[0] == 2)
                {
                    Obj_Gun_Two.SetActive(true);
                }
                else
                {
                    Obj_Gun_Three.SetActive(true);
                }

                ShowExpInfo();
            }

            IsMyGroup = isMy;
            UpDateUserInfo();

            UILbl_NickName.text = userInfo.szNickName;

            // Goes through the setter, so the gun sprites also return to their normal A versions.
            PowerFlag = (byte)0;

            MyFlashEffectTime = 0;
            IsMyGroup = false;
            Effect_Flash.SetActive(false);
            if (isMy)
            {
                MyFlashEffectTime = 10;
                IsMyGroup = true;
                Effect_Flash.SetActive(true);
                Trans_Aim.GetComponent<UISprite>().spriteName = "Aim_Green";

                UILbl_Aim.text = "0" + (UserInfo.iDeskStation + 1).ToString();

                Transform moneteam = this.transform.FindChild("MoneyTeam");
                if (moneteam)
                {
                    if (!moneyTeamPosSaved)
                    {
                        moneyTeamBasePos = moneteam.localPosition;
                        moneyTeamPosSaved = true;
                    }
                    moneteam.localPosition = new Vector3(moneyTeamBasePos.x - 20, moneyTeamBasePos.y, moneyTeamBasePos.z);
                }
            }
            else
            {
                UILbl_Aim.text = (UserInfo.iDeskStation + 1).ToString();
                Trans_Aim.GetComponent<UISprite>().spriteName = "Aim_Blue";
            }
        }

        /// <summary>
        /// Writes the balance label and shows BaoJi_Object only when the balance is strictly above
        /// iTipBaoJiMoney. With a threshold of 1000, a balance of 1000 hides it and 1001 shows it.
        /// The local seat also pushes the balance to the settlement callback when one is
        /// registered.
        /// </summary>
        public void UpDateUserInfo()
        {
            UILbl_LeftBullet.text = UserInfo.iMoney.ToString();

            if (UserInfo.iMoney > GameManager_40000112.Instance.ConfigData.iTipBaoJiMoney)
            {
                BaoJi_Object.SetActive(true);
            }
            else
            {
                BaoJi_Object.SetActive(false);
            }

            if (IsMyGroup && UISettlement_40000112.ReSetMyMoney != null)
            {
                UISettlement_40000112.ReSetMyMoney(UserInfo.iMoney);
            }
        }

        public void ShowExpInfo()
        {
        }

        /// <summary>
        /// Per-frame driver for the target tracking, money-animation expiry, reward and flash
        /// timers, shot interval and freeze countdown.
        /// </summary>
        void Update()
        {
            // Every three seconds, counted from the last AddMoneyAnimation, the slot-2 animation
            // is told to hide and the timer restarts.
            if (HideTime > 0)
            {
                HideTime -= Time.deltaTime;
            }
            else
            {
                if (MoneyAnimations != null && MoneyAnimations.Length >= 3)
                {
                    if (MoneyAnimations[2] != null)
                    {
                        MoneyAnimations[2].GetComponent<UIMoneyEffect_40000112>().HideObject();
                    }
                }
                HideTime = 3;
            }

            // Tracking continues only while the fish is alive and hittable; otherwise control
            // falls to the cleanup branch.
            if (FollowTargetFish != null && !FollowTargetFish.IsDead && FollowTargetFish.IsCanHit)
            {
                // Builds the preview lazily; this covers a fish that SetLockFish stored while it
                // was not yet hittable.
                if (FollowTargetCloneFishObj == null)
                {
                    SetLockFish(FollowTargetFish);
                }

                Vector3 fishPos = GameUIManager_40000112.Instance.Parent_FirstUI.InverseTransformPoint(FollowTargetFish.transform.position);
                // Gets the 2D direction from the pivot to the fish; the pivot's z is replaced by
                // the fish's z, so depth does not change the angle.
                Vector3 direction = (fishPos - new Vector3(LocalTransCenterPos.x, LocalTransCenterPos.y, fishPos.z)).normalized;
                // Vector3.Angle is unsigned, 0 to 180 from +x. A fish straight right of the pivot
                // gives 0, which becomes -90 for seats with Direction up to 2 and 90 for the
                // others. A fish straight above gives 90, which becomes 0 for both.
                float zRotation = Vector3.Angle(direction, Vector3.right);

                if (Direction <= 2)
                {
                    Parent_Gun.localEulerAngles = new Vector3(0, 0, zRotation - 90);
                }
                else
                {
                    Parent_Gun.localEulerAngles = new Vector3(0, 0, 90 - zRotation);
                }

                Trans_Aim.position = FollowTargetFish.transform.position;
            }
            else
            {
                // Runs once when the lock is lost, because the clone is destroyed here and the
                // branch then sees null.
                if (FollowTargetCloneFishObj != null)
                {
                    Destroy(FollowTargetCloneFishObj);
                    Trans_Aim.gameObject.SetActive(false);
                    Obj_ShotTarget.SetActive(false);
                    // When the local seat loses its fish, other seats locked on the same fish get
                    // their aim markers back, since SetLockFish hid them while the local marker
                    // was showing.
                    if (IsMyGroup && FollowTargetFish != null)
                    {
                        for (int i = 0; i < GameUIManager_40000112.Instance.PlayerGroups.Length; i++)
                        {
                            if (!GameUIManager_40000112.Instance.PlayerGroups[i].IsMyGroup && FollowTargetFish.Equals(GameUIManager_40000112.Instance.PlayerGroups[i].FollowTargetFish))
                            {
                                GameUIManager_40000112.Instance.PlayerGroups[i].Trans_Aim.gameObject.SetActive(true);
                            }
                        }
                    }

                    FollowTargetFish = null;
                }
            }

            if (ShotIntervalTime > 0)
            {
                ShotIntervalTime -= Time.deltaTime;
            }
            if (MoneyRewardTime > 0)
            {
                MoneyRewardTime -= Time.deltaTime;
                if (MoneyRewardTime <= 0)
                {
                    Obj_SmallMoneyReward.SetActive(false);
                    Obj_BigMoneyReward.SetActive(false);
                }
            }

            if (MyFlashEffectTime > 0)
            {
                MyFlashEffectTime -= Time.deltaTime;
                if (MyFlashEffectTime <= 0)
                {
                    Effect_Flash.SetActive(false);
                }
            }

            // Shows the shared freeze countdown rounded up, so 2.3 seconds displays 3.
            if (GameUIManager_40000112.Instance.FishStopTime > 0)
            {
                UILbl_DingCountTime.text = Mathf.CeilToInt(GameUIManager_40000112.Instance.FishStopTime).ToString();
                UILbl_DingCountTime.gameObject.SetActive(true);
            }
            else
            {
                UILbl_DingCountTime.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// A big reward reuses one object: its tween is restarted and its label updated. A small
        /// reward clones the template on every call, so overlapping rewards each float separately,
        /// and each clone is destroyed after 5 seconds. In both cases Update hides the templates 4
        /// seconds after the latest call.
        /// </summary>
        public void ShowMoneyRewardEffect(int totalMoney, bool isBig)
        {
            if (isBig)
            {
                Obj_BigMoneyReward.SetActive(true);
                TweenPosition TweenP = Obj_BigMoneyReward.GetComponent<TweenPosition>();

                if (TweenP)
                {
                    TweenP.ResetToBeginning();
                    TweenP.PlayForward();
                }

                Obj_BigMoneyReward.transform.FindChild("Label_Num").GetComponent<UILabel>().text = totalMoney.ToString();
            }
            else
            {
                // The text is set on the template before cloning, so the copy inherits it.
                UILbl_SmallMoneyReward.text = totalMoney.ToString();
                GameObject SmallobjReward = Instantiate(Obj_SmallMoneyReward) as GameObject;
                SmallobjReward.transform.parent = Obj_SmallMoneyReward.transform.parent;
                SmallobjReward.transform.localScale = Obj_SmallMoneyReward.transform.localScale;
                SmallobjReward.transform.localPosition = Obj_SmallMoneyReward.transform.localPosition;
                SmallobjReward.SetActive(true);
                TweenPosition TweenP = SmallobjReward.GetComponent<TweenPosition>();
                if (TweenP)
                {
                    TweenP.ResetToBeginning();
                    TweenP.PlayForward();
                }

                Destroy(SmallobjReward, 5);
            }
            MoneyRewardTime = 4;
        }

        /// <summary>
        /// Pushes a new money animation into the three-slot queue. If slot 0 is taken, the slot-2
        /// animation is destroyed and the rest shift down one slot. The new animation then goes
        /// just in front of the first occupied slot, or into slot 2 when all slots are empty.
        /// Starting empty, calls A, B, C give [C,B,A]. A fourth call D destroys A, shifts to
        /// [null,C,B] and fills [D,C,B].
        /// </summary>
        public void AddMoneyAnimation(int totalMoney, int rateNum, bool isUp)
        {
            HideTime = 3;

            if (MoneyAnimations[0] != null)
            {
                if (MoneyAnimations[2] != null)
                {
                    Destroy(MoneyAnimations[2]);
                }

                for (int i = 2; i >= 1; i--)
                {
                    MoneyAnimations[i] = MoneyAnimations[i - 1];
                }

                MoneyAnimations[0] = null;
            }

            IsMoneyRed = !IsMoneyRed;

            GameObject MoneyAnimation;
            if (isUp)
            {
                MoneyAnimation = Instantiate(GamePoolManager_40000112.Instance.MoneyAnimation_Up).gameObject;
            }
            else
            {
                MoneyAnimation = Instantiate(GamePoolManager_40000112.Instance.MoneyAnimation).gameObject;
            }
            bool haveAni = false;
            for (int i = 1; i <= 2; i++)
            {
                if (MoneyAnimations[i] != null)
                {
                    if (MoneyAnimations[i - 1])
                    {
                        Destroy(MoneyAnimations[i - 1]);
                    }
                    MoneyAnimations[i - 1] = MoneyAnimation;
                    haveAni = true;
                    break;
                }
            }
            if (!haveAni)
            {
                if (MoneyAnimations[2])
                {
                    Destroy(MoneyAnimations[2]);
                }
                MoneyAnimations[2] = MoneyAnimation;
            }


            // Reparents every occupied slot to its anchor and resets its transform, because the
            // shifts above moved objects between slots.
            for (int i = 0; i < 3; i++)
            {
                if (MoneyAnimations[i] != null)
                {
                    MoneyAnimations[i].transform.parent = Parent_MoneyAnimations[i];
                    MoneyAnimations[i].transform.localPosition = Vector3.zero;
                    MoneyAnimations[i].transform.localEulerAngles = Vector3.zero;
                    MoneyAnimations[i].transform.localScale = Vector3.one;
                }
            }

            MoneyAnimation.GetComponent<UIMoneyEffect_40000112>().InitData(totalMoney, rateNum, IsMoneyRed, isUp,this);
        }

        /// <summary>
        /// Removes the highest occupied slot and shifts the rest down. With all three slots full,
        /// [D,C,B] becomes [null,D,C] and B is destroyed.
        /// </summary>
        public void ShowMoney()
        {
            for (int i = 2; i >= 1; i--)
            {
                if (MoneyAnimations[i] != null)
                {
                    Destroy(MoneyAnimations[i]);
                    for (int j = 2; j >= 1; j--)
                    {
                        MoneyAnimations[j] = MoneyAnimations[j - 1];
                    }

                    MoneyAnimations[0] = null;

                    for (int j = 0; j < 3; j++)
                    {
                        if (MoneyAnimations[j] != null)
                        {
                            MoneyAnimations[j].transform.parent = Parent_MoneyAnimations[j];
                            MoneyAnimations[j].transform.localPosition = Vector3.zero;
                            MoneyAnimations[j].transform.localEulerAngles = Vector3.zero;
                            MoneyAnimations[j].transform.localScale = Vector3.one;
                        }
                    }
                    break;
                }
            }

        }

        /// <summary>
        /// Sets the level label, makes the requested barrel style the only one shown and returns
        /// it. The upgrade burst plays only on a real switch from the other style, so repeated
        /// shots with the same style play no burst.
        /// </summary>
        public GameObject ChangeGunLevel(int gunLevel, bool isTwo)
        {
            UILbl_GunLevel.text = gunLevel.ToString();

            if (isTwo)
            {
                if (Obj_Gun_Three.activeSelf && !Obj_Gun_Two.activeSelf)
                {
                    PlayGunChangeParticle();
                }
                Obj_Gun_Two.SetActive(true);
                Obj_Gun_Three.SetActive(false);
                return Obj_Gun_Two;
            }
            else
            {
                if (!Obj_Gun_Three.activeSelf && Obj_Gun_Two.activeSelf)
                {
                    PlayGunChangeParticle();
                }
                Obj_Gun_Three.SetActive(true);
                Obj_Gun_Two.SetActive(false);
                return Obj_Gun_Three;
            }
        }

        /// <summary>
        /// Locks this seat onto a fish, or clears the lock when given null, and rebuilds the
        /// preview. FollowTargetFish is assigned last, so the aim-marker checks below still compare
        /// against the previous target.
        /// </summary>
        public void SetLockFish(Fish_40000112 targetFish)
        {
            // Any old preview is discarded first, even when the same fish is locked again.
            if (FollowTargetCloneFishObj != null)
            {
                Destroy(FollowTargetCloneFishObj);
            }

            // Before switching targets, the local seat restores the aim markers of other seats
            // that were locked on its previous fish.
            if (IsMyGroup)
            {
                if (FollowTargetFish != null)
                {
                    for (int i = 0; i < GameUIManager_40000112.Instance.PlayerGroups.Length; i++)
                    {
                        if (FollowTargetFish.Equals(GameUIManager_40000112.Instance.PlayerGroups[i].FollowTargetFish))
                        {
                            if (!GameUIManager_40000112.Instance.PlayerGroups[i].IsMyGroup)
                            {
                                GameUIManager_40000112.Instance.PlayerGroups[i].Trans_Aim.gameObject.SetActive(true);
                            }
                        }
                    }
                }
            }

            // A non-hittable fish is only remembered; Update builds its preview once it becomes
            // hittable.
            if (targetFish != null && !targetFish.IsCanHit)   //判断可打状况
            {
                //锁定鱼的状态会引起sc20的乱箭状况
                Trans_Aim.gameObject.SetActive(false);
                Obj_ShotTarget.SetActive(false);
                FollowTargetFish = targetFish;
                return;
            }

            if (targetFish != null)
            {
                // The kind is two-digit padded, so kind 5 gives 05. Kinds 22 to 24 append the
                // first group kind, so kind 22 with group 3 gives Fish_Lock22_03.
                string fishName = targetFish.FishData.btFishKind.ToString("00");

                string groupName = "";
                if (targetFish.FishData.btFishKind == 22 || targetFish.FishData.btFishKind == 23 || targetFish.FishData.btFishKind == 24)
                {
                    groupName = "_" + targetFish.FishData.FishKindGroup1.ToString("00");
                }

                Obj_ShotTarget.transform.Find("TargetBox").GetComponent<UISprite>().spriteName = "Fish_Lock" + fishName + groupName;

                // Builds the preview from minimal trace data; for kinds 22 to 24 the preview shows
                // the first group kind instead.
                CMD_S_FishTrace fishData = new CMD_S_FishTrace();
                if (targetFish.FishData.btFishKind == 22 || targetFish.FishData.btFishKind == 23 || targetFish.FishData.btFishKind == 24)
                {
                    fishData.btFishKind = targetFish.FishData.FishKindGroup1;
                }
                else
                {
                    fishData.btFishKind = targetFish.FishData.btFishKind;
                }
                fishData.FishKindGroup1 = targetFish.FishData.FishKindGroup1;
                fishData.FishKindGroup2 = targetFish.FishData.FishKindGroup2;
                fishData.FishKindGroup3 = targetFish.FishData.FishKindGroup3;
                fishData.FishKindGroup4 = targetFish.FishData.FishKindGroup4;

                // The clone reuses the target's path points. If CreateFish returns null, no
                // preview or aim marker appears, but FollowTargetFish is still assigned at the
                // end.
                FollowTargetCloneFishObj = GameUIManager_40000112.Instance.CreateFish(fishData, targetFish.FishPointList, 215, false, false, false);
                if (FollowTargetCloneFishObj != null)
                {
                    FollowTargetCloneFishObj.SetActive(false);
                    Obj_ShotTarget.SetActive(true);

                    Trans_Aim.gameObject.SetActive(true);

                    // The multiplier is looked up at kind minus one, so kind 1 reads entry 0 of
                    // fishTypeBaseMul.
                    if (this.label_target_fish_beilv != null)
                    {
                        // 倍数未知的鱼显示为 ???
                        if (targetFish.FishData.btFishKind >= 18 && targetFish.FishData.btFishKind != 21)
                            label_target_fish_beilv.text = "???";
                        else
                            label_target_fish_beilv.text = string.Format("x{0}", GameManager_40000112.Instance.ConfigData.fishTypeBaseMul[targetFish.FishData.btFishKind - 1].nBaseMultiple);
                    }
                                                            
                    // Only one aim marker shows per shared target, and the local seat's marker
                    // wins. The local seat hides other seats' markers on this fish, and another
                    // seat hides its own marker when the local player has the same fish.
                    if (IsMyGroup)
                    {
                        for (int j = 0; j < GameUIManager_40000112.Instance.PlayerGroups.Length; j++)
                        {
                            if (targetFish.Equals(GameUIManager_40000112.Instance.PlayerGroups[j].FollowTargetFish))
                            {
                                if (!GameUIManager_40000112.Instance.PlayerGroups[j].IsMyGroup)
                                {
                                    GameUIManager_40000112.Instance.PlayerGroups[j].Trans_Aim.gameObject.SetActive(false);
                                }
                            }
                        }
                    }
                    else if(targetFish.Equals(GameUIManager_40000112.Instance.MyPlayerGroup.FollowTargetFish))
                    {
                        Trans_Aim.gameObject.SetActive(false);
                    }

                    // Makes the clone inert: with its collider off, bullets cannot hit it, and
                    // with its Fish script off it stays put as a static preview.
                    FollowTargetCloneFishObj.GetComponent<Collider>().enabled = false;
                    FollowTargetCloneFishObj.GetComponent<Fish_40000112>().MyChildObj.SetActive(true);
                    FollowTargetCloneFishObj.GetComponent<Fish_40000112>().enabled = false;
                    FollowTargetCloneFishObj.transform.parent = Obj_ShotTarget.transform;
                    FollowTargetCloneFishObj.transform.localPosition = Vector3.zero;

                    // Special fish and ordinary fish get different rotations; both are lowered 15
                    // units inside the target box.
                    if (targetFish.IsSpecailFish(targetFish.FishData.btFishKind))
                    {
                        FollowTargetCloneFishObj.transform.localEulerAngles = new Vector3(0, 90, 0);
                        FollowTargetCloneFishObj.transform.localPosition = new Vector3(FollowTargetCloneFishObj.transform.localPosition.x, FollowTargetCloneFishObj.transform.localPosition.y - 15, FollowTargetCloneFishObj.transform.localPosition.z);
                    }
                    else
                    {
                        FollowTargetCloneFishObj.transform.localEulerAngles = new Vector3(-90, 90, 0);
                        FollowTargetCloneFishObj.transform.localPosition = new Vector3(FollowTargetCloneFishObj.transform.localPosition.x, FollowTargetCloneFishObj.transform.localPosition.y - 15, FollowTargetCloneFishObj.transform.localPosition.z);
                    }

                    FollowTargetCloneFishObj.GetComponent<Fish_40000112>().SetTargetFishScale();
                }
            }
            else
            {
                Trans_Aim.gameObject.SetActive(false);
                Obj_ShotTarget.SetActive(false);
            }
            FollowTargetFish = targetFish;
        }


        /// <summary>
        /// Switches to the energy cannon after waitTime seconds. Invoke finds SetPowerInvoke by its
        /// string name, so renaming that method breaks this without a compile error.
        /// </summary>
        public void SetEnergyGun(float waitTime = 0f)
        {
            Invoke("SetPowerInvoke", waitTime);
        }

        void SetPowerInvoke()
        {
            SetPower(1);
        }


        /// <summary>
        /// Changes the flag through the setter, which updates the sprites, and always plays the
        /// upgrade burst, even when the flag does not change.
        /// </summary>
        public void SetPower(byte flag)
        {
            PowerFlag = flag;

            PlayGunChangeParticle();
        }

        /// <summary>
        /// Spawns a temporary upgrade particle beside the barrels, sharing their parent, and
        /// destroys it after 5 seconds.
        /// </summary>
        void PlayGunChangeParticle()
        {
            GameObject upgradeEffect = Instantiate(GameUIManager_40000112.Instance.GetParticleByName("Particle_Upgrade")) as GameObject;

            upgradeEffect.transform.parent = Obj_Gun_Two.transform.parent;
            upgradeEffect.transform.localPosition = new Vector3(0, 30, -1000);
            upgradeEffect.transform.localScale = Vector3.one;

            Destroy(upgradeEffect, 5);
        }

        /// <summary>
        /// Same placement and 5-second lifetime as the upgrade burst, using the star particle.
        /// </summary>
        public void ShowFireworks()
        {
            GameObject starEffect = Instantiate(GameUIManager_40000112.Instance.GetParticleByName("Particle_Star")) as GameObject;

            starEffect.transform.parent = Obj_Gun_Two.transform.parent;
            starEffect.transform.localPosition = new Vector3(0, 30, -1000);
            starEffect.transform.localScale = Vector3.one;

            Destroy(starEffect, 5);
        }

        /// <summary>
        /// Adds the delta and clamps at zero, so a balance of 3 charged 5 ends at 0; then refreshes
        /// the display.
        /// </summary>
        public void ChangeMoney(Int32 money)
        {
            UserInfo.iMoney += money;
            if (UserInfo.iMoney < 0)
            {
                UserInfo.iMoney = 0;
            }

            UpDateUserInfo();
        }

        /// <summary>
        /// 玩家射击
        /// </summary>
        /// <param name="isTwo">双管or三管</param>
        /// <param name="bulletID">子弹端点</param>
        /// <param name="gunLevel">子弹弹头威力</param>
        /// <param name="zRotation">ZRotation</param>
        public void ShotGun(bool isTwo, UInt16 bulletID, Int32 gunLevel, float zRotation, bool JiQiRen = false, byte ChairID = 0)
        {
            // The cost is deducted before the throttle check, so a throttled shot from another
            // seat still reduces the balance but draws no bullet and is not tracked.
            ChangeMoney(-gunLevel);

            if (!IsMyGroup)
            {
                if (ShotIntervalTime > 0)
                {
                    return;
                }
                else
                {
                    // Limits drawn shots from other seats to about 25 per second.
                    ShotIntervalTime = 0.04f;
                }
            }

            Transform Bullet;

            // Every shot updates the level label and barrel style; the returned barrel's
            // TweenPosition is replayed below.
            TweenPosition BulletTween = ChangeGunLevel(gunLevel, isTwo).GetComponent<TweenPosition>();

            if (isTwo)
            {
                // Flag 1 selects the blue bullet prefabs.
                if (PowerFlag==(byte)1)
                {
                    // 射击特效切换
                    Bullet = GamePoolManager_40000112.Instance.BulletSpawnPool.Spawn(GamePoolManager_40000112.Instance.Trans_BulletBlue_2);
                }
                else
                {
                    Bullet = GamePoolManager_40000112.Instance.BulletSpawnPool.Spawn(GamePoolManager_40000112.Instance.Trans_Bullet_2);
                }

                UISpriteAni_Boom.enabled = true;
                UISpriteAni_Boom.ResetToBeginning();
            }
            else
            {
                if (PowerFlag == (byte)1)
                {
                    // 射击特效切换
                    Bullet = GamePoolManager_40000112.Instance.BulletSpawnPool.Spawn(GamePoolManager_40000112.Instance.Trans_BulletBlue_3);
                }
                else
                {
                    Bullet = GamePoolManager_40000112.Instance.BulletSpawnPool.Spawn(GamePoolManager_40000112.Instance.Trans_Bullet_3);
                }

                UISpriteAni_Boom2.enabled = true;
                UISpriteAni_Boom2.ResetToBeginning();
            }
            // The z is forced to 0 so that every bullet lies on one plane.
            Bullet.position = new Vector3(Trans_BulletPosition.position.x, Trans_BulletPosition.position.y, 0);
            Bullet.eulerAngles = Trans_BulletPosition.eulerAngles;
            Bullet.localScale = Vector3.one;


            BulletTween.enabled = true;
            BulletTween.ResetToBeginning();
            BulletTween.PlayForward();

            Bullet_40000112 BulletObj = Bullet.GetComponent<Bullet_40000112>();
            // The supplied rotation applies only without a lock; while locked, Update's per-frame
            // aim decides the angle.
            if (FollowTargetFish == null)
            {
                Parent_Gun.localEulerAngles = new Vector3(0, 0, zRotation);
            }

            // On a duplicate ID the dictionary keeps the first bullet, and the new bullet is
            // initialized but not tracked.
            if (!DicBullets.ContainsKey(bulletID))
            {
                DicBullets.Add(bulletID, BulletObj);
            }

            // The spawn point is converted into the pool's local space before InitData.
            Vector3 p =  GamePoolManager_40000112.Instance.BulletSpawnPool.transform.InverseTransformPoint(Trans_BulletPosition.position);
            BulletObj.InitData(FollowTargetFish, this, p, IsMyGroup, bulletID, PowerFlag, isTwo, JiQiRen, ChairID);

            // Once the tracked count passes nBulletCountInSereen, DestroyBullet is called on one
            // randomly chosen tracked bullet, which may be the one just fired. With a cap of 20,
            // the 21st tracked bullet triggers one removal.
            if (DicBullets.Count > GameManager_40000112.Instance.ConfigData.nBulletCountInSereen)
            {
                List<UInt16> tempKeys = new List<UInt16>(DicBullets.Keys);
                UInt16 key = tempKeys[UnityEngine.Random.Range(0, tempKeys.Count)];
                DicBullets[key].DestroyBullet();
            }
        }

        /// <summary>
        /// A value of 1 switches both barrel sprites to their B versions and sets the energy-cannon
        /// icon sprite; any other value restores the A versions and leaves the icon sprite as it
        /// is.
        /// </summary>
        public byte PowerFlag
        {
            set
            {
                _PowerFlag = value;

                if (_PowerFlag == 1)
                {
                    if (UISprite_GunTwo)
                        UISprite_GunTwo.spriteName = "UI_Gun_B0";
                    if (UISprite_GunThree)
                        UISprite_GunThree.spriteName = "UI_Gun_B";

                    UISprite_Power.spriteName = "UI_Game_Nengliangpao";
                }
                else
                {
                    if (UISprite_GunTwo)
                        UISprite_GunTwo.spriteName = "UI_Gun_A0";
                    if (UISprite_GunThree)
                        UISprite_GunThree.spriteName = "UI_Gun_A";
                }

            }
            get
            {
                return _PowerFlag;
            }
        }
        #region 连击

        /// <summary>
        /// 连击
        /// </summary>
        private Transform trans_dounble_hit;
        private UILabel label_double_hit_count;
        /// <summary>
        /// Handle to the pending hide, so that DoubleHit can cancel it when a new hit arrives.
        /// </summary>
        private Coroutine double_hit_coroutine;
        /// <summary>
        /// Shows the combo panel, restarts its animation and writes the count. Stopping the earlier
        /// hide coroutine means the panel hides 2 seconds after the latest hit, so hits at 0 and
        /// 1.5 seconds hide it at 3.5 seconds.
        /// </summary>
        public void DoubleHit(int _count)
        {
            if (this.trans_dounble_hit.gameObject.activeSelf == false)
                this.trans_dounble_hit.gameObject.SetActive(true);
            Animation animation = this.trans_dounble_hit.GetComponent<Animation>();
            animation.Play("LJ_Animations");

            this.label_double_hit_count.text = _count.ToString();

            //延迟2秒隐藏连击
            if (this.double_hit_coroutine != null)
                StopCoroutine(this.double_hit_coroutine);
            this.double_hit_coroutine = StartCoroutine(this.DoubleHitAnimationPlayOver());
        }

        /// <summary>
        /// 连击动画播放完毕
        /// </summary>
        private IEnumerator DoubleHitAnimationPlayOver()
        {
            yield return new WaitForSeconds(2.0f);
            this.trans_dounble_hit.gameObject.SetActive(false);
        }
        #endregion
    }
}
