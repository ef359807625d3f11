/*
 * Runs one seat's panel at the arcade table. Init sets the seat index and seat sprites, allocates
 * the three money-animation slots and hides the panel, so it must run before ShowUserInfo or any
 * money animation. Update then counts down the display timers and turns the cannon toward
 * FollowTargetFish. SetLockFish builds the small clone of that fish shown in the target box.
 * ShotGun charges the shot, plays the recoil and muzzle flash and spawns a pooled bullet.
 * _gunStatus is shared state that decides whether a shot is free and which bullet is spawned.
 * Other seats' panels read FollowTargetFish and IsMyGroup through
 * GameUIManager_42000116.PlayerGroups to decide which aim rings stay visible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game_42000116
{
    /// <summary>
    /// 玩家组UI
    /// </summary>
    public class UIPlayerGroup_42000116 : MonoBehaviour
    {
        /// <summary>
        /// Values are stored as ints in _gunStatus and sent to the server as ints by
        /// RecoverGunStatus, so the numbers matter and not the declaration order. Normal and Big
        /// are charged shots; Fire, ZuanTou and Railgun are the free statuses checked by IsFree.
        /// </summary>
        public enum GunStatusEnum
        {
            Normal = 0,
            Big = 1,
            Fire = 4,
            ZuanTou = 2,
            Railgun = 3,
        }

        /// <summary>
        /// 克隆鱼的深度
        /// </summary>
        const int Clone_Fish_Depth = 15;

        /// <summary>
        /// HideAllUI hides every entry, but ChangeGunStatus only ever shows entry 0, so the list
        /// needs at least one element.
        /// </summary>
        public List<GameObject> Obj_Gun_List;
        /// <summary>
        /// 玫瑰金炮片
        /// </summary>
        public UISprite RoseGunSprite;
        /// <summary>
        /// 黄金炮片
        /// </summary>
        public UISprite GoldGunSprite;

        /// <summary>
        /// Set to Obj_Gun_List[0] by ChangeGunStatus; ShotGun plays the recoil tween and muzzle
        /// flash only when this is non-null, so no flash appears before the first status change.
        /// </summary>
        [HideInInspector]
        /// <summary>
        /// 当前显示的炮
        /// </summary>
        public GameObject CurShowGun;
        /// <summary>
        /// Box that holds the clone of the locked fish; its optional child Label_BL shows that
        /// fish's multiplier.
        /// </summary>
        public GameObject Obj_ShotTarget;
        /// <summary>
        /// Own-seat highlight, shown by ShowUserInfo and hidden when MyFlashEffectTime runs out in
        /// Update.
        /// </summary>
        public GameObject Effect_Flash;
        /// <summary>
        /// Seconds left for Effect_Flash; ShowUserInfo sets it to 10 for the local player's seat
        /// only.
        /// </summary>
        private float MyFlashEffectTime;
        public GameObject Obj_BigMoneyReward;
        public UILabel UILbl_BigMoneyReward;
        /// <summary>
        /// Seconds left for the big-win banner; ShowMoneyRewardEffect sets it to 4 and Update hides
        /// the banner when it reaches zero.
        /// </summary>
        private float MoneyRewardTime;

        /// <summary>
        /// 炮父对象
        /// </summary>
        public Transform Parent_Gun;
        /// <summary>
        /// 子弹位置
        /// </summary>
        public Transform Trans_BulletPosition;
        /// <summary>
        /// 炮口位置，锁定眼睛等创建到这个GameObject下边
        /// </summary>
        public Transform Trans_Center;
        /// <summary>
        /// 开炮效果
        /// </summary>
        public UISpriteAnimation UISpriteAni_Boom;
        /// <summary>
        /// Used instead of UISpriteAni_Boom for shots whose level is 3 or higher.
        /// </summary>
        public UISpriteAnimation UISpriteAni_Boom2;
        /// <summary>
        /// 锁定鱼的位置
        /// </summary>
        public Transform Trans_Aim;
        /// <summary>
        /// 炮的等级
        /// </summary>
        public UILabel UILbl_GunLevel;
        /// <summary>
        /// 昵称
        /// </summary>
        public UILabel UILbl_NickName;
        /// <summary>
        /// 剩余子弹
        /// </summary>
        public UILabel UILbl_LeftBullet;

        /// <summary>
        /// ChangeMoney adds to and clamps iMoney on this field, and UpDateUserInfo reads it back
        /// for the balance label.
        /// </summary>
        public SUserBaseInfo UserInfo;

        /// <summary>
        /// Set only in ShowUserInfo. It decides whether the move buttons show, whether shots are
        /// throttled, and how aim rings on a shared target are hidden.
        /// </summary>
        [HideInInspector]
        /// <summary>
        /// 是否为自己所在的玩家组
        /// </summary>
        public bool IsMyGroup;

        /// <summary>
        /// Other seats' panels compare their own target with this one, so writes here change which
        /// aim rings those panels show.
        /// </summary>
        [HideInInspector]
        /// <summary>
        /// 跟随的鱼
        /// </summary>
        public Fish_42000116 FollowTargetFish;

        
        /// <summary>
        /// Clone created by SetLockFish for the target box. Update treats its presence as meaning
        /// the lock display is live and destroys it once the target can no longer be locked.
        /// </summary>
        private GameObject FollowTargetCloneFishObj;

        /// <summary>
        /// CenterPos变换到Parent_FirstUI坐标之后的坐标
        /// </summary>
        [HideInInspector]
        public Vector3 LocalTransCenterPos;

        /// <summary>
        /// 钱的动画的父节点
        /// </summary>
        public Transform[] Parent_MoneyAnimations;
        /// <summary>
        /// Three slots, each parented under the Parent_MoneyAnimations entry with the same index,
        /// so that array also needs at least three entries. Slot 2 holds the oldest animation and
        /// slot 0 the newest.
        /// </summary>
        [HideInInspector]
        /// <summary>
        /// 钱的动画
        /// </summary>
        public GameObject[] MoneyAnimations;
        /// <summary>
        /// Flipped on every AddMoneyAnimation and passed to the effect, so consecutive win
        /// animations alternate.
        /// </summary>
        private bool IsMoneyRed;

        private bool moneyTeamPosSaved;
        private Vector3 moneyTeamBasePos;

        /// <summary>
        /// 发射子弹间隔时间
        /// </summary>
        private float ShotIntervalTime;

        [HideInInspector]
        /// <summary>
        /// 机器人的ID
        /// </summary>
        public int HelJiQiRen_ID;

        /// <summary>
        /// Countdown that hides the animation in slot 2; AddMoneyAnimation resets it, so the oldest
        /// animation hides 3 seconds after the latest one was added.
        /// </summary>
        float HideTime = 3f;


        /// <summary>
        /// Shown only on the local player's seat by SetButtonOff.
        /// </summary>
        public ChangeGunShoot_42000116 rightbutton;
        public ChangeGunShoot_42000116 leftbutton;
        /// <summary>
        /// 播出财富时的显示状态
        /// </summary>
        public GameObject BaoJi_Object;

        /// <summary>
        /// railgunGO is the loaded-railgun visual while the status is Railgun; firing hides it and
        /// restarts railgunAnim.
        /// </summary>
        public GameObject railgunGO;
        public UISpriteAnimation railgunAnim;

        /// <summary>
        /// Seat number 0 to 4 set by Init; IsUpPlayer derives the seat side from it.
        /// </summary>
        private int _index;
        public int index
        {
            get {
                return _index;
            }
        }

        /// <summary>
        /// Holds a GunStatusEnum value as an int.
        /// </summary>
        private int _gunStatus;

        /// <summary>
        /// True for the charged statuses Normal and Big; every read also writes the current status
        /// to the log.
        /// </summary>
        public bool IsNormalFlag
        {
            get {
                Debug.Log("炮口状态：" + _gunStatus);
                return _gunStatus == (int)GunStatusEnum.Normal || _gunStatus == (int)GunStatusEnum.Big;
            }
        }
        public int gunStatus
        {
            get {
                return _gunStatus;
            }
        }
        /// <summary>
        /// Incremented for each bullet ShotGun spawns.
        /// </summary>
        private int _bulletShotNotDestroyCount;
        /// <summary>
        /// 发射的子弹没有被打掉的数量
        /// </summary>
        [HideInInspector]
        public int BulletShotNotDestroyCount
        {
            get {
                return _bulletShotNotDestroyCount;
            }
            set {

                // The setter clamps at zero, so decrementing from 0 leaves 0 instead of -1.
                _bulletShotNotDestroyCount = value;
                _bulletShotNotDestroyCount = _bulletShotNotDestroyCount < 0 ? 0 : _bulletShotNotDestroyCount;
            }
        }

        private Bullet_42000116 _ztpBullet;

        /// <summary>
        /// Both are found by name in Start and stay null until Start runs.
        /// </summary>
        GameObject Obj_CompetitionCostGold;
        GameObject Obj_CompetitionRank;

        /// <summary>
        /// Created on the first rank 1 or rank 2 result and reused afterwards.
        /// </summary>
        private ParticleSystem particle_coin_boom;
        public Transform particle_coin_boom_parent;


        /// <summary>
        /// Remains null when the target box has no Label_BL child; SetLockFish checks for that.
        /// </summary>
        UILabel label_target_fish_beilv;

        Transform trans_dounble_hit;
        UILabel label_double_hit_count;
        /// <summary>
        /// Handle kept so that a new DoubleHit can stop the old hide timer and start a fresh one.
        /// </summary>
        Coroutine double_hit_coroutine;

        /// <summary>
        /// Start runs only on the first frame the object is active, which Init's SetActive(false)
        /// delays. Until then the cached fields are null, which is why the competition methods
        /// check for null.
        /// </summary>
        void Start()
        {
            var trans_bei = Obj_ShotTarget.transform.FindChild("Label_BL");
            if (trans_bei != null)
            {
                label_target_fish_beilv = trans_bei.GetComponent<UILabel>();
            }

            // LianJi_Flash and its Label_Num are required; a missing child throws here, while
            // Label_BL above is optional.
            trans_dounble_hit = transform.FindChild("LianJi_Flash");
            label_double_hit_count = (trans_dounble_hit.FindChild("Label_Num")).GetComponent<UILabel>();
            trans_dounble_hit.gameObject.SetActive(false);

            Obj_CompetitionCostGold = transform.FindChild("Sprite_Coin").gameObject;
            Obj_CompetitionRank = transform.FindChild("Game_Box_Group_Down").gameObject;
            Obj_CompetitionCostGold.SetActive(false);
        }

        /// <summary>
        /// id 顺序 0-4
        /// </summary>
        /// <param name="id"></param>
        public void Init(int id)
        {
            // Seat id picks the per-seat art. For id 2, the box is UI_PlayerGoldBox_2 and the aim
            // is Aim_3, because aim sprites are numbered from 1.
            _index = id;
            HideAllUI();
            transform.FindChild("GoldBox").GetComponent<UISprite>().spriteName = "UI_PlayerGoldBox_" + id;//相对应的玩家背景图
            Trans_Aim.GetComponent<UISprite>().spriteName = "Aim_" + (id + 1);//瞄准镜
            gameObject.SetActive(false);
            // The slots are allocated here, so AddMoneyAnimation and ShowMoney index a null array
            // if Init has not run.
            MoneyAnimations = new GameObject[3];//赢了的钱
            // Cached once in Parent_FirstUI space; Update aims from this point, so moving the
            // cannon after Init leaves the aiming offset.
            LocalTransCenterPos = GameUIManager_42000116.Instance.Parent_FirstUI.InverseTransformPoint(Trans_Center.position);
        }

        /// <summary>
        /// Returns the panel to an idle look: no muzzle flashes, guns, target box, aim ring, wealth
        /// badge or win banner.
        /// </summary>
        private void HideAllUI()
        {
            UISpriteAni_Boom.enabled = false;
            UISpriteAni_Boom2.enabled = false;
            Effect_Flash.SetActive(false);
            for (int i=0,max= Obj_Gun_List.Count;i< max; i++)
            {
                Obj_Gun_List[i].SetActive(false);
            }
            Obj_ShotTarget.SetActive(false);
            Trans_Aim.gameObject.SetActive(false);
            BaoJi_Object.SetActive(false);
            Obj_BigMoneyReward.SetActive(false);
        }

        private void OnEnable()
        {
            // The coroutine runs on every enable, so the button visibility is re-applied each time
            // the seat reappears.
            StartCoroutine(SetButtonOff());
        }
        /// <summary>
        /// 自动设置左右移动炮的按钮
        /// </summary>
        /// <returns></returns>
        IEnumerator SetButtonOff()
        {
            // Waiting one physics step means that a ShowUserInfo call made in the same frame as
            // the enable has already set IsMyGroup when it is read here.
            yield return new WaitForFixedUpdate();
            if (IsMyGroup == false)
            {
                Debug.LogError("被设置为空");
                if (rightbutton)
                {
                    rightbutton.gameObject.SetActive(false);
                }
                if (leftbutton)
                {
                    leftbutton.gameObject.SetActive(false);
                }
            
            }
            else
            {
                Debug.LogError("打开");
                if (rightbutton)
                {
                    rightbutton.gameObject.SetActive(true);
                }
                if (leftbutton)
                {
                    leftbutton.gameObject.SetActive(true);
                }
            }
        }
        /// <summary>
        /// 创建显示某个玩家的UI
        /// </summary>
        /// <param name="userInfo"></param>
        /// <param name="isMy">是否是自己</param>
        public void ShowUserInfo(SUserBaseInfo userInfo, bool isMy)
        {
            // Clears the previous occupant's visuals and resets the live bullet count before the
            // new player is shown.
            HideAllUI();
            UserInfo = userInfo;
            BulletShotNotDestroyCount = 0;
            // Gun level and status are reset only once the config has arrived; otherwise they keep
            // their previous values.
            if (GameManager_42000116.Instance.HasReceiveConfigData)
            {
                UILbl_GunLevel.text = GameManager_42000116.Instance.ConfigData.nCannonLevelValList[0].ToString();//炮台的预设数值
                ChangeGunStatus((int)GunStatusEnum.Normal);
                ShowExpInfo();
            }
            IsMyGroup = isMy;
            UpDateUserInfo();//更新用户信息呀  主要是财富

            UILbl_NickName.text = userInfo.szNickName;//谁的昵称
            IsMyGroup = false;
            Effect_Flash.SetActive(false);
            if (isMy)
            {
                IsMyGroup = true;
                MyFlashEffectTime = 10f;
                Effect_Flash.SetActive(true);
                // The money group is moved 20 units left of its original position for the local
                // player's seat.
                Transform moneyTeam = transform.FindChild("MoneyTeam");
                if (moneyTeam)
                {
                    if (!moneyTeamPosSaved)
                    {
                        moneyTeamBasePos = moneyTeam.localPosition;
                        moneyTeamPosSaved = true;
                    }
                    moneyTeam.localPosition = new Vector3(moneyTeamBasePos.x - 20, moneyTeamBasePos.y, moneyTeamBasePos.z);
                }

            }
        }

        /// <summary>
        /// 更新用户信息
        /// </summary>
        public void UpDateUserInfo()
        {
            // The balance label shows the raw coin amount.
            UILbl_LeftBullet.text = UserInfo.iMoney.ToString();

            // The comparison is strict: with a threshold of 1000, a balance of 1000 keeps the
            // badge hidden and 1001 shows it.
            if (UserInfo.iMoney > GameManager_42000116.Instance.ConfigData.iTipBaoJiMoney)//是否播出类似财富清单那样的英文字
            {
                BaoJi_Object.SetActive(true);
            }
            else
            {
                BaoJi_Object.SetActive(false);
            }

            // Only the local player's balance is pushed to the settlement screen.
            if (IsMyGroup && UISettlement_42000116.ReSetMyMoney != null)
            {
                UISettlement_42000116.ReSetMyMoney(UserInfo.iMoney);
            }

        }
        /// <summary>
        /// 显示经验信息,屏蔽猎枪显示信息
        /// </summary>
        public void ShowExpInfo()
        {
        }

        void Update()
        {
            
            // Every 3 seconds without a new win animation, the one in slot 2 is told to hide.
            if (HideTime>0)
            {
                HideTime -= Time.deltaTime;
            }
            else
            {
                if (MoneyAnimations!=null&&MoneyAnimations.Length >= 3 && MoneyAnimations[2]!=null)
                {
                    MoneyAnimations[2].GetComponent<UIMoneyEffect_42000116>().HideObject();
                }
                HideTime = 3f;
            }


            // Aims only while the target is alive and lockable, and rebuilds the clone when it is
            // missing, for example after a reconnect cleared it.
            if (FollowTargetFish!=null&&FollowTargetFish.IsDead==false&&FollowTargetFish.IsCanLock)//跟随的鱼
            {
                if (FollowTargetCloneFishObj==null)
                {
                    SetLockFish(FollowTargetFish);

                }
                var fishPos = GameUIManager_42000116.Instance.Parent_FirstUI.InverseTransformPoint(FollowTargetFish.transform.position);
                // Direction from the cannon centre to the fish, in Parent_FirstUI space; the z
                // value is copied from the fish so the vector stays in the screen plane.
                var pos = (fishPos - new Vector3(LocalTransCenterPos.x, LocalTransCenterPos.y, fishPos.z)).normalized;

                // Vector3.Angle is unsigned, from 0 to 180. For a bottom seat, a fish straight
                // above gives 90 and a rotation of 0, and a fish up and to the left at 135 gives
                // 45. Top seats use the mirrored formula.
                float ffenge = Vector3.Angle(pos, Vector3.right);
                if (IsUpPlayer==false)//底下的那几个玩家的炮角度方向
                {
                    Parent_Gun.localEulerAngles = new Vector3(0, 0, ffenge - 90);
                }
                else//顶部那几个玩家的炮须旋转方向
                {
                    Parent_Gun.localEulerAngles = new Vector3(0, 0, 90 - ffenge);
                }
                
                Trans_Aim.position = FollowTargetFish.transform.position;

            }
            else if (FollowTargetCloneFishObj!=null)
            {
                Destroy(FollowTargetCloneFishObj);
                Trans_Aim.gameObject.SetActive(false);//红色瞄器
                Obj_ShotTarget.SetActive(false);//鱼死光了的话瞄准镜消失
                // SetLockFish hid other seats' aim rings on this fish while the local player
                // locked it, so they are shown again here.
                if (IsMyGroup && FollowTargetFish!=null)//重新显示其他玩家锁定同一条鱼的瞄准
                {
                    for (int i = 0; i < GameUIManager_42000116.Instance.PlayerGroups.Length; i++)
                    {
                        if (!GameUIManager_42000116.Instance.PlayerGroups[i].IsMyGroup)
                        {
                            if (FollowTargetFish.Equals(GameUIManager_42000116.Instance.PlayerGroups[i].FollowTargetFish))
                            {
                                GameUIManager_42000116.Instance.PlayerGroups[i].Trans_Aim.gameObject.SetActive(true);
                            }
                        }
                    }
                }
                FollowTargetFish = null;
            }

            // Only other seats set this interval, in ShotGun.
            if (ShotIntervalTime>0)//射击间隔
            {
                ShotIntervalTime -= Time.deltaTime;
            }
            if (MoneyRewardTime>0)//大分效果显示时间
            {
                MoneyRewardTime -= Time.deltaTime;
                if (MoneyRewardTime<=0)
                {
                    Obj_BigMoneyReward.SetActive(false);
                }
            }

            if (MyFlashEffectTime>0)//自己的光效显示时间
            {
                MyFlashEffectTime -= Time.deltaTime;
                if (MyFlashEffectTime<=0)
                {
                    Effect_Flash.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 显示大分效果
        /// </summary>
        /// <param name="totalMoney"></param>
        public void ShowMoneyRewardEffect(int totalMoney)
        {
            // The position tween is restarted so that repeated big wins replay the slide-in from
            // the start.
            Obj_BigMoneyReward.SetActive(true);

            var sprigTme = (Obj_BigMoneyReward).GetComponent<TweenPosition>();
            if (sprigTme)
            {
                sprigTme.ResetToBeginning();
                sprigTme.PlayForward();
            }

            UILbl_BigMoneyReward.text = totalMoney.ToString();
            MoneyRewardTime = 4f;
        }

        /// <summary>
        /// 展示财富 播出动画
        /// </summary>
        public void ShowMoney()
        {
            // Removes the oldest animation, from slot 2, or from slot 1 if slot 2 is empty, then
            // shifts the rest toward slot 2. From [A,B,C], C is destroyed and the slots become
            // [null,A,B], which are then re-parented under the matching anchors.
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
                    for (int j = 0; j < MoneyAnimations.Length; j++)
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
        /// 改变炮口状态
        /// </summary>
        public void ChangeGunStatus(int gunStatus = 0)
        {
            // Every status shows the same gun object, entry 0. Only the railgun overlay differs,
            // and its firing animation stays hidden until the shot.
            _gunStatus = gunStatus;
            var gunCount = Obj_Gun_List.Count;
            for (int i = 0; i < gunCount; i++)
            {
                if (i == 0)
                {
                    Obj_Gun_List[i].SetActive(true);
                    CurShowGun = Obj_Gun_List[i];
                    if (_gunStatus == (int)GunStatusEnum.Railgun)
                    {
                        railgunGO.gameObject.SetActive(true);
                        railgunAnim.gameObject.SetActive(false);
                    }
                    else
                    {
                        railgunGO.gameObject.SetActive(false);
                    }
                }
                else
                {
                    Obj_Gun_List[i].SetActive(false);
                }
            }
        }
        /// <summary>
        /// 改变炮的等级
        /// </summary>
        /// <param name="gunLevel"></param>
        /// <param name="level"></param>
        public void ChangeGunLevel(int gunLevel, int level)
        {
            // level picks the sprite style, and gunLevel is the number displayed and charged per
            // shot.
            ShowLevelGunByLevel(level);//改变图片 炮的风格
            UILbl_GunLevel.text = gunLevel.ToString();//改变文字
        }
        /// <summary>
        /// 根据等级改变炮的图片
        /// </summary>
        /// <param name="num"></param>
        public void ShowLevelGunByLevel(int num)
        {
            // For num 3, the sprites become UI_Gun_A3 and UI_Gun_B3.
            RoseGunSprite.spriteName = "UI_Gun_A" + num;
            GoldGunSprite.spriteName = "UI_Gun_B" + num;
        }

        public void SetLockFish(Fish_42000116 targetFish)
        {
            // Any previous clone is always removed first, so at most one clone exists per seat.
            if (FollowTargetCloneFishObj!=null)
            {
                Destroy(FollowTargetCloneFishObj);
            }

            // FollowTargetFish still holds the previous target here, so the other seats' aim rings
            // on that old fish are restored before switching.
            if (IsMyGroup && FollowTargetFish != null)
            {
                for (int i = 0; i < GameUIManager_42000116.Instance.PlayerGroups.Length; i++)
                {
                    if (FollowTargetFish.Equals(GameUIManager_42000116.Instance.PlayerGroups[i].FollowTargetFish)
                        && !GameUIManager_42000116.Instance.PlayerGroups[i].IsMyGroup)
                    {
                        GameUIManager_42000116.Instance.PlayerGroups[i].Trans_Aim.gameObject.SetActive(true);
                    }
                }
            }
            if (targetFish != null)
            {
                // An unlockable fish is stored as the target without a clone, and the aim ring and
                // target box are hidden.
                if (!targetFish.IsCanLock)
                {
                    Trans_Aim.gameObject.SetActive(false);
                    Obj_ShotTarget.SetActive(false);
                    FollowTargetFish = targetFish;
                    return;
                }
            }
            if (targetFish!=null)
            {
                // The clone is built from the target's kind and group data. Four special kinds are
                // given a different kind value for the clone, and all other kinds keep their own.
                CMD_S_FishTrace fishtrace;
                fishtrace = new CMD_S_FishTrace();
                if(targetFish.FishData.btFishKind == (byte)E_FishType.Fish24_WaterWave)
                    fishtrace.btFishKind = 240;
                else if(targetFish.FishData.btFishKind == (byte)E_FishType.Fish25_Station)
                    fishtrace.btFishKind = 250;
                else if (targetFish.FishData.btFishKind == (byte)E_FishType.Fish21_MonsterWave)
                    fishtrace.btFishKind = 210;
                else if (targetFish.FishData.btFishKind == (byte)E_FishType.Fish23_GodFoul)
                    fishtrace.btFishKind = 230;
                else
                    fishtrace.btFishKind = targetFish.FishData.btFishKind;
                fishtrace.FishKindGroup1 = targetFish.FishData.FishKindGroup1;
                fishtrace.FishKindGroup2 = targetFish.FishData.FishKindGroup2;
                fishtrace.FishKindGroup3 = targetFish.FishData.FishKindGroup3;
                fishtrace.FishKindGroup4 = targetFish.FishData.FishKindGroup4;
                // The clone follows the same path points at depth 15; if creation fails, no target
                // box is shown.
                Fish_42000116 fish = FishManager_42000116.Instance.CreateFish(fishtrace, targetFish.FishPointList, Clone_Fish_Depth, false,false,false,true);
                if (fish != null)
                {
                    FollowTargetCloneFishObj = fish.gameObject;
                }
                
                if (FollowTargetCloneFishObj != null)
                {
                    Obj_ShotTarget.SetActive(true);
                    Trans_Aim.gameObject.SetActive(true);
                    // Only one aim ring shows on a shared target. The local seat hides the other
                    // seats' rings on it, and another seat hides its own ring when the local
                    // player locks the same fish.
                    if (IsMyGroup)
                    {
                        for (int i = 0; i < GameUIManager_42000116.Instance.PlayerGroups.Length; i++)
                        {
                            if (targetFish.Equals(GameUIManager_42000116.Instance.PlayerGroups[i].FollowTargetFish)
                                && !GameUIManager_42000116.Instance.PlayerGroups[i].IsMyGroup)
                            {
                                GameUIManager_42000116.Instance.PlayerGroups[i].Trans_Aim.gameObject.SetActive(false);
                            }
                        }
                    }
                    else
                    {
                        if (targetFish.Equals(GameUIManager_42000116.Instance.MyPlayerGroup.FollowTargetFish))
                        {
                            Trans_Aim.gameObject.SetActive(false);
                        }
                    }

                    // The collider and fish logic are switched off so the clone cannot be hit and
                    // does not swim along its path.
                    FollowTargetCloneFishObj.GetComponent<Collider>().enabled = false;
                    FollowTargetCloneFishObj.GetComponent<Fish_42000116>().enabled = false;

                    FollowTargetCloneFishObj.transform.parent = Obj_ShotTarget.transform;
                    FollowTargetCloneFishObj.transform.localPosition = Vector3.zero;

                    if (label_target_fish_beilv != null)
                    {
                        // Kinds of 15 and above, and group2 values 100 or 99, show "???". Other
                        // kinds read the multiplier at kind minus 1, so kind 5 shows
                        // fishTypeBaseMul[4].nBaseMultiple as "x" followed by that value.
                        if (targetFish.FishData.btFishKind >= 15
                             || targetFish.FishData.FishKindGroup2 == 100
                             || targetFish.FishData.FishKindGroup2 == 99)
                        {
                            label_target_fish_beilv.text = "???";
                        }
                        else
                        {
                            label_target_fish_beilv.text = string.Format("x{0}", GameManager_42000116.Instance.ConfigData.fishTypeBaseMul[targetFish.FishData.btFishKind - 1].nBaseMultiple);
                        }
                        label_target_fish_beilv.depth = 18;
                    }

                    byte fish_kind = targetFish.FishData.btFishKind;
                    // The clone is turned to face the viewer: three kinds use an x rotation of 0
                    // and the rest -90, then it is lowered 15 units inside the box.
                    int param1 = -90;
                    if (fish_kind == (byte)E_FishType.Fish20 || fish_kind == (byte)E_FishType.Fish26 ||fish_kind == (byte)E_FishType.Fish29)
                    {
                        param1 = 0;
                    }
                    FollowTargetCloneFishObj.transform.localEulerAngles = new Vector3(param1, 90, 0);
                    FollowTargetCloneFishObj.transform.localPosition = new Vector3(FollowTargetCloneFishObj.transform.localPosition.x, FollowTargetCloneFishObj.transform.localPosition.y - 15, FollowTargetCloneFishObj.transform.localPosition.z);
                    FollowTargetCloneFishObj.GetComponent<Fish_42000116>().SetTargetFishScale();
                    FollowTargetCloneFishObj.GetComponent<Fish_42000116>().SetLabelNumText(-1,-1);
                }

            }
            else
            {
                Trans_Aim.gameObject.SetActive(false);
                Obj_ShotTarget.SetActive(false);
            }
            // Assigned last so the restore loop above still sees the previous target.
            FollowTargetFish = targetFish;
        }

        /// <summary>
        /// 改变财富
        /// </summary>
        /// <param name="money">可能是负数</param>
        public void ChangeMoney(int money)
        {
            // Balance changes are ignored during a competition. Outside one, the balance clamps at
            // zero, so 30 coins minus 50 leaves 0.
            if (!GameUIManager_42000116.Instance.CurrentStateIsCompetition)
            {
                UserInfo.iMoney += money;
                if (UserInfo.iMoney < 0) UserInfo.iMoney = 0;
                UpDateUserInfo();
            }
        }

        /// <summary>
        /// 射击鱼
        /// </summary>
        /// <param name="level"></param>
        /// <param name="bulletID"></param>
        /// <param name="gunLevel"></param>
        /// <param name="zRotation"></param>
        public void ShotGun(int level, ushort bulletID, int gunLevel, float zRotation, bool JiQiRen, byte ChairID, int gunStatus = -1)//JiQiRen是否是机器人
        {
            // -1 means the shot uses the seat's current status.
            if (gunStatus == -1)
            {
                gunStatus = _gunStatus;
            }
            // The charge comes before the throttle below, so another seat's shot dropped within 40
            // ms is still charged but spawns no bullet.
            if (!IsFree)//炮弹不免费直接扣钱
            {
                ChangeMoney(-gunLevel);
            }

            if (!IsMyGroup)
            {
                if (ShotIntervalTime > 0)
                {
                    return;
                }
                else
                {
                    // Other seats show at most one bullet every 40 ms; the local player's seat is
                    // never throttled here.
                    ShotIntervalTime = 0.040f;
                }
            }

            ChangeGunLevel(gunLevel, level);//将炮塔换成相对的等级
            if (CurShowGun)
            {
                var tween = CurShowGun.GetComponent<TweenPosition>();
                if (tween)
                {
                    tween.enabled = true;
                    tween.ResetToBeginning();
                    tween.PlayForward();
                }

                // Shots below level 3 use the small muzzle flash, and higher levels use the second
                // one.
                if (level < 3)
                {
                    UISpriteAni_Boom.enabled = true;

                    UISpriteAni_Boom.ResetToBeginning();//恢复到闲置状态
                }
                else
                {
                    UISpriteAni_Boom2.enabled = true;
                    UISpriteAni_Boom2.ResetToBeginning();
                }
            }


            // The pooled bullet prefab is chosen by status and level, and the spawn point is
            // flattened to z 0.
            var bulletTransform = GamePoolManager_42000116.Instance.BulletSpawnPool.Spawn(GamePoolManager_42000116.Instance.GetBulletTransformByGunStatus(gunStatus,level));
            bulletTransform.position = new Vector3(Trans_BulletPosition.position.x, Trans_BulletPosition.position.y, 0);
            bulletTransform.eulerAngles = Trans_BulletPosition.eulerAngles;
            bulletTransform.localScale = Vector3.one;

            var bullet = bulletTransform.GetComponent<Bullet_42000116>();
            // Without a lock, the server-given rotation turns the cannon; with a lock, Update
            // keeps it pointed at the target.
            if (FollowTargetFish == null)
            {
                Parent_Gun.localEulerAngles = new Vector3(0, 0, zRotation);
            }

            // The start point is converted into the pool's local space before it is handed to the
            // bullet.
            Vector3 localPos = GamePoolManager_42000116.Instance.BulletSpawnPool.transform.InverseTransformPoint(Trans_BulletPosition.position);
            bullet.InitData(FollowTargetFish, this, localPos, IsMyGroup, bulletID, gunStatus, JiQiRen, ChairID, level);
            BulletShotNotDestroyCount++;

            //电磁炮发射后，复原激光动画
            if (_gunStatus == (int)GunStatusEnum.Railgun)
            {
                // The railgun fires once. The loaded visual gives way to the firing animation, and
                // the seat falls back to Normal below.
                railgunGO.gameObject.SetActive(false);
                railgunAnim.ResetToBeginning();
                railgunAnim.enabled = true;
                railgunAnim.gameObject.SetActive(true);
                // Shooting and rotation are locked only when this seat belongs to the local
                // player.
                if (UserInfo.iDeskStation == GameManager_42000116.Instance.MyUserInfo.iDeskStation)
                {
                    GameUIManager_42000116.Instance.DisableShotGun();
                    GameUIManager_42000116.Instance.IsCanRotateGun = false;
                }

                FishManager_42000116.Instance.Fish30RailgunGunEffectDestroy();
                ChangeGunStatus((int)GunStatusEnum.Normal);
            }
        }

        /// <summary>
        /// 恢复炮的状态
        /// </summary>
        public void RecoverGunStatus()
        {
            // Falls back to Big when the speed mode is on and to Normal otherwise, then reports
            // the choice to the server.
            int gun_status = GameUIManager_42000116.Instance.isSpeed ? (int)GunStatusEnum.Big : (int)GunStatusEnum.Normal;
            ChangeGunStatus(gun_status);
            GameUIManager_42000116.Instance.ChangeGunToServer(gun_status);
        }

        /// <summary>
        /// ShotGun skips the coin charge while this is true, and it reads the seat's stored status
        /// rather than the status passed in.
        /// </summary>
        public bool IsFree
        {
            get {
                return _gunStatus == (int)GunStatusEnum.Fire
                    || _gunStatus == (int)GunStatusEnum.ZuanTou
                    || _gunStatus == (int)GunStatusEnum.Railgun;
            }
        }

        /// <summary>
        /// 重连初始化
        /// </summary>
        public void ReconnectInit()
        {
            // Hides the target box and aim ring so a reconnect starts with no lock shown; Update
            // rebuilds them if a lockable target remains.
            if (Obj_ShotTarget && Obj_ShotTarget.activeSelf)
            {
                Obj_ShotTarget.SetActive(false);
            }


            if (Trans_Aim && Trans_Aim.gameObject.activeSelf)
            {
                Trans_Aim.gameObject.SetActive(false);
            }
        }


        /// <summary>
        /// 添加获取和发射的钱动画
        /// </summary>
        /// <param name="totalMoney"></param>
        /// <param name="rateNum"></param>
        public void AddMoneyAnimation(int totalMoney, int rateNum, bool isUp)
        {
            // The first three wins fill slots 2, 1 and 0 in that order. From the fourth win on,
            // slot 2 is destroyed, the others shift toward it, and the new animation goes into
            // slot 0.
            HideTime = 3f;//动画播出后3秒关闭动画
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
            GameObject moneyObj;
            if (isUp)
            {
                moneyObj = (Instantiate(GamePoolManager_42000116.Instance.MoneyAnimation_Up) as Transform).gameObject;
            }
            else
            {
                moneyObj = (Instantiate(GamePoolManager_42000116.Instance.MoneyAnimation) as Transform).gameObject;
            }
            bool isAddDone = false;
            // Places the new object just before the first filled slot. With only slot 2 filled, it
            // goes into slot 1.
            for (int i = 1; i <= 2; i++)
            {
                if (MoneyAnimations[i] != null)
                {
                    if (MoneyAnimations[i - 1])
                    {
                        Destroy(MoneyAnimations[i - 1]);
                    }
                    MoneyAnimations[i - 1] = moneyObj;

                    isAddDone = true;
                    break;
                }
            }

            // All slots were empty, so the new animation starts in slot 2.
            if (!isAddDone)
            {
                if (MoneyAnimations[2])
                {
                    Destroy(MoneyAnimations[2]);
                }
                MoneyAnimations[2] = moneyObj;
            }

            // Re-parents every occupied slot under its own anchor and resets its local transform.
            for (int j = 0; j < MoneyAnimations.Length; j++)
            {
                if (MoneyAnimations[j] != null)
                {
                    MoneyAnimations[j].transform.parent = Parent_MoneyAnimations[j];
                    MoneyAnimations[j].transform.localPosition = Vector3.zero;
                    MoneyAnimations[j].transform.localEulerAngles = Vector3.zero;
                    MoneyAnimations[j].transform.localScale = Vector3.one;
                }
            }
            moneyObj.GetComponent<UIMoneyEffect_42000116>().InitData(totalMoney, rateNum, IsMoneyRed, isUp, this);
        }

        /// <summary>
        /// 是否是上方玩家
        /// </summary>
        public bool IsUpPlayer
        {
            // Seats 0 and 1 are at the bottom and seats 2 and up are at the top; for index 3,
            // Update uses the mirrored cannon rotation.
            get {
                return _index >= 2;
            }
        }

        /// <summary>
        /// 比赛场
        /// </summary>
        bool is_competition;

        int competition_cost_gold;
        /// <summary>
        /// Score received while competition mode was off, kept so SetIsCompetition can show it
        /// later.
        /// </summary>
        int temp_score;

        /// <summary>
        /// 设置比赛状态
        /// </summary>
        public void SetIsCompetition(bool _is) {
            // Turning competition mode on shows any score held back earlier. Turning it off with a
            // held score only stores that score again.
            this.is_competition = _is;

            if(temp_score>0)
                ShowCompetitionScore(temp_score);
        }

        /// <summary>
        /// 比赛断线
        /// </summary>
        public void CompetitionBreakLine() {

            // Does nothing before Start has cached the score badge.
            if(Obj_CompetitionCostGold == null)return;

            if(Obj_CompetitionCostGold.activeSelf) {
                Obj_CompetitionCostGold.SetActive(false);
            }

            is_competition=false;
            temp_score=0;
        }

        /// <summary>
        /// 显示比赛排名
        /// </summary>
        public void ShowCompetitionRank(One_AwardCompetition _award) {
            // Turns competition mode off first so late score updates are held back instead of
            // shown.
            SetIsCompetition(false);

            competition_cost_gold=0;

            StartCoroutine(WaitShowCompetitionRank(_award,.2f));
        }

        IEnumerator WaitShowCompetitionRank(One_AwardCompetition _award, float _interval_time) {
            
            // Each rank waits 0.2 s per place, plus 1.2 s for ranks above 1. Rank 1 appears after
            // 0.2 s and rank 3 after 1.8 s, so the ranks appear in order.
            yield return new WaitForSeconds((_award.rank>1?1.2f:0f)+ _award.rank*_interval_time);

            // If the rank box is already visible, the call changes nothing and schedules no hide.
            if(!Obj_CompetitionRank.activeSelf) {
                Obj_CompetitionRank.SetActive(true);
                var _tweener = Obj_CompetitionRank.GetComponent<TweenPosition>();
                Obj_CompetitionRank.GetComponent<TweenAlpha>().Play();
                _tweener.Play();
                var _start_loc_pos = Obj_CompetitionRank.transform.localPosition;

                var _sprite_rank = Obj_CompetitionRank.transform.FindChild("PM_Target").GetComponent<UISprite>();
                _sprite_rank.spriteName = string.Format("UI_Game_NO_{0}",_award.rank);
                var _label = Obj_CompetitionRank.transform.FindChild("Label").GetComponent<UILabel>();
                // The reward shown is award plus returnBeas.
                _label.text=string.Format("奖励{0}游戏币",_award.award+_award.returnBeas);

                
                // Ranks 1 and 2 burst coins once the slide-in ends; rank 1 also pops its rank
                // sprite and shows the crown.
                if(_award.rank==1||_award.rank==2) {
                    _tweener.AddOnFinished(()=> {
                        if(particle_coin_boom == null) {
                            var _obj_particle_effect = Instantiate(GameUIManager_42000116.Instance.Dic_Assets_Particle["Particle_CoinBoom"]) as GameObject;
                            _obj_particle_effect.transform.parent=particle_coin_boom_parent;
                            _obj_particle_effect.transform.localScale=Vector3.one;
                            _obj_particle_effect.transform.localPosition=Vector3.zero;
                            particle_coin_boom=_obj_particle_effect.GetComponent<ParticleSystem>();
                        }
                        particle_coin_boom.gameObject.SetActive(true);
                        particle_coin_boom.Play(true);

                        if(_award.rank==1) {
                            _sprite_rank.GetComponent<TweenScale>().Play();

                            var crown = Obj_CompetitionRank.transform.FindChild("Sprite_HG");
                            crown.gameObject.SetActive(true);
                            crown.GetComponent<TweenScale>().Play();
                        }
                    });
                }

                // Subtracts the same delay used above so that all seats hide together. With a
                // display time of 10 s, rank 3 hides after 10 - 0.6 - 1.2 = 8.2 s.
                StartCoroutine(HideCompetitionRank(UICompetition_42000116.CompetitionRuleData.iCompetitionFrameDisPpayTs-_interval_time*_award.rank-(_award.rank > 1 ? 1.2f : 0f)));
            }
        }

        IEnumerator HideCompetitionRank(float _time) {
            yield return new WaitForSeconds(_time);

            // Resets every tween and clears the finish callbacks so that the next result does not
            // run the previous result's coin burst again.
            Obj_CompetitionRank.SetActive(false);
            var _tweener = Obj_CompetitionRank.GetComponent<TweenPosition>();
            _tweener.ResetToBeginning();
            _tweener.enabled=false;
            _tweener.onFinished.Clear();
            Obj_CompetitionRank.GetComponent<TweenAlpha>().ResetToBeginning();
            Obj_CompetitionRank.GetComponent<TweenAlpha>().enabled=false;

            var _crown = Obj_CompetitionRank.transform.FindChild("Sprite_HG");
            _crown.gameObject.SetActive(false);
            _crown.GetComponent<TweenScale>().ResetToBeginning();
            _crown.GetComponent<TweenScale>().enabled=false;

            var _rank = Obj_CompetitionRank.transform.FindChild("PM_Target");
            _rank.GetComponent<TweenScale>().ResetToBeginning();
            _rank.GetComponent<TweenScale>().enabled=false;
        }

        /// <summary>
        /// 显示比赛分数
        /// </summary>
        public void ShowCompetitionScore(int _score) {

            // Outside competition mode, the score is only held in temp_score.
            if(!is_competition) {
                temp_score=_score;
                return;
            }

            if(Obj_CompetitionCostGold==null)return;

            if(!Obj_CompetitionCostGold.activeSelf) {
                Obj_CompetitionCostGold.SetActive(true);
            }
            var _label = Obj_CompetitionCostGold.transform.FindChild("Label").GetComponent<UILabel>();
            // Shown as X followed by the score, so 250 shows X250.
            _label.text=string.Format("X{0}",_score);
        }

        /// <summary>
        /// 比赛结束
        /// </summary>
        public void CompetitionOver() {
            // Hides the score badge and drops any held score, unless Start has not run yet.
            if(Obj_CompetitionCostGold != null) {
                Obj_CompetitionCostGold.SetActive(false);
                temp_score=0;
            }
        }

        /// <summary>
        /// 连击
        /// </summary>
        public void DoubleHit(int _count) {

            // Each hit replays the animation with the new count.
            if(!trans_dounble_hit.gameObject.activeSelf) {
                trans_dounble_hit.gameObject.SetActive(true);
            }

            var _animation = trans_dounble_hit.GetComponent<Animation>();
            _animation.Play("LJ_Animations");

            label_double_hit_count.text=_count.ToString();

            // The previous hide timer is stopped so the badge stays up until 2 seconds after the
            // latest hit.
            if(double_hit_coroutine != null)
                StopCoroutine(double_hit_coroutine);
            double_hit_coroutine = StartCoroutine(DoubleHitAnimationPlayOver());

            
        }

        IEnumerator DoubleHitAnimationPlayOver() {

            // The badge hides 2 seconds after the last DoubleHit call.
            yield return new WaitForSeconds(2f);

            trans_dounble_hit.gameObject.SetActive(false);
        }
    }
}
