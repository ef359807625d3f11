/*
 * Runs one seat's on-screen panel. It fills in the coins, nickname, seat marker and cannon sprite
 * from the player record. Each frame, Update aims the cannon at the locked fish, keeps a frozen
 * clone of that fish in the target box and counts down the timers that hide the reward labels, the
 * flash and the money stack. Init must run once before the panel is shown, and ShowUserInfo must
 * run each time a player takes the seat. ShotGun takes the shot cost, spawns a pooled bullet
 * chosen by barrel count and power flag, and records it in DicBullets. The panels of the other
 * seats are reached through the manager's PlayerGroups, so each fish shows only one aim marker.
 * In a competition the seat shows its score and, at the end, its rank (as UIPlayerGroup_40000118).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Debuger = Game_Fish.Debuger;
using GameTypeData = Game_Fish.GameTypeData;

namespace Game_42000106
{
    /// <summary>
    /// 玩家UI 4
    /// </summary>
    public class UIPlayerGroup_42000106 : MonoBehaviour
    {
        /// <summary>
        /// 克隆鱼的层级
        /// </summary>
        private const int Clone_Fish_Depth = 215;

        public GameObject Effect_Flash;

        public GameObject Obj_Gun_Two;
        public GameObject Obj_Gun_Three;
        public GameObject Obj_ShotTarget;
        public GameObject Obj_BigMoneyReward;
        public GameObject Obj_SmallMoneyReward;
        public GameObject Obj_EXPLevelGroup;
        public GameObject Obj_UpEXPLevelAni;
        public Transform Parent_Gun;
        public Transform Trans_BulletPosition;//子弹位置
        public Transform Trans_Center;
        /// <summary>
        /// 双管炮弹开井动画
        /// </summary>
        public UISpriteAnimation UISpriteAni_Boom;
        public UISpriteAnimation UISpriteAni_Boom2;
        public UISlider UISlider_Exp;
        public UILabel UILbl_ExpLevel;
        public UILabel UILbl_ExpLevelPercent;
        public Transform Trans_Aim;
        /// <summary>
        /// 当前炮台等级
        /// </summary>
        public UILabel UILbl_GunLevel;
        public UILabel UILbl_NickName;
        public UILabel UILbl_LeftBullet;
        public UILabel UILbl_SmallMoneyReward;
        public UILabel UILbl_BigMoneyReward;
        public UILabel UILbl_Aim;

        /// <summary>
        /// 双管炮图
        /// </summary>
        public UISprite UISprite_GunTwo;
        /// <summary>
        /// 三管炮图
        /// </summary>
        public UISprite UISprite_GunThree;
        /// <summary>
        /// 能量炮提示图
        /// </summary>
        public UISprite UISprite_Power;

        public SUserBaseInfo UserInfo;
        /// <summary>
        /// 是否是自己
        /// </summary>
        [HideInInspector]
        public bool IsMyGroup;
        /// <summary>
        /// 当前瞄准鱼
        /// </summary>
        [HideInInspector]
        public Fish_42000106 FollowTargetFish;
        /// <summary>
        /// 跟踪目标的克隆鱼物体
        /// </summary>
        private GameObject FollowTargetCloneFishObj;
        /// <summary>
        /// 金钱效果父级节点
        /// </summary>
        public Transform[] Parent_MoneyAnimations;

        /// <summary>
        /// 金币 动画
        /// </summary>
        [HideInInspector]
        public GameObject[] MoneyAnimations;

        /// <summary>
        /// 显示大小金币用的 时间
        /// </summary>
        private float MoneyRewardTime;

        /// <summary>
        /// 自己炮台的时间
        /// 主要用来用来控制自动红色爆炸效果 和自动关闭lockon的
        /// </summary>
        private float MyFlashEffectTime;
        /// <summary>
        /// Countdown in seconds. When it runs out, Update hides the oldest entry in the money stack
        /// (slot 2) and restarts it at 3. AddMoneyAnimation also resets it to 3, so the stack only
        /// starts to empty after 3 seconds with no new reward.
        /// </summary>
        private float HideTime = 3;//多少秒后开始隐藏金币动态显示

        /// <summary>
        /// Flipped on every AddMoneyAnimation call and passed to InitData, so consecutive money
        /// entries get alternating values.
        /// </summary>
        private bool IsMoneyRed;

        /// <summary>
        /// 道具
        /// </summary>
        private byte _PowerFlag;


        /// <summary>
        /// 大炮方向
        /// 1 左上
        /// 2 左下
        /// 3 右下
        /// 4 右上
        /// 默认为1
        /// </summary>
        public int Direction;

        /// <summary>
        /// 大炮 Y轴 坐标，就是自己为作基准
        /// </summary>
        public Vector3 LocalTransCenterPos;

        /// <summary>
        /// 射击间隔时间
        /// 调整其他玩家的速度
        /// </summary>
        private float ShotIntervalTime;

        /// <summary>
        /// 当前炮台玩家的 机器人ID
        /// </summary>
        [HideInInspector]
        public int HelJiQiRen_ID;

        #region 左右按钮
        /// <summary>
        /// Shown only on the local player's panel by SetButtonOff; each button's OnClick forwards
        /// to the manager's gun change.
        /// </summary>
        public ChangeGunShoot_42000106 rightbutton;
        public ChangeGunShoot_42000106 leftbutton;
        #endregion

        #region 暴击
        /// <summary>
        /// Active while the player's coins are strictly above the config's iTipBaoJiMoney;
        /// UpDateUserInfo switches it.
        /// </summary>
        public GameObject BaoJi_Object;
        #endregion

        /// <summary>
        /// 存储自己射出的子弹
        /// </summary>
        [HideInInspector]
        public Dictionary<ushort, Bullet_42000106> DicBullets = new Dictionary<ushort, Bullet_42000106>();
        #region 射击目标上的鱼的倍率
        /// <summary>
        /// 射击目标上的鱼的倍率
        /// </summary>
        private UILabel label_target_fish_beilv;
        /// <summary>
        /// 连击提示特效
        /// </summary>
        private Transform trans_dounble_hit;
        /// <summary>
        /// 提示连击的倍数
        /// </summary>
        private UILabel label_double_hit_count;
        #endregion

        /// <summary>
        /// 切换炮台特效
        /// </summary>
        private ParticleSystem change_gun_particle;

        /// <summary>
        /// 判断现在是否的正常的炮
        /// </summary>
        public bool IsNormalFlag
        {
            get
            {
                // ChangeGunShoot_42000106 refuses to switch cannons unless this is true, so gun
                // changes are blocked while an Ice or Fire power is active.
                return _PowerFlag == (byte)GameTypeData.PowerType.Normal;
            }
        }


        /// <summary>
        /// Caches the optional multiple label under the shot-target box and the combo effect.
        /// LianJi_Flash and its Label_Num must exist, because DoubleHit uses them without null
        /// checks.
        /// </summary>
        void Start()
        {
            Transform label_beilv = Obj_ShotTarget.transform.FindChild("FishBeilv");
            if (label_beilv != null)
                label_target_fish_beilv = label_beilv.GetComponent<UILabel>();


            trans_dounble_hit = this.transform.FindChild("LianJi_Flash");
            label_double_hit_count = trans_dounble_hit.FindChild("Label_Num").GetComponent<UILabel>();
            trans_dounble_hit.gameObject.SetActive(false);

            Obj_CompetitionCostGold = transform.FindChild("Sprite_Coin").gameObject;
            Obj_CompetitionRank = transform.FindChild("Game_Box_Group_Down").gameObject;
            Obj_CompetitionCostGold.SetActive(false);
            // The rank frame shows only at the end of a competition (WaitShowCompetitionRank opens it when hidden).
            Obj_CompetitionRank.SetActive(false);





        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init(int id)
        {
            Direction = id;
            // Deactivates the panel; it stays hidden until a caller activates it for a seated
            // player.
            HideAllUI();
            gameObject.SetActive(false);
            // Three fixed slots for the money stack. Update and AddMoneyAnimation index this array
            // directly, so Init must run before the panel is enabled.
            MoneyAnimations = new GameObject[3];
            // Cannon pivot converted into Parent_FirstUI space, the same space Update converts
            // fish positions into, so the aim direction can be taken as a simple difference.
            LocalTransCenterPos = GameUIManager_42000106.Instance.Parent_FirstUI.InverseTransformPoint(Trans_Center.position);
        }

        /// <summary>
        /// 隐藏所有
        /// </summary>
        private void HideAllUI()
        {
            // Restores the idle look: no gun sprite, no lock box, no aim marker, no reward labels
            // and no power hint. ShowUserInfo calls this before it turns on the parts that apply.
            UISpriteAni_Boom.enabled = false;
            Effect_Flash.SetActive(false);
            Obj_Gun_Two.SetActive(false);
            Obj_Gun_Three.SetActive(false);
            UISprite_Power.gameObject.SetActive(false);
            Obj_ShotTarget.SetActive(false);
            Trans_Aim.gameObject.SetActive(false);
            Obj_BigMoneyReward.SetActive(false);
            Obj_SmallMoneyReward.SetActive(false);
            Obj_EXPLevelGroup.SetActive(false);
            BaoJi_Object.SetActive(false);//隐藏掉暴击MC
        }


        #region 改了按钮是否可点击
        /// <summary>
        /// Runs on every activation, so the side buttons are re-evaluated whenever the panel is
        /// shown again.
        /// </summary>
        void OnEnable()
        {
            StartCoroutine(SetButtonOff());
        }
        IEnumerator SetButtonOff()
        {
            // Waits for the next fixed update before reading IsMyGroup, so a value set later in
            // the same frame as activation is still seen.
            yield return new WaitForFixedUpdate();
            if (!IsMyGroup)
            {
                Debug.LogError("被设置为空");
                if (rightbutton)
                    rightbutton.gameObject.SetActive(false);
                if (leftbutton)
                    leftbutton.gameObject.SetActive(false);
            }
            else
            {
                Debug.LogError("打开");
                if (rightbutton)
                    rightbutton.gameObject.SetActive(true);
                if (leftbutton)
                    leftbutton.gameObject.SetActive(true);
            }
            yield break;
        }
        #endregion


        /// <summary>
        /// 显示玩家信息
        /// </summary>
        public void ShowUserInfo(SUserBaseInfo userInfo, bool isMy)
        {

            // Seats 0 to 5 have their own gold-box sprite; any other station falls back to the
            // seat-0 sprite.
            if (userInfo.iDeskStation >= 0 && userInfo.iDeskStation < 6)
                transform.FindChild("GoldBox").GetComponent<UISprite>().spriteName = "UI_PlayerGoldBox_" + userInfo.iDeskStation;
            else
                transform.FindChild("GoldBox").GetComponent<UISprite>().spriteName = "UI_PlayerGoldBox_0";
            HideAllUI();

            UserInfo = userInfo;
            // Starts a fresh bullet table for the new occupant. Bullets still in flight from the
            // previous occupant are no longer tracked here.
            DicBullets = new Dictionary<ushort, Bullet_42000106>();


            // The cannon level and barrel count come from the first entries of the config lists; a
            // show number of 2 means two barrels, any other value means three. Without config data
            // both gun objects stay hidden.
            if (GameManager_42000106.Instance.HasReceiveConfigData)
            {
                UILbl_GunLevel.text = GameManager_42000106.Instance.ConfigData.nCannonLevelValList[0].ToString();
                if (GameManager_42000106.Instance.ConfigData.nCannonShowNumList[0] == 2)
                    Obj_Gun_Two.SetActive(true);
                else
                    Obj_Gun_Three.SetActive(true);
                ShowExpInfo();
            }
            UILbl_LeftBullet.text = userInfo.iMoney.ToString();
            UILbl_NickName.text = userInfo.szNickName;

            // Setting through the property also resets the gun sprites to their normal variants.
            PowerFlag = (byte)GameTypeData.PowerType.Normal;
            MyFlashEffectTime = 0f;
            IsMyGroup = false;
            Effect_Flash.SetActive(false);
            if (isMy)
            {
                // The local player's panel keeps the flash effect for 10 seconds; Update turns it
                // off when MyFlashEffectTime runs out.
                MyFlashEffectTime = 10;//自己开始10 秒红色特效展示
                IsMyGroup = true;//是自己
                Effect_Flash.SetActive(true);
                Trans_Aim.GetComponent<UISprite>().spriteName = "Aim_Green";
                // The local seat gets a leading zero and a green marker, other seats a plain
                // number and blue. For example, station 2 shows "03" on the own panel and "3"
                // elsewhere.
                UILbl_Aim.text = "0" + (UserInfo.iDeskStation+1).ToString();
            }
            else
            {
                UILbl_Aim.text = (UserInfo.iDeskStation+1).ToString();
                Trans_Aim.GetComponent<UISprite>().spriteName = "Aim_Blue";
            }
        }

        /// <summary>
        /// 更新玩家信息
        /// </summary>
        public void UpDateUserInfo()
        {
            UILbl_LeftBullet.text = UserInfo.iMoney.ToString();
            // Strict comparison: coins equal to iTipBaoJiMoney still hide the effect.
            if (UserInfo.iMoney > GameManager_42000106.Instance.ConfigData.iTipBaoJiMoney)
                BaoJi_Object.SetActive(true);
            else
                BaoJi_Object.SetActive(false);
            if (IsMyGroup)
            {
                // Only the local player's panel pushes its coins to the settlement UI, and only
                // when that callback has been assigned.
                if (Game_Fish.UISettlement.ReSetMyMoney != null)
                    Game_Fish.UISettlement.ReSetMyMoney(UserInfo.iMoney);
            }
        }


        /// <summary>
        /// 经验等级
        /// </summary>
        public void ShowExpInfo()
        {
        }

        /// <summary>
        /// 更新等级
        /// </summary>
        /// <param name="updateLevelMsg"></param>
        public IEnumerator UpdateExpLevel(MSG_GR_UpdateLevel updateLevelMsg)
        {
            // The new level and experience are stored before any waiting, so they are already
            // current while the level-up animation plays.
            UserInfo.iGameLevel = updateLevelMsg.ilevelVal;
            UserInfo.iExperience = updateLevelMsg.iExpValCount;
            // A positive iUpgrade plays the level-up sprite animation from its first frame for 2
            // seconds. This method is a coroutine and does nothing unless started with
            // StartCoroutine.
            if (updateLevelMsg.iUpgrade > 0)
            {
                //更新成功 特效
                Obj_UpEXPLevelAni.SetActive(true);
                Obj_UpEXPLevelAni.GetComponent<UISpriteAnimation>().ResetToBeginning();
                yield return new WaitForSeconds(2);
                Obj_UpEXPLevelAni.SetActive(false);
            }
            ShowExpInfo();
        }

        /// <summary>
        /// Per-frame work: money-stack hide timer, lock-on aiming and cleanup, remote-shot
        /// throttle, reward-label timer and flash timer.
        /// </summary>
        void Update()
        {
            //接下来的玩家，暂时不用发隐藏的命令了
            if (HideTime > 0)
            {
                HideTime -= Time.deltaTime;
            }
            else
            {
                // Slot 2 always holds the oldest money entry (see AddMoneyAnimation), so that is
                // the one asked to hide.
                if (MoneyAnimations[2] != null)
                {
                    MoneyAnimations[2].GetComponent<UIMoneyEffect_42000106>().HideObject();
                }
                HideTime = 3;
            }


            //如果用用鱼
            if (FollowTargetFish != null && !FollowTargetFish.IsDead && FollowTargetFish.IsCanHit)
            {
                // A fish stored by SetLockFish while it could not yet be hit has no clone. Once it
                // becomes hittable, this call builds the clone.
                if (FollowTargetCloneFishObj == null)
                {
                    SetLockFish(FollowTargetFish);
                }

                // Fish world position converted into the same Parent_FirstUI space as
                // LocalTransCenterPos; the pivot is given the fish's z so the direction stays in
                // the screen plane.
                Vector3 pos = GameUIManager_42000106.Instance.Parent_FirstUI.InverseTransformPoint(FollowTargetFish.transform.position);
                Vector3 dir = (pos - new Vector3(LocalTransCenterPos.x, LocalTransCenterPos.y, pos.z)).normalized;
                // Vector3.Angle returns an unsigned value from 0 to 180 degrees between the
                // direction and +x.
                float angle = Vector3.Angle(dir, Vector3.right);
                // Directions 1 and 2 use angle - 90, and 3 and 4 use 90 - angle. For example, a
                // fish straight above the pivot gives angle 90, so z is 0 either way; a fish
                // directly to the right gives angle 0, so z is -90 for directions 1 and 2 and +90
                // for 3 and 4.
                if (Direction <= 2)
                {
                    Parent_Gun.localEulerAngles = new Vector3(0, 0f, angle - 90);
                }
                else
                {
                    Parent_Gun.localEulerAngles = new Vector3(0, 0f, 90 - angle);
                }
                // The aim marker follows the live fish, not the clone.
                Trans_Aim.position = FollowTargetFish.transform.position;
            }
            else if (FollowTargetCloneFishObj != null)
            {
                // Runs only once per lost target: the lock is gone (dead, unhittable or cleared)
                // but the clone still exists. After cleanup the clone is null, so this branch does
                // not repeat.
                Destroy(FollowTargetCloneFishObj);
                Trans_Aim.gameObject.SetActive(false);
                Obj_ShotTarget.SetActive(false);
                // The own panel hid other players' markers on this fish while it held the lock
                // (see SetLockFish), so they are shown again here.
                if (IsMyGroup && FollowTargetFish != null)
                {
                    for (int i = 0; i < GameUIManager_42000106.Instance.PlayerGroups.Length; i++)
                    {
                        if (!GameUIManager_42000106.Instance.PlayerGroups[i].IsMyGroup && FollowTargetFish.Equals(GameUIManager_42000106.Instance.PlayerGroups[i].FollowTargetFish))
                        {
                            GameUIManager_42000106.Instance.PlayerGroups[i].Trans_Aim.gameObject.SetActive(true);
                        }
                    }
                }
                // Clearing the reference stops Update from rebuilding the lock on the next frame.
                FollowTargetFish = null;
            }
            // Remote shots are throttled by ShotGun; this counts the 0.04-second window down.
            if (ShotIntervalTime > 0)
                ShotIntervalTime -= Time.deltaTime;
            // Hides the reward templates 4 seconds after the last ShowMoneyRewardEffect call;
            // later calls reset the time.
            if (MoneyRewardTime > 0)
            {
                MoneyRewardTime -= Time.deltaTime;
                if (MoneyRewardTime <= 0)
                {
                    Obj_SmallMoneyReward.SetActive(false);
                    Obj_BigMoneyReward.SetActive(false);
                }
            }
            // Only the own panel sets this (10 seconds in ShowUserInfo), so other panels never
            // enter this block.
            if (MyFlashEffectTime > 0)
            {
                MyFlashEffectTime -= Time.deltaTime;
                if (MyFlashEffectTime <= 0)
                {
                    Effect_Flash.SetActive(false);
                }
            }

        }

        /// <summary>
        /// 显示金币奖励效果
        /// </summary>
        /// <param name="totalMoney"></param>
        public void ShowMoneyRewardEffect(int totalMoney, bool isBig)
        {
            // Each reward clones its template, places the copy at the template's transform and
            // replays its TweenPosition from the start. The copies are destroyed after 5 seconds
            // whether or not the tween has finished.
            if (isBig)
            {
                UILbl_BigMoneyReward.transform.FindChild("Label_Num").GetComponent<UILabel>().text = totalMoney.ToString();
                GameObject moneyReward = Instantiate(Obj_BigMoneyReward) as GameObject;
                moneyReward.transform.parent = Obj_BigMoneyReward.transform.parent;
                moneyReward.transform.localScale = Obj_BigMoneyReward.transform.localScale;
                moneyReward.transform.localPosition = Obj_BigMoneyReward.transform.localPosition;
                moneyReward.SetActive(true);
                //渐变位移
                TweenPosition tweenPos = moneyReward.GetComponent<TweenPosition>();
                if (tweenPos)
                {
                    tweenPos.ResetToBeginning();
                    tweenPos.PlayForward();
                }
                GameObject.Destroy(moneyReward, 5f);
            }
            else
            {
                // The amount is written to the template before cloning, so the copy starts with
                // the new value.
                UILbl_SmallMoneyReward.text = totalMoney.ToString();
                GameObject moneyReward = Instantiate(Obj_SmallMoneyReward) as GameObject;
                moneyReward.transform.parent = Obj_SmallMoneyReward.transform.parent;
                moneyReward.transform.localScale = Obj_SmallMoneyReward.transform.localScale;
                moneyReward.transform.localPosition = Obj_SmallMoneyReward.transform.localPosition;
                moneyReward.SetActive(true);
                //渐变位移
                TweenPosition tweenPos =moneyReward.GetComponent<TweenPosition>();
                if (tweenPos)
                {
                    tweenPos.ResetToBeginning();
                    tweenPos.PlayForward();
                }
                GameObject.Destroy(moneyReward, 5f);
            }
            // Update counts this down and then hides both templates.
            MoneyRewardTime = 4;
        }


        /// <summary>
        /// 添加金币动画
        /// </summary>
        public void AddMoneyAnimation(int totalMoney, int rateNum, bool isUp)
        {
            // A new reward delays the automatic hiding of the oldest entry for another 3 seconds.
            HideTime = 3;
            // Slots fill from 2 downward: first call → slot 2, second → slot 1, third → slot 0.
            // When slot 0 is already taken, the entry in slot 2 is destroyed and the others move
            // up one index, which leaves slot 0 free, so the stack never holds more than three
            // entries.
            if (MoneyAnimations[0] != null)
            {
                if (MoneyAnimations[2] != null)
                {
                    GameObject.Destroy(MoneyAnimations[2]);
                }
                //2个变成3个
                for (int i = 2; i >= 1; i--)
                {
                    MoneyAnimations[i] = MoneyAnimations[i - 1];
                }
                //这个位置一个变成2个
                MoneyAnimations[0] = null;
            }
            // The up or down prefab is picked by isUp. Both come from the manager and must be set
            // there.
            IsMoneyRed = !IsMoneyRed;
            GameObject newObj;
            if (isUp)
            {
                newObj = Instantiate(GameUIManager_42000106.Instance.Pre_MoneyAniUp) as GameObject;
            }
            else
            {
                newObj = Instantiate(GameUIManager_42000106.Instance.Pre_MoneyAniDown) as GameObject;
            }

            //从下面开始判断
            bool hasReplace = false;
            // The new entry goes just below the first occupied slot found from slot 1 upward. For
            // example, with only slot 2 taken it lands in slot 1; with slot 1 taken it lands in
            // slot 0.
            for (int i = 1; i <= 2; i++)
            {
                if (MoneyAnimations[i] != null)
                {
                    if (MoneyAnimations[i - 1])
                    {
                        GameObject.Destroy(MoneyAnimations[i - 1]);
                    }
                    MoneyAnimations[i - 1] = newObj;
                    hasReplace = true;
                    break;
                }
            }
            //最后一个可直接清除，然后显示出来
            if (!hasReplace)
            {
                // Only reached when slots 1 and 2 are both empty, so the new entry starts at the
                // bottom slot.
                if (MoneyAnimations[2])
                {
                    GameObject.Destroy(MoneyAnimations[2]);
                }
                MoneyAnimations[2] = newObj;
            }
            // Every occupied slot is re-parented to the matching anchor and reset to zero offset,
            // zero rotation and unit scale. This places the entries that moved as well as the new
            // one.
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
            //效果
            newObj.GetComponent<UIMoneyEffect_42000106>().InitData(totalMoney, rateNum, IsMoneyRed, isUp,this);
        }

        /// <summary>
        /// 显示金币效果
        /// </summary>
        public void ShowMoney()
        {
            // Scans from slot 2 downward for the first occupied slot, destroys that entry, then
            // moves every slot up one index and clears slot 0. The remaining entries are
            // re-parented to their new anchors; at most one entry is removed per call.
            for (int i = 2; i >= 1; i--)
            {
                if (MoneyAnimations[i] != null)
                {
                    GameObject.Destroy(MoneyAnimations[i]);
                    for (int j = 2; j >= 1; j--)
                    {
                        MoneyAnimations[j] = MoneyAnimations[j - 1];
                    }
                    MoneyAnimations[0] = null;

                    for (int k = 0; k < 3; k++)
                    {
                        if (MoneyAnimations[k] != null)
                        {
                            MoneyAnimations[k].transform.parent = Parent_MoneyAnimations[k];
                            MoneyAnimations[k].transform.localPosition = Vector3.zero;
                            MoneyAnimations[k].transform.localEulerAngles = Vector3.zero;
                            MoneyAnimations[k].transform.localScale = Vector3.one;
                        }
                    }
                    break;
                }
            }
        }




        /// <summary>
        /// 改变炮的等级
        /// </summary>
        /// <param name="gunLevel"></param>
        /// <param name="isTwo">改变后是否双管</param>
        public GameObject ChangeGunLevel(int gunLevel, bool isTwo)
        {
            // Also used by ShotGun to choose which gun object recoils, so every shot updates the
            // level label and barrel sprite.
            UILbl_GunLevel.text = gunLevel.ToString();
            if (isTwo)
            {
                // The change particle plays only when the three-barrel gun was the one showing and
                // the gun switches to two barrels; repeated calls with the same barrel count stay
                // silent.
                if (Obj_Gun_Three.activeSelf && !Obj_Gun_Two.activeSelf)
                    PlayGunChangeParticle();
                Obj_Gun_Two.SetActive(true);
                Obj_Gun_Three.SetActive(false);
                // The caller uses this object's TweenPosition as the recoil animation.
                return Obj_Gun_Two;
            }
            else
            {
                // Same rule in the other direction: the effect plays only on a switch from two
                // barrels to three.
                if (!Obj_Gun_Three.activeSelf && Obj_Gun_Two.activeSelf)
                    PlayGunChangeParticle();
                Obj_Gun_Three.SetActive(true);
                Obj_Gun_Two.SetActive(false);
                return Obj_Gun_Three;
            }
        }


        /// <summary>
        /// 设置瞄准的鱼
        /// </summary>
        /// <param name="targetFish"></param>
        public void SetLockFish(Fish_42000106 targetFish)
        {

            // Any previous clone is removed first, so there is never more than one clone per
            // panel.
            if (FollowTargetCloneFishObj != null)
            {
                Destroy(FollowTargetCloneFishObj);
            }
            // Before switching away from the old target, the own panel shows again the other
            // players' markers that it had hidden for that fish.
            if (IsMyGroup && FollowTargetFish != null)
            {
                for (int i = 0; i < GameUIManager_42000106.Instance.PlayerGroups.Length; i++)
                {
                    if (FollowTargetFish.Equals(GameUIManager_42000106.Instance.PlayerGroups[i].FollowTargetFish)
                        && !GameUIManager_42000106.Instance.PlayerGroups[i].IsMyGroup)
                    {
                        GameUIManager_42000106.Instance.PlayerGroups[i].Trans_Aim.gameObject.SetActive(true);
                    }
                }
            }
            // A fish that cannot be hit yet is only stored, with the aim marker and target box
            // hidden. Update sees a target with no clone and calls back here once IsCanHit turns
            // true.
            if (targetFish != null && !targetFish.IsCanHit)
            {
                //再次确认一下这个鱼是否存活
                Trans_Aim.gameObject.SetActive(false);
                Obj_ShotTarget.SetActive(false);
                FollowTargetFish = targetFish;
                return;
            }

            if (targetFish != null)
            {

                // The clone is drawn at depth 215 so it sits above the shot-target box.
                FollowTargetCloneFishObj = GameUIManager_42000106.Instance.CreateFish(targetFish.FishData, targetFish.FishPointList, Clone_Fish_Depth, false, false, true);
                if (FollowTargetCloneFishObj != null)
                {
                    Obj_ShotTarget.SetActive(true);
                    Trans_Aim.gameObject.SetActive(true);
                    // Only one aim marker shows per fish, and the own panel's marker wins. The own
                    // panel hides the other panels' markers on this fish, and another panel hides
                    // its own marker if the local player already has this fish locked.
                    if (IsMyGroup)
                    {
                        //隐藏桌面上玩家目标
                        for (int i = 0; i < GameUIManager_42000106.Instance.PlayerGroups.Length; i++)
                        {
                            if (targetFish.Equals(GameUIManager_42000106.Instance.PlayerGroups[i].FollowTargetFish)
                                && !GameUIManager_42000106.Instance.PlayerGroups[i].IsMyGroup)
                            {
                                GameUIManager_42000106.Instance.PlayerGroups[i].Trans_Aim.gameObject.SetActive(false);
                            }
                        }
                    }
                    else
                    {
                        if (targetFish.Equals(GameUIManager_42000106.Instance.MyPlayerGroup.FollowTargetFish))
                        {
                            Trans_Aim.gameObject.SetActive(false);
                        }
                    }
                    // The clone is a frozen display: no collider, so shots cannot hit it, and a
                    // disabled fish script, so it does not swim along its path. It is placed at
                    // the centre of the shot-target box.
                    FollowTargetCloneFishObj.collider.enabled = false;
                    FollowTargetCloneFishObj.GetComponent<Fish_42000106>().MyChildObj.SetActive(true);
                    FollowTargetCloneFishObj.GetComponent<Fish_42000106>().enabled = false;
                    FollowTargetCloneFishObj.transform.parent = Obj_ShotTarget.transform;
                    FollowTargetCloneFishObj.transform.localPosition = Vector3.zero;

                    if (label_target_fish_beilv != null)
                    {
                        #region 显示射击目标鱼的倍率
                        // Fish kinds 20 to 23 and 27 show "???" instead of a multiple.
                        if ((targetFish.FishData.btFishKind >= 20 && targetFish.FishData.btFishKind <= 23) || targetFish.FishData.btFishKind == 27)
                        {
                            label_target_fish_beilv.text = "???";
                        }
                        else
                        {
                            // fishTypeBaseMul is indexed by btFishKind - 1, so kind 1 reads entry
                            // 0. Kind 0 or a kind beyond the list would be out of range.
                            label_target_fish_beilv.text = string.Format("x{0}", GameManager_42000106.Instance.ConfigData.fishTypeBaseMul[targetFish.FishData.btFishKind - 1].nBaseMultiple);
                        }
                        #endregion
                        // One above the clone's depth (215 + 1 = 216), so the multiple draws over
                        // the fish.
                        label_target_fish_beilv.depth = Clone_Fish_Depth + 1;
                    }

                    // Kind 22 only turns about y. Every other kind is also tipped -90 degrees
                    // about x and lowered 15 units inside the box.
                    if (targetFish.FishData.btFishKind == 22)
                    {
                        FollowTargetCloneFishObj.transform.localEulerAngles = new Vector3(0, 90f, 0f);
                    }
                    else
                    {
                        FollowTargetCloneFishObj.transform.localEulerAngles = new Vector3(-90f, 90f, 0f);
                        FollowTargetCloneFishObj.transform.localPosition = new Vector3(FollowTargetCloneFishObj.transform.localPosition.x,
                            FollowTargetCloneFishObj.transform.localPosition.y - 15, FollowTargetCloneFishObj.transform.localPosition.z);
                    }

                    //调整了随身锁定鱼的大小
                    FollowTargetCloneFishObj.GetComponent<Fish_42000106>().SetTargetFishScale();
                }
            }
            else
            {
                // A null target clears the lock box and the marker.
                Trans_Aim.gameObject.SetActive(false);
                Obj_ShotTarget.SetActive(false);
            }
            // Stored even when the clone could not be created, so Update keeps treating the fish
            // as locked.
            FollowTargetFish = targetFish;
        }

        /// <summary>
        /// 设置能量炮信息，0 普通，1蓝色，2红色
        /// 能量炮道具设置
        /// </summary>
        public void SetPower(byte flag)
        {
            // The property setter swaps the gun sprites to match the new flag.
            PowerFlag = flag;
            // The power hint shows for any value other than Normal.
            bool isShow = flag != (byte)GameTypeData.PowerType.Normal;
            UISprite_Power.gameObject.SetActive(isShow);
            // Plays even when the flag is unchanged.
            PlayGunChangeParticle();
        }



        /// <summary>
        /// 改变玩家金币
        /// </summary>
        /// <param name="money"></param>
        public void ChangeMoney(int money)
        {
            // Negative deltas take coins and the result is clamped at zero. For example, 3 coins
            // and a shot of level 5 give -2, which is stored as 0.
            UserInfo.iMoney += money;
            if (UserInfo.iMoney < 0)
            {
                UserInfo.iMoney = 0;
            }
            UpDateUserInfo();
        }

        /// <summary>
        /// 射击
        /// </summary>
        /// <param name="isTwo">是否双管射击</param>
        /// <param name="bulletID">子弹ID</param>
        /// <param name="gunLevel">射击等级</param>
        /// <param name="zRotation">炮台旋转角度</param>
        public void ShotGun(bool isTwo, ushort bulletID, int gunLevel, float zRotation, bool JiQiRen, byte ChairID)
        {
            // The gun level is charged as the shot cost before any throttling, so a remote shot
            // dropped by the throttle still takes coins.
            ChangeMoney(-gunLevel);
            // Other seats fire at most once per 0.04 seconds on this panel; a shot inside that
            // window spawns no bullet. The local player's shots are never dropped here.
            if (!IsMyGroup)
            {
                if (ShotIntervalTime > 0)
                    return;
                ShotIntervalTime = 0.04f;
            }
            Transform trans_bullet;
            // Switching the gun here also keeps the barrel sprite and level label in step with
            // each incoming shot.
            TweenPosition gunTween = ChangeGunLevel(gunLevel, isTwo).GetComponent<TweenPosition>();
            // The bullet prefab depends on barrel count and power flag: Ice uses the blue variant,
            // Fire the red variant, anything else the normal one. The barrel's muzzle animation
            // restarts each shot.
            if (isTwo)
            {
                if (PowerFlag == (byte)GameTypeData.PowerType.Ice)
                {
                    trans_bullet = GamePoolManager_42000106.Instance.BulletSpawnPool.Spawn(GamePoolManager_42000106.Instance.Trans_BulletBlue_2);
                }
                else if (PowerFlag == (byte)GameTypeData.PowerType.Fire)
                {
                    trans_bullet = GamePoolManager_42000106.Instance.BulletSpawnPool.Spawn(GamePoolManager_42000106.Instance.Trans_BulletRed_2);
                }
                else
                {
                    trans_bullet = GamePoolManager_42000106.Instance.BulletSpawnPool.Spawn(GamePoolManager_42000106.Instance.Trans_Bullet_2);
                }
                //mbAnimation
                UISpriteAni_Boom.enabled = true;
                UISpriteAni_Boom.ResetToBeginning();
            }
            else
            {
                if (PowerFlag == (byte)GameTypeData.PowerType.Ice)
                {
                    trans_bullet = GamePoolManager_42000106.Instance.BulletSpawnPool.Spawn(GamePoolManager_42000106.Instance.Trans_BulletBlue_3);
                }
                else if (PowerFlag == (byte)GameTypeData.PowerType.Fire)
                {
                    trans_bullet = GamePoolManager_42000106.Instance.BulletSpawnPool.Spawn(GamePoolManager_42000106.Instance.Trans_BulletRed_3);
                }
                else
                {
                    trans_bullet = GamePoolManager_42000106.Instance.BulletSpawnPool.Spawn(GamePoolManager_42000106.Instance.Trans_Bullet_3);
                }
                //mbAnimation
                UISpriteAni_Boom2.enabled = true;
                UISpriteAni_Boom2.ResetToBeginning();
            }

            // Spawned at the muzzle with z forced to 0 and the muzzle's rotation.
            trans_bullet.position = new Vector3(Trans_BulletPosition.position.x, Trans_BulletPosition.position.y, 0);
            trans_bullet.eulerAngles = Trans_BulletPosition.eulerAngles;
            trans_bullet.localScale = Vector3.one;
            //炮台动画
            gunTween.enabled = true;
            gunTween.ResetToBeginning();
            gunTween.PlayForward();
            Bullet_42000106 bullet = trans_bullet.GetComponent<Bullet_42000106>();

            // Without a lock, the cannon takes the angle sent with the shot. With a lock, Update
            // aims it every frame instead.
            if (FollowTargetFish == null)
            {
                Parent_Gun.localEulerAngles = new Vector3(0, 0f, zRotation);
            }

            // A repeated bullet ID keeps the first bullet in the table, but the new bullet is
            // still initialised and flies.
            if (!DicBullets.ContainsKey(bulletID))
            {
                DicBullets.Add(bulletID, bullet);
            }
            //这里传过去应该是 基于BulletSpawnPool.transorm下
            Vector3 finalPos = GamePoolManager_42000106.Instance.BulletSpawnPool.transform.InverseTransformPoint(Trans_BulletPosition.position);
            // The start point is given in the spawn pool's local space, and the locked fish
            // (possibly null) is passed along with the power flag.
            bullet.InitData(FollowTargetFish, this, finalPos, IsMyGroup, bulletID, PowerFlag, isTwo, JiQiRen, ChairID);

            // When this seat has more bullets on screen than nBulletCountInSereen, DestroyBullet
            // is called on one bullet picked at random, not necessarily the oldest.
            if (DicBullets.Count > GameManager_42000106.Instance.ConfigData.nBulletCountInSereen)
            {
                List<ushort> keyList = new List<ushort>(DicBullets.Keys);
                ushort key = keyList[UnityEngine.Random.Range(0, keyList.Count)];
                DicBullets[key].DestroyBullet();
            }
        }


        /// <summary>
        /// 设置道具
        /// </summary>
        public byte PowerFlag
        {
            // Stores the raw flag from the server. Only Ice and Normal/Fire have distinct gun
            // sprites here.
            get
            {
                return _PowerFlag;
            }
            set
            {
                _PowerFlag = value;
                // Ice switches both barrel sprites to the B set and sets the power hint sprite.
                // Any other value, Fire included, uses the A set and leaves the hint sprite as it
                // was.
                if (_PowerFlag == (byte)GameTypeData.PowerType.Ice)
                {
                    if (UISprite_GunTwo)
                        UISprite_GunTwo.spriteName = "UI_Gun_B1";
                    if (UISprite_GunThree)
                        UISprite_GunThree.spriteName = "UI_Gun_B2";
                    UISprite_Power.spriteName = "UI_Game_Nengliangpao";
                }
                else
                {
                    if (UISprite_GunTwo)
                        UISprite_GunTwo.spriteName = "UI_Gun_A1";
                    if (UISprite_GunThree)
                        UISprite_GunThree.spriteName = "UI_Gun_A2";
                }
            }
        }

        /// <summary>
        /// 切换炮台特效
        /// </summary>
        private void PlayGunChangeParticle()
        {
            // The particle object is created once, on first use, and kept for reuse. If the prefab
            // cannot be found, nothing is cached and the next call tries again.
            if (change_gun_particle == null)
            {
                UnityEngine.Object particle;
                GameUIManager_42000106.Instance.Dic_Assets_Particle.TryGetValue("Particle_Upgrade_Prefab", out particle);
                if (particle == null)
                {
                    Debug.LogError("Particle_Upgrade 不存在");
                    return;
                }
                GameObject newObj = Instantiate(particle) as GameObject;
                newObj.transform.parent = Obj_Gun_Two.transform.parent;
                // Placed just above the gun pivot with z -1000.
                newObj.transform.localPosition = new Vector3(0, 30f, -1000);
                newObj.transform.localScale = Vector3.one;
                change_gun_particle = newObj.GetComponent<ParticleSystem>();
            }

            change_gun_particle.gameObject.SetActive(true);
            change_gun_particle.Play();

            // Cancelling before scheduling means quick repeated changes keep the effect visible
            // until 2 seconds after the last one.
            CancelInvoke("HideGunChangeParticle");
            Invoke("HideGunChangeParticle", 2f);
        }

        /// <summary>
        /// 隐藏炮台切换效果
        /// </summary>
        private void HideGunChangeParticle()
        {
            // Only deactivates the effect; the object is kept for the next PlayGunChangeParticle.
            if (change_gun_particle != null)
                change_gun_particle.gameObject.SetActive(false);
        }
        #region 比赛
        // Both are found by name in Start and stay null until Start runs.
        GameObject Obj_CompetitionCostGold;
        GameObject Obj_CompetitionRank;
        // Created on the first rank 1 or rank 2 result and reused afterwards.
        private ParticleSystem particle_coin_boom;
        public Transform particle_coin_boom_parent;
        bool is_competition;
        int temp_score;

        public void SetIsCompetition(bool _is)
        {
            this.is_competition = _is;
            if (temp_score > 0)
                ShowCompetitionScore(temp_score);
        }

        public void CompetitionBreakLine()
        {
            if (Obj_CompetitionCostGold == null) return;
            if (Obj_CompetitionCostGold.activeSelf)
            {
                Obj_CompetitionCostGold.SetActive(false);
            }
            is_competition = false;
            temp_score = 0;
        }

        public void ShowCompetitionRank(One_AwardCompetition _award)
        {
            SetIsCompetition(false);
            StartCoroutine(WaitShowCompetitionRank(_award, .2f));
        }

        IEnumerator WaitShowCompetitionRank(One_AwardCompetition _award, float _interval_time)
        {
            yield return new WaitForSeconds((_award.rank > 1 ? 1.2f : 0f) + _award.rank * _interval_time);
            if (!Obj_CompetitionRank.activeSelf)
            {
                Obj_CompetitionRank.SetActive(true);
                var _tweener = Obj_CompetitionRank.GetComponent<TweenPosition>();
                Obj_CompetitionRank.GetComponent<TweenAlpha>().Play();
                _tweener.Play();
                var _sprite_rank = Obj_CompetitionRank.transform.FindChild("PM_Target").GetComponent<UISprite>();
                _sprite_rank.spriteName = string.Format("UI_Game_NO_{0}", _award.rank);
                var _label = Obj_CompetitionRank.transform.FindChild("Label").GetComponent<UILabel>();
                _label.text = string.Format("奖励{0}游戏币", _award.award + _award.returnBeas);
                if (_award.rank == 1 || _award.rank == 2)
                {
                    _tweener.AddOnFinished(() =>
                    {
                        if (particle_coin_boom == null)
                        {
                            var _obj_particle_effect = Instantiate(GameUIManager_42000106.Instance.Dic_Assets_Particle["Particle_CoinBoom"]) as GameObject;
                            _obj_particle_effect.transform.parent = particle_coin_boom_parent;
                            _obj_particle_effect.transform.localScale = Vector3.one;
                            _obj_particle_effect.transform.localPosition = Vector3.zero;
                            particle_coin_boom = _obj_particle_effect.GetComponent<ParticleSystem>();
                        }
                        particle_coin_boom.gameObject.SetActive(true);
                        particle_coin_boom.Play(true);
                        if (_award.rank == 1)
                        {
                            _sprite_rank.GetComponent<TweenScale>().Play();
                            var crown = Obj_CompetitionRank.transform.FindChild("Sprite_HG");
                            crown.gameObject.SetActive(true);
                            crown.GetComponent<TweenScale>().Play();
                        }
                    });
                }
                StartCoroutine(HideCompetitionRank(UICompetition.CompetitionRuleData.iCompetitionFrameDisPpayTs - _interval_time * _award.rank - (_award.rank > 1 ? 1.2f : 0f)));
            }
        }

        IEnumerator HideCompetitionRank(float _time)
        {
            yield return new WaitForSeconds(_time);
            Obj_CompetitionRank.SetActive(false);
            var _tweener = Obj_CompetitionRank.GetComponent<TweenPosition>();
            _tweener.ResetToBeginning();
            _tweener.enabled = false;
            _tweener.onFinished.Clear();
            Obj_CompetitionRank.GetComponent<TweenAlpha>().ResetToBeginning();
            Obj_CompetitionRank.GetComponent<TweenAlpha>().enabled = false;
            var _crown = Obj_CompetitionRank.transform.FindChild("Sprite_HG");
            _crown.gameObject.SetActive(false);
            _crown.GetComponent<TweenScale>().ResetToBeginning();
            _crown.GetComponent<TweenScale>().enabled = false;
            var _rank = Obj_CompetitionRank.transform.FindChild("PM_Target");
            _rank.GetComponent<TweenScale>().ResetToBeginning();
            _rank.GetComponent<TweenScale>().enabled = false;
        }

        public void ShowCompetitionScore(int _score)
        {
            if (!is_competition)
            {
                temp_score = _score;
                return;
            }
            if (Obj_CompetitionCostGold == null) return;
            if (!Obj_CompetitionCostGold.activeSelf)
            {
                Obj_CompetitionCostGold.SetActive(true);
            }
            var _label = Obj_CompetitionCostGold.transform.FindChild("Label").GetComponent<UILabel>();
            _label.text = string.Format("X{0}", _score);
        }

        public void CompetitionOver()
        {
            if (Obj_CompetitionCostGold != null)
            {
                Obj_CompetitionCostGold.SetActive(false);
                temp_score = 0;
            }
        }
        #endregion

        /// <summary>
        /// 烽火连城
        /// </summary>
        /// <param name="_count">当前共多少连击</param>
        public void DoubleHit(int _count)
        {
            // The combo effect is found in Start, so Start must have run before this is called.
            if (!trans_dounble_hit.gameObject.activeSelf)
                trans_dounble_hit.gameObject.SetActive(true);
            Animation ani = trans_dounble_hit.GetComponent<Animation>();
            ani.Play("LJ_Animations");
            label_double_hit_count.text = _count.ToString();
            // Started by name so that it can also be stopped by name; each combo restarts the
            // 2-second timer, and the effect hides 2 seconds after the last hit.
            StopCoroutine("DoubleHitAnimationPlayOver");
            StartCoroutine("DoubleHitAnimationPlayOver");
        }
        /// <summary>
        /// 连击动画播放完毕 关闭动画对象
        /// </summary>
        /// <returns></returns>
        IEnumerator DoubleHitAnimationPlayOver()
        {
            // Hides the combo effect after its 2-second display time.
            yield return new WaitForSeconds(2f);
            trans_dounble_hit.gameObject.SetActive(false);
        }
    }
}
