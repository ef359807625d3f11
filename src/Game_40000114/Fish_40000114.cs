/*
 * Drives one fish on screen. InitMoveData must run after FishPointList and FishData are filled.
 * Update then walks the fish along its path points, easing its heading toward each segment,
 * keeping per-point stop times and screen freezes, and tracking whether it is visible and
 * hittable. Setting IsDead turns off the collider and hitting. During settlement the fish fades
 * and is removed once the water wave passes it. Pressing a fish can lock it as the local player's
 * target, and formation fish stay hidden and frozen through the YuZhen methods until their start.
 */
using UnityEngine;
using System.Collections.Generic;
using Game_Fish;
using System.Collections;

namespace Game_40000114
{
    public class Fish_40000114 : MonoBehaviour
    {
        public UISprite[] UISprite_Fishs = null;
        public UISprite[] UISprite_Shadows = null;
        public UIWidget UISprite_Attachment = null; // 金蟾的话  是黄金计数
        public UISprite UISprite_FishDead = null;//死亡鱼

        [HideInInspector]
        public List<FishPoint> FishPointList; // 鱼移动轨迹
        [HideInInspector]
        public CMD_S_FishTrace FishData; // 鱼的数据

        Vector3 MoveDirection; // 移动方向
        float MoveSpeed; // 鱼移动速度
        float StopTime; // 鱼暂停时间
        int PointIndex; // 记录移动轨迹
        Transform MyTransform; // 鱼的transform
        [HideInInspector]
        public bool IsCanMove;// 是否在移动
        [HideInInspector]
        public bool IsCanSeen;// 是否在鱼可见范围
        [HideInInspector]
        public bool IsCanHit;// 是否可以被击中，如果在显示界面之外就不能击中
        public bool ISPlayBgAuodio;// 自身是否播放背景音乐

        [HideInInspector]
        public uint FishStopID = 0;

        //编队相关
        [HideInInspector]
        public GameObject GroupFish1;
        [HideInInspector]
        public GameObject[] GroupFish2s;
        public Transform Parent_GroupFish1;
        public Transform[] Parent_GroupFish2s;
        public float GroupFishScale = 1f;
        public float TargetFishScale = 1f;
        //结算相关
        private bool _IsDead = false; // 是否死亡
        [HideInInspector]
        public bool isReadyInYuZhen = true;

        bool WaveGo;//警戒色的时候调用

        public GameObject MyChildObj;//自己血量框
        public UILabel UILbl_Num;// 血量

        /// <summary>
        /// Squared distance to the target point on the last frame. Each new segment resets it to a
        /// huge value so the first comparison cannot advance again.
        /// </summary>
        float OldMagnitude;
        public bool IsShake;
        /// <summary>
        /// Half the configured width of this kind, added to the screen bounds so a fish is culled
        /// only when fully off screen.
        /// </summary>
        int HalfFishSize;
        [HideInInspector]
        public float DestroyFishTime = 0f;//被捕时间
        [HideInInspector]
        public byte GroupFishKind = 0;//在阵型里面的鱼类型
        TweenAlpha Tween_Alpha;
        bool IsCannotDown = false;
        [HideInInspector]
        public bool isYuZhenYu = false;

        private float _speedRate = 0;
        void Awake()
        {
            Tween_Alpha = GetComponent<TweenAlpha>();

            // The half screen height, used as a multiplier so path speeds scale with resolution.
            _speedRate = GameManager_40000114.Instance.ResolutionHeightHalf;
        }
        public void SetFishLayer(int Layout)
        {
            // MyChildObj must carry a UISprite; it is drawn one depth above the shadows.
            MyChildObj.GetComponent<UISprite>().depth = Layout + 1;
            foreach (UISprite us in UISprite_Shadows)
            {
                us.depth = Layout;
            }
        }
        public void SetLabelNumText(int num)
        {
            if (UILbl_Num)
            {
                // Pads to three digits: 7 shows as 007, while 1234 stays 1234.
                UILbl_Num.text = num.ToString("000");
            }
        }

