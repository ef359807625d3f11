/*
 * Drives one player's seat on the fish-shooting table: the gun model and its rotation, the aim
 * marker, the coin balance, the reward pop-ups and the combo panel. Init assigns the seat index
 * and hides everything, and ShowUserInfo then fills the seat for a player. After that, ShotGun,
 * ChangeMoney, SetLockFish and AddMoneyAnimation are called per event, while Update runs the
 * timers, turns the gun toward the locked fish and drops the lock once the fish is gone. Seats
 * coordinate through GameUIManager_40000114.Instance.PlayerGroups so that a fish the local player
 * targets shows only one aim marker. Spawned bullets are tracked by ID in DicBullets and capped by
 * the configured on-screen count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game_40000114;

namespace Game_40000114
{
	public class UIPlayerGroup_40000114 : MonoBehaviour
	{
		/// <summary>
		/// Indexes 0 to 2 hold the guns for clamped levels 2 to 4. The list needs at least one
		/// entry because several methods read element 0 and parent particles under its parent.
		/// </summary>
		public List<GameObject> Obj_Gun_List;			//枪的GameObject对象列表
		public GameObject Effect_Flash;					//本机玩家特效
		public GameObject Obj_ShotTarget;				//炮台的GameObject对象
		public GameObject Obj_BigMoneyReward;			//大炮弹
		public GameObject Obj_SmallMoneyReward;			//小炮弹
		public GameObject Obj_EXPLevelGroup;			//经验大炮GameObject对象
		public GameObject Obj_UpEXPLevelAni;			//经验等级
		public Transform Parent_Gun;					//炮台的Transform对象
		public Transform Trans_BulletPosition;			//子弹
		public Transform Trans_Center;					//中心点位置
		public Transform Trans_Aim;						//本机玩家的瞄准镜Transform对象

		public GameObject BaoJi_Object;					//金币满了出现发光特效
		public UISpriteAnimation UISpriteAni_Boom;		//普通炮火焰特效
		public UISpriteAnimation UISpriteAni_Boom2;		//普通炮火焰特效(低)
		public UISlider UISlider_Exp;					//经验条
		public UILabel UILbl_ExpLevel;					//等级数字
		public UILabel UILbl_ExpLevelPercent;			//等级百分比
		public UILabel UILbl_GunLevel;					//炮台等级
		public UILabel UILbl_NickName;					//玩家名字
		public UILabel UILbl_LeftBullet;				//子弹数
		public UILabel UILbl_SmallMoneyReward;			//小炮弹获得金额
		public UILabel UILbl_BigMoneyReward;			//大炮弹获得金额
		public UILabel UILbl_Aim;						//瞄准编号
		public UILabel UILbl_DingCountTime;             //冰冻ui
        public UISprite UISprite_Power;
		public List<UISprite> UISprite_GunList;
		

		public SUserBaseInfo UserInfo;//用户信息

		//详细备注
		[HideInInspector]//是不是我的玩家组
		public bool IsMyGroup;//是不是我的玩家组
		[HideInInspector]//炮台追踪的目标对象
		public Fish_40000114 FollowTargetFish;
		/// <summary>
		/// Inert copy of the locked fish shown inside Obj_ShotTarget. While it exists, Update
		/// treats the lock as displayed; it is destroyed whenever the lock changes or the fish is
		/// lost.
		/// </summary>
		private GameObject FollowTargetCloneFishObj;
		public Transform[] Parent_MoneyAnimations;
		[HideInInspector]//动画
		public GameObject[] MoneyAnimations;//动画
		[HideInInspector]
		public Dictionary<ushort, Bullet_40000114> DicBullets = new Dictionary<ushort, Bullet_40000114>();//存储进来的子弹


		/// <summary>
		/// Seconds until Update hides the pop-up in slot 2. It resets to 3 after each hide and on
		/// every AddMoneyAnimation.
		/// </summary>
		private float HideTime = 3;
		/// <summary>
		/// Seconds left before Update hides both reward templates; ShowMoneyRewardEffect sets it to
		/// 4.
		/// </summary>
		private float MoneyRewardTime;//显示金额动画的时间
		/// <summary>
		/// Seconds the local-seat highlight stays on; ShowUserInfo sets it to 10 for the local
		/// seat.
		/// </summary>
		private float MyFlashEffectTime;
		private bool IsMoneyRed;//金额颜色切换
		/// <summary>
		/// Set once the first local position of the MoneyTeam child has been stored in
		/// moneyTeamBasePos.
		/// </summary>
		private bool moneyTeamPosSaved;
		private Vector3 moneyTeamBasePos;
		//存子弹数据
		private byte _PowerFlag;
		/// <summary>
		/// True when the gun is not in power mode, that is, when PowerFlag is 0.
		/// </summary>
		public bool IsNormalFlag{
			get{
				return _PowerFlag == 0;
			}
		}

        //--------------------------创建玩家的ID，控制炮弹的向量
		public int Direction;//玩家1，玩家2···
		/// <summary>
		/// Trans_Center expressed in Parent_FirstUI local space. It is cached once in Init and used
		/// by Update as the origin of the aim vector.
		/// </summary>
		public Vector3 LocalTransCenterPos;//建立向量关系

		/// <summary>
		/// Throttle for remote players' shots: ShotGun refuses to fire while this is above zero,
		/// and Update counts it down.
		/// </summary>
		private float ShotIntervalTime;//控制使用的枪不同速度
		private int _index;
		public int index
		{
			get { return _index; }
		}

		private UILabel label_target_fish_beilv;//目标鱼倍率

		[HideInInspector]
		public int HelJiQiRen_ID;//玩家机器人存储
		/// <summary>
		/// Caches the optional fish-multiplier label under Obj_ShotTarget and the combo panel. The
		/// child LianJi_Flash and its Label_Num must exist, and DoubleHit relies on them being
		/// cached here.
		/// </summary>
		void Start ()
		{
			Transform trans_aim=Obj_ShotTarget.transform.FindChild("FishBeilv");
			if(trans_aim!=null)
			{
				label_target_fish_beilv=trans_aim.GetComponent<UILabel>();
			}

			trans_dounble_hit=this.transform.FindChild("LianJi_Flash");
			label_double_hit_count=trans_dounble_hit.FindChild("Label_Num").GetComponent<UILabel>();
			trans_dounble_hit.gameObject.SetActive(false);
		}
		

		//索引添加
		public void Init(int id)
		{
			// Must run before the group is used, because ShotGun picks the bullet prefab by this
			// seat index.
			_index = id;

            //隐藏所有UI
			HideAllUI();
            //UI的名字
			this.transform.FindChild("GoldBox").GetComponent<UISprite>().spriteName = "UI_PlayerGoldBox_" + id;
			// The seat index is zero-based for the gold box and one-based for the aim sprite; for
			// example, id 0 gives UI_PlayerGoldBox_0 and Aim_1.
			this.Trans_Aim.GetComponent<UISprite>().spriteName = "Aim_" + (id + 1);
			// The group starts inactive, and enabling it later triggers OnEnable and the button
			// check.
			this.gameObject.SetActive(false);
			this.MoneyAnimations = new GameObject[3];
			// Cached only here, so moving Trans_Center afterwards does not change the aim origin
			// Update uses.
			this.LocalTransCenterPos = GameUIManager_40000114.Instance.Parent_FirstUI.InverseTransformPoint(this.Trans_Center.position);
		}

		/// <summary>
		/// 隐藏所有的UI.
		/// </summary>
		private void HideAllUI ()
		{
			//普通火焰隐藏
			this.UISpriteAni_Boom.enabled = false;
			Effect_Flash.SetActive(false);
			for (int i = 0, iMax = this.Obj_Gun_List.Count; i < iMax; i++) {
				this.Obj_Gun_List [i].SetActive (false);
			}

            //十倍炮隐藏
			this.UISprite_Power.gameObject.SetActive(false);

            //炮台瞄准对象隐藏
			this.Obj_ShotTarget.SetActive(false);
			this.Trans_Aim.gameObject.SetActive(false);

            //大炮弹，小炮弹
			this.Obj_BigMoneyReward.SetActive(false);
			this.Obj_SmallMoneyReward.SetActive(false);

            //炮台升级模糊
			this.Obj_EXPLevelGroup.SetActive(false);

            //金币存满发光特效
			this.BaoJi_Object.SetActive(false);


		}

        //初始化确认组状态
		#region 初始化并修改玩家组状态
		void OnEnable ()
		{
			StartCoroutine(SetButtonOff());
		}
		IEnumerator SetButtonOff () 
		{
			// Reads IsMyGroup one physics step after enabling rather than at enable time. Only the
			// local group shows the left and right gun buttons, and either button may be
			// unassigned.
			yield return new WaitForFixedUpdate();
			if (!this.IsMyGroup)
			{
				Debug.LogError("被设置为空");
                if(rightbutton)
				rightbutton.gameObject.SetActive(false);
                if(leftbutton)
				leftbutton.gameObject.SetActive(false);
			}
			else
			{
				Debug.LogError("打开");
				if(rightbutton)
                rightbutton.gameObject.SetActive(true);
                if(leftbutton)
				leftbutton.gameObject.SetActive(true);	
			}
		}
        #endregion


		#region 炮台控制
		public GameObject ShowLevelGunByLevel(int num)		//设置玩家隐藏或者激活的炮台
		{
			GameObject result = this.Obj_Gun_List [0];
			// The level is clamped to 2..4 and mapped to list index level minus 2. For example, 7
			// becomes 4 and index 2, while 0 becomes 2 and index 0.
			num = num < 2 ? 2 : num;//判断等级在2-4级之间、
			num = num > 4 ? 4 : num;//要除的分母变为等级
			int index = num - 2;//返回炮台的等索引
			for (int i = 0, iMax = this.Obj_Gun_List.Count; i < iMax; i++)//判断索引号
			{
				if (i == index)
				{
					if (!this.Obj_Gun_List [i].activeSelf )
					{
						// The upgrade particle plays only when the chosen gun was not already
						// active, so reselecting the same level is silent.
						this.PlayGunChangeParticle ();
					}
					this.Obj_Gun_List [i].SetActive (true);
					result = this.Obj_Gun_List [i];
				}
				else
				{
					this.Obj_Gun_List [i].SetActive (false);
				}
			}
			// If the list has fewer entries than the index, every gun is hidden and element 0 is
			// returned.
			return result;
		}
		#endregion

		#region 玩家信息
		/// <summary>
		/// 显示玩家信息.
		/// </summary>
		public void ShowUserInfo (SUserBaseInfo userInfo, bool isMy)
		{
			HideAllUI();
			this.UserInfo = userInfo;
			// Starts a fresh bullet map for the new occupant of the seat.
			this.DicBullets = new Dictionary<ushort, Bullet_40000114>();
			// The gun label, gun model and experience display use the first configured cannon
			// entry, and only once config data has arrived.
			if (GameManager_40000114.Instance.HasReceiveConfigData)
			{
				this.UILbl_GunLevel.text = GameManager_40000114.Instance.ConfigData.nCannonLevelValList[0].ToString();
				this.ShowLevelGunByLevel(GameManager_40000114.Instance.ConfigData.nCannonShowNumList[0]);
				this.ShowExpInfo();
			}
			this.IsMyGroup = isMy;
			// UpDateUserInfo runs with isMy already stored, so the settlement money callback fires
			// only for the local seat.
			this.UpDateUserInfo();
			this.UILbl_NickName.text = userInfo.szNickName;
			// Assigning through the PowerFlag property also resets the gun sprites to the normal
			// set.
			this.PowerFlag = 0;
			this.MyFlashEffectTime = 0;
			this.IsMyGroup = false;
			this.Effect_Flash.SetActive(false);
			if (isMy)
			{
				// The local seat gets a 10 second highlight, which Update turns off.
				this.MyFlashEffectTime = 10;
				this.IsMyGroup = true;
				this.Effect_Flash.SetActive(true);
				// The local seat's aim label has a leading zero: desk station 2 shows 03 here,
				// while other seats show 3.
				this.UILbl_Aim.text = "0" + (this.UserInfo.iDeskStation + 1).ToString();
				Transform moneyTeam = this.transform.FindChild("MoneyTeam");
				if (moneyTeam)
				{
					// The offset is taken from the original position, so repeated calls for the
					// local seat do not add up.
					if (!this.moneyTeamPosSaved)
					{
						this.moneyTeamBasePos = moneyTeam.localPosition;
						this.moneyTeamPosSaved = true;
					}
					// Only the local seat applies this 20-unit left shift; other seats leave
					// MoneyTeam where it is.
					moneyTeam.localPosition = new Vector3(this.moneyTeamBasePos.x - 20, this.moneyTeamBasePos.y, this.moneyTeamBasePos.z);
				}
			}
			else
			{
				this.UILbl_Aim.text = (this.UserInfo.iDeskStation + 1).ToString();
			}
		}

		/// <summary>
		/// 刷新玩家金币显示.
		/// </summary>
		public void UpDateUserInfo ()
		{
			this.UILbl_LeftBullet.text = this.UserInfo.iMoney.ToString();
			// The glow shows only when money is strictly above iTipBaoJiMoney; an equal amount
			// hides it.
			if (this.UserInfo.iMoney > GameManager_40000114.Instance.ConfigData.iTipBaoJiMoney)
			{
				this.BaoJi_Object.SetActive(true);
			}
			else
			{
				this.BaoJi_Object.SetActive(false);
			}
			// Pushes the local balance to an open settlement window through its static delegate.
			// The delegate is null when no settlement window has started.
			if (this.IsMyGroup && UISettlement_40000114.ReSetMyMoney != null)
			{
				UISettlement_40000114.ReSetMyMoney(this.UserInfo.iMoney);
			}
		}

		public void ShowExpInfo ()
		{
		}
		#endregion

		#region 瞄准镜旋转
        /// <summary>
        /// 瞄准镜开启，方向显示
        /// </summary>
		private void Update ()
        {
			// Every 3 seconds, unless AddMoneyAnimation resets the timer, the pop-up in slot 2 is
			// told to hide.
			if (HideTime > 0) 
			{
				HideTime -= Time.deltaTime;
			}
			else 
			{
				// Guards against Update running before Init has allocated the slots, or while slot
				// 2 is empty.
				if (MoneyAnimations != null && MoneyAnimations.Length >= 3 && MoneyAnimations [2] != null)
                {
					MoneyAnimations [2].GetComponent<UIMoneyEffect_40000114> ().HideObject ();//动画隐藏
				}
				HideTime = 3;
			}
			// A lock stays live while the fish exists, is alive and is hittable; otherwise the
			// branch below tears down the display.
			if (FollowTargetFish != null && !FollowTargetFish.IsDead && FollowTargetFish.IsCanHit) 
			{
				// Rebuilds the portrait if it is missing, for example after SetLockFish stored a
				// fish that was not yet hittable.
				if (FollowTargetCloneFishObj == null)
				{
					SetLockFish (FollowTargetFish);
				}
				Vector3 targetPos = GameUIManager_40000114.Instance.Parent_FirstUI.InverseTransformPoint (FollowTargetFish.transform.position);//获取摄像机坐标系下鱼的坐标
				Vector3 dir = (targetPos - new Vector3 (this.LocalTransCenterPos.x, this.LocalTransCenterPos.y, targetPos.z)).normalized;//炮弹向量
				// Vector3.Angle is unsigned (0 to 180). A fish straight right of the center gives
				// 0 and straight up gives 90. The center's z is replaced by the fish's z so depth
				// does not tilt the vector.
				float angle = Vector3.Angle (dir, Vector3.right);
				if (this.Direction <= 2) 
				{
					// For example, angle 90 gives rotation 0 and angle 0 gives -90.
					this.Parent_Gun.localEulerAngles = new Vector3 (0, 0, angle - 90);	//控制炮台转向角度
				} 
				else 
				{
					this.Parent_Gun.localEulerAngles = new Vector3 (0, 0, 90 - angle);
				}

                //瞄准镜追踪逻辑
				this.Trans_Aim.position = FollowTargetFish.transform.position;
            }
			else if (FollowTargetCloneFishObj != null)//找不到鱼的话
			{
				// Runs once when the lock is lost: the portrait and marker are removed, and
				// FollowTargetFish is cleared so this branch does not repeat.
				UnityEngine.Object.Destroy (FollowTargetCloneFishObj);
				this.Trans_Aim.gameObject.SetActive (false);
				this.Obj_ShotTarget.SetActive (false);
				//显示其他玩家炮台瞄准
                if (this.IsMyGroup && this.FollowTargetFish != null)
				{
					for (int i = 0; i < GameUIManager_40000114.Instance.PlayerGroups.Length; i++) 
					{
						if (!GameUIManager_40000114.Instance.PlayerGroups[i].IsMyGroup && this.FollowTargetFish.Equals(GameUIManager_40000114.Instance.PlayerGroups[i].FollowTargetFish))
						{
							GameUIManager_40000114.Instance.PlayerGroups[i].Trans_Aim.gameObject.SetActive(true);
						}
					}
				}
				FollowTargetFish = null;
			}
			if (this.ShotIntervalTime > 0) 
			{
				this.ShotIntervalTime -= Time.deltaTime;
			}
			if(this.MoneyRewardTime > 0)
			{
				this.MoneyRewardTime -= Time.deltaTime;
				// Only the templates are hidden here; small-reward clones destroy themselves after
				// 5 seconds.
				if(this.MoneyRewardTime <= 0)
				{
					this.Obj_SmallMoneyReward.SetActive(false);
					this.Obj_BigMoneyReward.SetActive(false);
				}
			}
			if(this.MyFlashEffectTime > 0)
			{
				this.MyFlashEffectTime -= Time.deltaTime;
				if(this.MyFlashEffectTime <= 0)
				{
					this.Effect_Flash.SetActive(false);
				}
			}

			if (UILbl_DingCountTime) 
			{		
				// The freeze countdown is shown rounded up; for example, 2.3 seconds left shows 3.
				if(GameUIManager_40000114.Instance.FishStopTime>0)
				{
					UILbl_DingCountTime.text = Mathf.CeilToInt(GameUIManager_40000114.Instance.FishStopTime).ToString();
					UILbl_DingCountTime.gameObject.SetActive(true);
				}
				else
				{
					UILbl_DingCountTime.gameObject.SetActive(false);
				}
			}
		}
		#endregion

		public void ShowMoneyRewardEffect (int totalMoney, bool isBig)
		{
			// The big reward reuses its single object and restarts its tween. The small reward
			// spawns a separate clone each time, so several can overlap.
			if (isBig)
			{
				this.Obj_BigMoneyReward.SetActive(true);
				TweenPosition twp = this.Obj_BigMoneyReward.GetComponent<TweenPosition>();
				if(twp)
				{
					twp.ResetToBeginning();
					twp.PlayForward();
				}
				this.Obj_BigMoneyReward.transform.FindChild("Label_Num").GetComponent<UILabel>().text = totalMoney.ToString();
			}
			else
			{


                // The text is set on the template before cloning, so the clone carries the amount.
                this.UILbl_SmallMoneyReward.text = totalMoney.ToString();
				GameObject obj = Instantiate(this.Obj_SmallMoneyReward) as GameObject;
				obj.transform.parent = this.Obj_SmallMoneyReward.transform.parent;
				obj.transform.localScale = this.Obj_SmallMoneyReward.transform.localScale;
				obj.transform.localPosition = this.Obj_SmallMoneyReward.transform.localPosition;
				obj.SetActive(true);
				TweenPosition twp = obj.GetComponent<TweenPosition>();
				if(twp)
				{
					twp.ResetToBeginning();
					twp.PlayForward();
				}
				DestroyObject (obj, 5);
			}
			// Both reward kinds restart the 4 second timer after which Update hides the templates.
			this.MoneyRewardTime = 4;
		}

		#region 十倍炮显示
		/// <summary>
		/// 添加动画数值的数目.
		/// </summary>
		public void AddMoneyAnimation (int totalMoney, int rateNum, bool isUp)
		{
			// A new pop-up postpones the periodic hide of slot 2.
			this.HideTime = 3;

            //三个动画
			if (this.MoneyAnimations[0] != null)
			{
				if (this.MoneyAnimations[2] != null)
				{
					GameObject.Destroy(this.MoneyAnimations[2]);
				}
				for (int i = 2; i >= 1; i--)
				{
					this.MoneyAnimations[i] = this.MoneyAnimations[i - 1];
				}
				this.MoneyAnimations[0] = null;
			}

            //切换金额颜色
			this.IsMoneyRed = !this.IsMoneyRed;
			GameObject bull;
			if(isUp)
			{
				bull = (Instantiate (GamePoolManager_40000114.Instance.MoneyAnimation_Up) as Transform).gameObject;
			}
			else
			{
				bull = (Instantiate (GamePoolManager_40000114.Instance.MoneyAnimation) as Transform).gameObject;
			}

			bool hasNull = false;
			// The new pop-up goes just below the lowest occupied slot among 1 and 2, or into slot
			// 2 if both are empty. Entries therefore fill 2, then 1, then 0, and a full stack
			// places the newest in the freed slot 0.
			for (int i = 1; i <= 2; i++)
			{
				if (this.MoneyAnimations[i] != null)
				{
					if (this.MoneyAnimations[i - 1] != null)
					GameObject.Destroy(this.MoneyAnimations[i - 1]);
					this.MoneyAnimations[i - 1] = bull;
					hasNull = true;
					break;
				}
			}
			if (!hasNull)
			{
				if (this.MoneyAnimations[2])
				{
					GameObject.Destroy(this.MoneyAnimations[2]);
				}
				this.MoneyAnimations[2] = bull;
			}
			// Each occupied slot is reparented to its anchor with zeroed local position and
			// rotation and unit scale, which moves shifted entries to their new anchors.
			for (int i = 0; i < 3; i++)
			{
				if (this.MoneyAnimations [i] != null) 
				{
					this.MoneyAnimations [i].transform.parent = this.Parent_MoneyAnimations [i];
					this.MoneyAnimations [i].transform.localPosition = Vector3.zero;
					this.MoneyAnimations [i].transform.localEulerAngles = Vector3.zero;
					this.MoneyAnimations [i].transform.localScale = Vector3.one;
				}
			}
			// InitData receives this group as the pop-up's owner.
			bull.GetComponent<UIMoneyEffect_40000114>().InitData(totalMoney, rateNum, this.IsMoneyRed, isUp, this);
		}

		/// <summary>
		/// 展示多余的金额.
		/// </summary>
		public void ShowMoney ()
		{
			// Removes at most one pop-up per call. The first occupied slot found scanning from 2
			// down to 1 is destroyed, then the slots shift toward index 2 and are reparented.
			for (int i = 2; i >= 1; i--)
			{
				
				if (this.MoneyAnimations[i] != null)
				{
					GameObject.Destroy(this.MoneyAnimations[i]);
					for (int j = 2; j >= 1; j--)
					{
						this.MoneyAnimations[j] = this.MoneyAnimations[j -1];
					}
					this.MoneyAnimations[0] = null;

					for (int j = 0; j < 3; j++)
					{
						if (this.MoneyAnimations [j] != null) 
						{
							this.MoneyAnimations [j].transform.parent = this.Parent_MoneyAnimations [j];
							this.MoneyAnimations [j].transform.localPosition = Vector3.zero;
							this.MoneyAnimations [j].transform.localEulerAngles = Vector3.zero;
							this.MoneyAnimations [j].transform.localScale = Vector3.one;
						}
					}
					break;
				}
			}
		}
		#endregion


        #region 设置炮台显示与能量炮设置
        /// <summary>
        /// 修改炮台等级.
        /// </summary>
        public GameObject ChangeGunLevel (int gunLevel, int level)
		{
			this.UILbl_GunLevel.text = gunLevel.ToString();

			// Applies the same 2..4 clamp and gun selection as ShowLevelGunByLevel. The returned
			// gun is the one whose tween ShotGun plays.
			this.ShowLevelGunByLevel(level);//切换炮台
			level = level < 2 ? 2 : level;//炮台等级
			level = level > 4 ? 4 : level;//让炮台等级在2-4之前
			GameObject result = this.Obj_Gun_List [0];//转换方式
			int index = level - 2;
			for (int i = 0, iMax = this.Obj_Gun_List.Count; i < iMax; i++)
			{
				if (i == index)
				{
					if (!this.Obj_Gun_List[i].activeSelf)
					{
						this.PlayGunChangeParticle();
					}
					this.Obj_Gun_List [i].SetActive (true);
					result = this.Obj_Gun_List [i];
				}
				else
				{
					this.Obj_Gun_List [i].SetActive (false);
				}
			}
			return result;
		}

		/// <summary>
		/// 设置目标.
		/// </summary>
		/// <param name="targetFish">Target fish.</param>
		public void SetLockFish (Fish_40000114 targetFish)
		{
			// Any previous portrait is discarded before the new lock is set up.
			if (FollowTargetCloneFishObj != null) 
			{
				UnityEngine.Object.Destroy (FollowTargetCloneFishObj);
			}
            //恢复其他玩家的瞄准镜
			if (this.IsMyGroup && this.FollowTargetFish != null)
			{
				for (int i = 0; i < GameUIManager_40000114.Instance.PlayerGroups.Length; i++) 
				{
					if (this.FollowTargetFish.Equals(GameUIManager_40000114.Instance.PlayerGroups[i].FollowTargetFish) && !GameUIManager_40000114.Instance.PlayerGroups[i].IsMyGroup)
					{
						GameUIManager_40000114.Instance.PlayerGroups[i].Trans_Aim.gameObject.SetActive(true);
					}
				}
			}
			// A target that cannot be hit is stored without a portrait; Update builds the portrait
			// once the fish becomes hittable.
			if (targetFish != null && !targetFish.IsCanHit) 
			{
				this.Trans_Aim.gameObject.SetActive(false);
				this.Obj_ShotTarget.SetActive(false);
				this.FollowTargetFish = targetFish;
				return;
			}



            if (targetFish != null)
			{
				// The target box sprite is Fish_SD plus the two-digit kind, with a group suffix
				// for some kinds. For example, kind 7 gives Fish_SD07, and kind 22 with group 3
				// gives Fish_SD22_03.
				string FID = targetFish.FishData.btFishKind.ToString ("00");
				string GroupFishID = string.Empty;
                //标记一个鱼种类
				if (targetFish.FishData.btFishKind == 21 || targetFish.FishData.btFishKind == 22 || targetFish.FishData.btFishKind == 23) 
				{
					GroupFishID = "_" + targetFish.FishData.FishKindGroup1.ToString ("00");
				} 
				else if (targetFish.FishData.btFishKind == 28) 
				{
					GroupFishID = "_" + targetFish.FishData.FishKindGroup2.ToString ("00");
				}
				this.Obj_ShotTarget.transform.Find ("TargetBox").GetComponent<UISprite> ().spriteName = "Fish_SD" + FID + GroupFishID;
				CMD_S_FishTrace canNotShangShangJMQ_s_FishTrace = new CMD_S_FishTrace ();
				// For kinds 21 to 23, the clone is created with the first group kind instead of
				// the target's own kind.
				if (targetFish.FishData.btFishKind == 22 || targetFish.FishData.btFishKind == 23 || targetFish.FishData.btFishKind == 21) 
				{
					canNotShangShangJMQ_s_FishTrace.btFishKind = targetFish.FishData.FishKindGroup1;
				} 
				else 
				{
					canNotShangShangJMQ_s_FishTrace.btFishKind = targetFish.FishData.btFishKind;
				}

				canNotShangShangJMQ_s_FishTrace.FishKindGroup1 = targetFish.FishData.FishKindGroup1;
				canNotShangShangJMQ_s_FishTrace.FishKindGroup2 = targetFish.FishData.FishKindGroup2;
				canNotShangShangJMQ_s_FishTrace.FishKindGroup3 = targetFish.FishData.FishKindGroup3;
				canNotShangShangJMQ_s_FishTrace.FishKindGroup4 = targetFish.FishData.FishKindGroup4;

				// The clone is made through the regular fish factory with the target's path
				// points. A null result leaves the marker and the panel as they were.
				this.FollowTargetCloneFishObj = GameUIManager_40000114.Instance.CreateFish (canNotShangShangJMQ_s_FishTrace, targetFish.FishPointList, 215, false, false, false);
				if (this.FollowTargetCloneFishObj != null) 
				{
					// The clone stays inactive with only its MyChildObj turned on below. Its
					// collider and fish logic are disabled, so it acts purely as a picture.
					this.FollowTargetCloneFishObj.SetActive (false);
					this.Obj_ShotTarget.SetActive (true);//跟踪
					this.Trans_Aim.gameObject.SetActive (true);
					if(label_target_fish_beilv!=null)
					{
						// Kinds 18 and above show ??? as the multiplier. Lower kinds read the base
						// multiple at kind minus 1; for example, kind 5 uses entry 4.
						if(targetFish.FishData.btFishKind>=18)
						{
							label_target_fish_beilv.text="???";
						}
						else
						{
							label_target_fish_beilv.text=string.Format("x{0}",GameManager_40000114.Instance.ConfigData.fishTypeBaseMul[targetFish.FishData.btFishKind-1].nBaseMultiple);
						}
					}

					// Only one marker per fish: the local seat hides other seats' markers on the
					// same fish, and a remote seat hides its own if the local seat already targets
					// that fish.
					if (this.IsMyGroup)
					{
						for (int i = 0; i < GameUIManager_40000114.Instance.PlayerGroups.Length; i++) 
						{
							if (targetFish.Equals(GameUIManager_40000114.Instance.PlayerGroups[i].FollowTargetFish) && !GameUIManager_40000114.Instance.PlayerGroups[i].IsMyGroup)
							{
								GameUIManager_40000114.Instance.PlayerGroups[i].Trans_Aim.gameObject.SetActive(false);
							}
						}
					}
					else if (targetFish.Equals(GameUIManager_40000114.Instance.MyPlayerGroup.FollowTargetFish))
					{
						this.Trans_Aim.gameObject.SetActive(false);
					}
					this.FollowTargetCloneFishObj.GetComponent<Collider>().enabled = false;
					this.FollowTargetCloneFishObj.GetComponent<Fish_40000114>().MyChildObj.SetActive(true);
					this.FollowTargetCloneFishObj.GetComponent<Fish_40000114>().enabled = false;
					this.FollowTargetCloneFishObj.transform.parent = this.Obj_ShotTarget.transform;
					this.FollowTargetCloneFishObj.transform.localPosition = Vector3.zero;
					// Special fish are turned only about Y, and others also by -90 about X. Both
					// are lowered 15 units inside the panel.
					if (targetFish.IsSpecailFish (targetFish.FishData.btFishKind)) 
					{
						this.FollowTargetCloneFishObj.transform.localEulerAngles = new Vector3 (0, 90, 0);
						this.FollowTargetCloneFishObj.transform.localPosition = new Vector3 (this.FollowTargetCloneFishObj.transform.localPosition.x, this.FollowTargetCloneFishObj.transform.localPosition.y - 15, this.FollowTargetCloneFishObj.transform.localPosition.z);
					} 
					else 
					{
						this.FollowTargetCloneFishObj.transform.localEulerAngles = new Vector3 (-90, 90, 0);
						this.FollowTargetCloneFishObj.transform.localPosition = new Vector3 (this.FollowTargetCloneFishObj.transform.localPosition.x, this.FollowTargetCloneFishObj.transform.localPosition.y - 15, this.FollowTargetCloneFishObj.transform.localPosition.z);
					}
					this.FollowTargetCloneFishObj.GetComponent<Fish_40000114> ().SetTargetFishScale ();
				}
			}
			else
			{
				this.Trans_Aim.gameObject.SetActive(false);
				this.Obj_ShotTarget.SetActive(false);
			}
			// Stored last so the restore loop above still saw the previous target.
			this.FollowTargetFish = targetFish;
		}

		//设置能量炮，X秒后发射
		public void SetEnergyGun (float waitTime = 0)
		{
			// Power mode starts after waitTime seconds through a name-based Invoke of
			// SetPowerInvoke.
			this.Invoke ("SetPowerInvoke", waitTime);
		}
		private void SetPowerInvoke ()
		{
			this.SetPower (1);
		}

		public void SetPower (byte flag)
		{
			// Setting PowerFlag swaps the gun sprites. The upgrade particle plays whether or not
			// the flag changed.
			this.PowerFlag = flag;
			PlayGunChangeParticle ();
		}

		//播放粒子效果
		void PlayGunChangeParticle ()
		{
			GameObject particle = GameUIManager_40000114.Instance.GetParticleByName ("Particle_Upgrade");
			// A missing particle prefab simply skips the effect.
			if (!particle)
			{
				return;
			}
			GameObject obj = Instantiate (particle) as GameObject;
			obj.transform.parent = this.Obj_Gun_List [0].transform.parent;
			// Both effects sit 30 units above the gun pivot at z -1000 and are destroyed after 5
			// seconds.
			obj.transform.localPosition = new Vector3 (0, 30, -1000);
			obj.transform.localScale = Vector3.one;
			GameObject.Destroy (obj, 5);
		}

		public void ShowFireworks ()
		{
			GameObject particle = GameUIManager_40000114.Instance.GetParticleByName ("Particle_Star");
			GameObject obj = Instantiate (particle) as GameObject;
			obj.transform.parent = this.Obj_Gun_List [0].transform.parent;
			obj.transform.localPosition = new Vector3 (0, 30, -1000);
			obj.transform.localScale = Vector3.one;
			GameObject.Destroy (obj, 5);
		}
		#endregion

		#region 修改玩家金币值
		/// <summary>
		/// 修改玩家金币值.
		/// </summary>
		public void ChangeMoney(int money)
		{
			// The balance is clamped at zero: 3 coins minus a 5 coin shot leaves 0.
			this.UserInfo.iMoney += money;
			if (this.UserInfo.iMoney < 0)
			{
				this.UserInfo.iMoney = 0;
			}
			this.UpDateUserInfo();
		}

        #endregion


       //射击事件
		public void ShotGun(int level, ushort bulletID, int gunLevel, float zRotation, bool JiQiRen = false, byte ChairID = 0)
		{
            // The shot cost equals gunLevel and is deducted first.
            ChangeMoney(-gunLevel);

			// Remote shots closer than 0.04 seconds apart are dropped; the local player's shots
			// are not throttled here.
			if (!this.IsMyGroup) 
			{
				if (ShotIntervalTime > 0) 
				{
					return;
				}
				ShotIntervalTime = 0.04f;//子弹发射的速度，中间有间隔时间
			}
			Transform bull;
			TweenPosition tp = this.ChangeGunLevel(gunLevel, level).GetComponent<TweenPosition>();
			bull = GamePoolManager_40000114.Instance.BulletSpawnPool.Spawn(
				GamePoolManager_40000114.Instance.GetBulletTransformByIndex(this.PowerFlag == 1 ? 6 : this._index, level));
			// Level 4 plays the second muzzle flash; every other level plays the first.
			if (level == 4)
			{
				this.UISpriteAni_Boom2.enabled = true;
				this.UISpriteAni_Boom2.ResetToBeginning();
			}
			else
			{
				this.UISpriteAni_Boom.enabled = true;
				this.UISpriteAni_Boom.ResetToBeginning();
			}

			//设置子弹位置
			bull.position = new Vector3 (this.Trans_BulletPosition.position.x, this.Trans_BulletPosition.position.y, 0);
			bull.eulerAngles = this.Trans_BulletPosition.eulerAngles;
			bull.localScale = Vector3.one;
			tp.enabled = true;
			tp.ResetToBeginning();
			tp.PlayForward();
			Bullet_40000114 bullet = bull.GetComponent<Bullet_40000114> ();
			// While a fish is locked, Update controls the gun angle, so the supplied zRotation
			// applies only when nothing is locked.
			if (this.FollowTargetFish == null)
			{
				this.Parent_Gun.localEulerAngles = new Vector3 (0, 0, zRotation);
			}

			//存子弹号
			if (!DicBullets.ContainsKey(bulletID)) 
			{
				DicBullets.Add (bulletID, bullet);
			}
			Vector3 initialPosition = GamePoolManager_40000114.Instance.BulletSpawnPool.transform.InverseTransformPoint (this.Trans_BulletPosition.position);
			bullet.InitData (this.FollowTargetFish, this, initialPosition, this.IsMyGroup, bulletID, this.PowerFlag, level, JiQiRen, ChairID);//延伸子弹逻辑发射
			bullet.SetGunLevel (gunLevel);

			// Past the configured on-screen limit, a randomly chosen tracked bullet is told to
			// destroy itself.
			if (DicBullets.Count > GameManager_40000114.Instance.ConfigData.nBulletCountInSereen) 
			{
				List<ushort> keyList = new List<ushort>(DicBullets.Keys);

				ushort index = keyList[Random.Range(0,keyList.Count)];//This numer is the one that was selected randomly
				DicBullets [index].DestroyBullet ();
			}
		}

		public byte PowerFlag
		{
			get
			{ 
				return this._PowerFlag;
			}
			set
			{
				this._PowerFlag = value;
				for (int i = 0; i < this.UISprite_GunList.Count; i++)
				{
					// Power mode uses sprites Gun2_1, Gun2_2 and so on, and normal mode uses
					// Gun1_n, numbered from 1 by list position.
					this.UISprite_GunList [i].spriteName = "Gun" + (_PowerFlag == 1 ? "2" : "1") + "_" + (i + 1);
				}
                
			}
		}

		#region 粒子,炮台特效
		Transform trans_dounble_hit;
		UILabel label_double_hit_count;
		/// <summary>
		/// 连击事件
		/// </summary>
		/// <param name="_count"></param>
		public void DoubleHit(int _count)
		{
			#region 粒子
			// Needs Start to have cached the combo panel and its label.
			if(!trans_dounble_hit.gameObject.activeSelf)
			{
				trans_dounble_hit.gameObject.SetActive(true);
			}
			Animation _animation=trans_dounble_hit.GetComponent<Animation>();
			_animation.Play("LJ_Animations");
			label_double_hit_count.text=_count.ToString();
			// Restarting the coroutine makes the panel hide 2 seconds after the last hit rather
			// than the first.
			StopCoroutine("DoubleHitAnimationPlayOver");
			StartCoroutine("DoubleHitAnimationPlayOver");
			#endregion
		}

		IEnumerator DoubleHitAnimationPlayOver()
		{
			yield return new WaitForSeconds(2f);
			trans_dounble_hit.gameObject.SetActive(false);
		}
		#endregion

        #region 设置炮台追踪按钮
        /// <summary>
        /// Optional gun buttons that SetButtonOff shows only for the local seat.
        /// </summary>
        public ChangeGunShoot_40000114 rightbutton;
        public ChangeGunShoot_40000114 leftbutton;
        #endregion
		
	}
}