        void OnPress(bool isPress)
        {
            // When locking is allowed and this hittable fish is pressed outside settlement, a new
            // target gets a lock request and starts firing after 0.2 s; the current target just
            // holds fire. A release, or a press while locking is off, cancels any pending delayed
            // fire and mirrors the mouse state, unless auto shooting is on.
            if (GameUIManager_40000114.Instance.IsCanLockFish && isPress)//锁定鱼只有两位数和三位数的炮可以
            {
                if (GameManager_40000114.Instance.CurrentGameState != Game_Fish.GameState.GameState_Jiesuan && IsCanHit)
                {
                    if (!Equals(GameUIManager_40000114.Instance.MyPlayerGroup.FollowTargetFish))
                    {
                        GameUIManager_40000114.Instance.Send_LockFish(true, FishData.dwFishID, this);
                        // Started by name so that StopCoroutine on release can cancel it.
                        StartCoroutine("LockFishAndShoop");
                    }
                    else
                    {
                        if (!GameUIManager_40000114.Instance.IsAutoShot)
                        {
                            GameUIManager_40000114.Instance.IsPressMouse = isPress;
                        }
                    }
                }
            }
            else//非12炮就直接发射子弹
            {
                StopCoroutine("LockFishAndShoop");
                if (!GameUIManager_40000114.Instance.IsAutoShot)
                {
                    GameUIManager_40000114.Instance.IsPressMouse = isPress;
                }
            }
        }

        IEnumerator LockFishAndShoop()
        {
            // Sets the press flag 0.2 s after the lock request, unless auto shooting was turned on
            // in the meantime.
            yield return new WaitForSeconds(0.2f);
            if (!GameUIManager_40000114.Instance.IsAutoShot)
            {
                GameUIManager_40000114.Instance.IsPressMouse = true;
            }
        }

        public void InitMoveData()
        {
            MyTransform = transform;
            PointIndex = 0;
            // SetMoveData reads points 0 and 1, so the path needs at least two points; afterwards
            // PointIndex is 1, the first target.
            SetMoveData();
            // The facing is set at once so a new fish starts pointing along its first segment.
            float tempAngle = GetFishRotateAngle(MoveDirection, GameUIManager_40000114.Instance.Parent_FirstUI);
            MyTransform.localEulerAngles = new Vector3(tempAngle, 90f, 0);

            IsCanSeen = false;
            HalfFishSize = GetHalfFishSize();

            WaveGo = false;

            IsCanMove = true;
            // Starts unhittable; Update enables hits only once the fish is inside the screen.
            IsCanHit = false;
            _IsDead = false;
            GetComponent<Collider>().enabled = true;
            if (IsSpecailFish((int)FishData.btFishKind))
            {
                IsCannotDown = true;
            }
        }

        public bool IsSpecailFish(int fishKind)
        {
            return false;
        }

        //设置鱼的层级
        public void SetFishDepth(int depth)
        {
            // Body sprites go one below depth, the dead sprite at depth, shadows two below and the
            // attachment one above. For example, depth 10 gives shadows 8, body 9, dead 10 and
            // attachment 11.
            for (byte i = 0; i < UISprite_Fishs.Length; i++)
            {
                if (i == 0 && Parent_GroupFish1 != null)
                {
                    UISprite_Fishs[i].depth = depth - 1;
                }
                else
                {
                    if (UISprite_Fishs[i] == null)
                    {
                        Debug.LogError("fishGameObject:" + base.gameObject.name);
                    }
                    UISprite_Fishs[i].depth = depth - 1;
                }
            }
            if (UISprite_FishDead != null)
            {
                UISprite_FishDead.depth = depth;
            }

            for (byte i = 0; i < UISprite_Shadows.Length; i++)
            {
                if (Parent_GroupFish1 != null)
                {
                    UISprite_Shadows[i].depth = depth - 2;
                }
                else
                {
                    UISprite_Shadows[i].depth = depth - 2;
                }
                // Shadows are also hidden unless the quality level is 2.
                if (GameSet.QualityLevel != 2)
                {
                    UISprite_Shadows[i].gameObject.SetActive(false);
                }
            }
            //如果有鱼的 金币计数
            if (UISprite_Attachment)
            {
                UISprite_Attachment.depth = depth + 1;
            }
        }

        public void ShowOrHideShadow(bool isShow)
        {
            for (byte i = 0; i < UISprite_Shadows.Length; i++)
            {
                UISprite_Shadows[i].gameObject.SetActive(isShow);
            }
        }

        public void SetGroupFishScale()
        {
            // Only y and z are scaled; x stays 1.
            transform.localScale = new Vector3(1, GroupFishScale, GroupFishScale);
        }

        public void SetTargetFishScale()
        {
            transform.localScale = new Vector3(1, TargetFishScale, TargetFishScale);
        }


        // 获取鱼的位置，相对于Parent_FirstUI下的子物体
        public Vector3 GetFishLocalPosition()
        {
            // Until InitMoveData sets MyTransform, the live transform is used instead.
            if (MyTransform != null)
            {
                return GameUIManager_40000114.Instance.Parent_FirstUI.InverseTransformPoint(MyTransform.position);
            }
            return GameUIManager_40000114.Instance.Parent_FirstUI.InverseTransformPoint(transform.position);
        }

        public bool IsDead
        {
            get { return _IsDead; }
            // Setting true turns off the collider and IsCanHit. Setting false only clears the
            // flag, which is why InitMoveData enables the collider itself.
            set
            {
                _IsDead = value;
                if (_IsDead)
                {
                    if (GetComponent<Collider>() == null)
                    {
                        Debug.LogError("  collider == null");
                    }
                    GetComponent<Collider>().enabled = false;
                    IsCanHit = false;
                }
            }
        }
        // 鱼为红色
        public void SetRedFish()
        {
            UISprite_Fishs[0].color = new Color(255f, 0f, 0f);
        }
        // 每次设置鱼的移动轨迹
        void SetMoveData()
        {
            // Moves on to the next segment: the direction runs from point PointIndex to
            // PointIndex+1, and speed and stop time come from the starting point. PointIndex then
            // names the new target.
            MoveDirection = (FishPointList[PointIndex + 1].MovePoint - FishPointList[PointIndex].MovePoint).normalized;
            MoveSpeed = FishPointList[PointIndex].MoveSpeed;
            StopTime = FishPointList[PointIndex].StopTime;
            PointIndex++;
            OldMagnitude = 900000000;
        }

        public float GetFishRotateAngle(Vector3 moveDirection, Transform parentTrans)
        {
            float fishAngle = Vector3.Angle(moveDirection, parentTrans.InverseTransformDirection(Vector3.right));
            float fishAngle1 = Vector3.Angle(moveDirection, parentTrans.InverseTransformDirection(Vector3.up));
            if (fishAngle1 < 90)
            {
                fishAngle = -fishAngle;
            }
            return fishAngle;
        }

        int GetHalfFishSize()
        {
            // The table starts at kind 1, so kind 1 uses entry 0; a width of 120 gives 60.
            return GameManager_40000114.Instance.ConfigData.fishTypeBaseMul[FishData.btFishKind - 1].nFishWidth / 2;
        }
        void AppearAfterDestroy()
        {
            GameUIManager_40000114.Instance.DestroyFish(this, 10f);
        }

        void Update()
        {
            // Formation fish waiting to start skip everything, including the capture timer.
            if (!isReadyInYuZhen)
            {
                return;
            }


            //鱼被捕分解时间<0.15秒时，告诉鱼闪烁
            if (DestroyFishTime > 0)
            {
                DestroyFishTime -= Time.deltaTime;
                if (DestroyFishTime<=0.15f && WaveGo==false)
                {
                    WaveGo = true;
                    #region 设置波纹
                    if (Tween_Alpha != null)
                    {
                        Tween_Alpha.enabled = true;
                    }
                    #endregion
                }
            }
            if (IsDead)
            {
                return;
            }
            
            Vector3 currentPosition = GetFishLocalPosition();
            // In settlement, once the water wave's x reaches the fish, it fades, stops colliding
            // and is handed to DestroyFish 0.7 s later. WaveGo keeps this to once.
            if (GameManager_40000114.Instance.CurrentGameState == Game_Fish.GameState.GameState_Jiesuan)
            {
                if (currentPosition.x >= GameUIManager_40000114.Instance.Trans_WaterWave.localPosition.x && !WaveGo)
                {
                    #region 设置波纹
                    if (Tween_Alpha != null)
                    {
                        Tween_Alpha.enabled = true;
                    }
                    #endregion

                    GetComponent<Collider>().enabled = false;
                    WaveGo = true;
                    Invoke("AppearAfterDestroy", 0.7f);
                }
            }
            //在鱼定屏时，暂时不做处理。结算时定屏不考虑
            if (GameUIManager_40000114.Instance.FishStopTime > 0 && FishStopID == GameUIManager_40000114.Instance.FishStopID)
            {
                return;
            }

            // Hittable only inside the exact half extents; a locked target that leaves them sends
            // an unlock.
            if (currentPosition.x > GameManager_40000114.Instance.ResolutionWidthHalf || currentPosition.x < -GameManager_40000114.Instance.ResolutionWidthHalf ||
                currentPosition.y > GameManager_40000114.Instance.ResolutionHeightHalf || currentPosition.y < -GameManager_40000114.Instance.ResolutionHeightHalf)
            {
                if (Equals(GameUIManager_40000114.Instance.MyPlayerGroup.FollowTargetFish))
                {
                    GameUIManager_40000114.Instance.Send_LockFish(false, FishData.dwFishID, null);
                }
                IsCanHit = false;
            }
            else
            {
                IsCanHit = true;
            }

            // The outer bounds add half the fish width plus 40: with half width 960 and a fish 200
            // wide, x beyond ±1100 is out. A fish that was ever seen is destroyed there. One still
            // entering survives unless the game is in settlement.
            if (currentPosition.x > GameManager_40000114.Instance.ResolutionWidthHalf + HalfFishSize + 40 || currentPosition.x < -(GameManager_40000114.Instance.ResolutionWidthHalf + HalfFishSize + 40) ||
                currentPosition.y > GameManager_40000114.Instance.ResolutionHeightHalf + HalfFishSize + 40 || currentPosition.y < -(GameManager_40000114.Instance.ResolutionHeightHalf + HalfFishSize + 40))
            {
                if (IsCanSeen)
                {
                    //超出边界后不再计算命中，
                    GameUIManager_40000114.Instance.DestroyFish(this, 0f);
                    return;
                }
                if (GameManager_40000114.Instance.CurrentGameState == Game_Fish.GameState.GameState_Jiesuan)
                {
                    //超出边界后不再计算命中，
                    GameUIManager_40000114.Instance.DestroyFish(this, 0f);
                    return;
                }
            }
            else
            {
                if (!IsCanSeen)
                {
                    IsCanSeen = true;
                }
            }

            // While the point's stop time lasts, the fish stays put.
            if (StopTime > 0)
            {
                StopTime -= Time.deltaTime;
                return;
            }
            if (!IsCanMove)
            {
                return;
            }
            float tempMagnitude = (MyTransform.localPosition - FishPointList[PointIndex].MovePoint).sqrMagnitude;
            // Advances when the squared distance to the target starts to grow, meaning the fish
            // has passed it. The last point never advances, so the fish keeps its final heading
            // until culled.
            if (OldMagnitude - tempMagnitude < 0 && PointIndex < FishPointList.Count - 1)
            {
                SetMoveData();
            }
            else
            {
                OldMagnitude = tempMagnitude;
            }

            // The heading eases toward MoveDirection by deltaTime*4 instead of snapping; at 60 fps
            // it closes about 6.7% of the gap each frame.
            Vector3 tempVect3 = Vector3.Lerp(MyTransform.TransformDirection(Vector3.forward), MoveDirection, Time.deltaTime * 4);
            // The eased heading is scaled per axis by the UI manager's Speed, then by the segment
            // speed and the resolution multiplier.
            Vector3 tempVect = new Vector3(tempVect3.x * GameUIManager_40000114.Instance.Speed.x, tempVect3.y * GameUIManager_40000114.Instance.Speed.y, tempVect3.z);
            MyTransform.localPosition += Time.deltaTime * MoveSpeed * tempVect * _speedRate;
            // The facing follows the eased heading, not the target direction.
            float tempAngle = GetFishRotateAngle(tempVect3, GameUIManager_40000114.Instance.Parent_FirstUI);
            MyTransform.localEulerAngles = new Vector3(tempAngle, 90, 0);

            if (IsCannotDown)
            {
                // Roll is forced back to 0, except for the FeiDaiBao kind.
                if (MyTransform.localEulerAngles.z != 0 &&  FishData.btFishKind != (byte)Fishkind.Fishkind_FeiDaiBao)
                {
                    MyTransform.localEulerAngles = new Vector3(MyTransform.localEulerAngles.x, MyTransform.localEulerAngles.y, 0);
                }
            }
        }

        public IEnumerator YuZhenStartWait(float waitTime)
        {
            // Hides and freezes the fish, waits waitTime seconds, then shows it and restarts its
            // sprite animations.
            YuZhenUnReady();

            yield return new WaitForSeconds(waitTime);

            YuZhenReady();
        }

        public void YuZhenUnReady()
        {
            // With an NGUI rect the fish is hidden through alpha 0; without one it is parked off
            // screen.
            UIRect _rect = GetComponentInChildren<UIRect>();
            if (_rect != null)
            {
                _rect.alpha = 0;
            }
            else
            {
                transform.localPosition = new Vector3(-2000, 0, 500);
            }
            isReadyInYuZhen = false;
        }

        public void YuZhenReady()
        {
             
            UIRect _rect = GetComponentInChildren<UIRect>();
            if (_rect != null)
            {
                _rect.alpha = 1;
            }
            else
            {
                // Without a rect it is moved back to the first path point. PointIndex is not reset
                // here, so movement heads for the current target.
                transform.localPosition = FishPointList[0].MovePoint;
            }
            isReadyInYuZhen = true;

            for (byte i = 0; i < UISprite_Fishs.Length; ++i)
            {
                UISpriteAnimation usa = UISprite_Fishs[i].gameObject.GetComponent<UISpriteAnimation>();
                if (usa)
                {
                    usa.ResetToBeginning();
                }

            }
            for (byte i = 0; i < UISprite_Shadows.Length; ++i)
            {
                UISpriteAnimation usa = UISprite_Shadows[i].gameObject.GetComponent<UISpriteAnimation>();
                if (usa)
                {
                    usa.ResetToBeginning();
                }
            }
        }
    }
}
