/*
 * One fish of game 40000100: follows its FishPoint path, freezes while the table freeze holds its
 * FishStopID, fades during the scene-change wave, is hittable only on screen and locks on a press.
 * The same class as Fish_40000108 for this game's prefabs (its table has no per-axis Speed).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game_Fish;

namespace Game_40000100
{
    /// <summary>
    /// 鱼模型类 May 13, 2014
    /// </summary>
    public class Fish_40000100 : MonoBehaviour
    {
        #region 参数
        /// <summary>
        /// Path waypoints for this fish. SetMoveData reads PointIndex and PointIndex + 1, so the
        /// list must hold at least two points before InitMoveData runs.
        /// </summary>
        [HideInInspector]
        public List<FishPoint> FishPointList = null;//对应某条鱼的移动路线的各个中间点
        /// <summary>
        /// dwFishID names this fish in lock and unlock requests. btFishKind is read 1-based: kind 1
        /// reads the first entry of fishTypeBaseMul.
        /// </summary>
        [HideInInspector]
        public CMD_S_FishTrace FishData;//鱼追踪的数据
        //运动方向:
        private Vector3 MoveDirection;//当前方向
        //移动速度：
        private float MoveSpeed;//当前速度
        /// <summary>
        /// Seconds to wait at the current waypoint, copied from the segment's start point. Update
        /// counts it down after the hit and visibility checks, so a paused fish can still become
        /// hittable.
        /// </summary>
        private float StopTime;//该点不动时间
        //路线完成标志:
        private int PointIndex;
        //鱼的Tranform
        private Transform MyTransform;
        //完成路线移动后，鱼还能在屏幕中移动
        [HideInInspector]
        public bool IsCanMove;
        /// <summary>
        /// Turns true once the fish is inside the enlarged screen box. Only after that does leaving
        /// the box destroy it, so a fish spawned off screen is not removed before it swims in.
        /// </summary>
        [HideInInspector]
        public bool IsCanSeen;
        /// <summary>
        /// True only while the fish's center lies inside the screen rectangle. OnPress and the
        /// homing bullets both require it.
        /// </summary>
        [HideInInspector]
        public bool IsCanHit;
        //鱼死亡音效
        public bool ISPlayBgAuodio;
        //当前次鱼停止不移动时ID
        [HideInInspector]
        public uint FishStopID;
        //鱼的组
        public UISprite[] UISprite_Fishs;
        /// <summary>
        /// Their depths are set by SetFishLayer and SetFishDepth. SetFishDepth hides them unless
        /// the quality level is 2.
        /// </summary>
        public UISprite[] UISprite_Shadows;
        public UISprite UISprite_FishDead;
        /// <summary>
        /// SetFishLayer draws this child's sprite one depth above the shadows.
        /// </summary>
        public GameObject MyChildObj;
        //“一进多出”的大鱼对象
        [HideInInspector]
        public GameObject GroupFish1;
        public GameObject[] GroupFish2s;
        public Transform Parent_GroupFish1;
        public Transform[] Parent_GroupFish2s;
        /// <summary>
        /// Used by SetGroupFishScale as a uniform scale on all three axes.
        /// </summary>
        public float GroupFishScale = 1;
        /// <summary>
        /// Used by SetTargetFishScale on y and z only; x stays 1.
        /// </summary>
        public float TargetFishScale = 1;
        //鱼是否死亡
        private bool _IsDead = false;
        //波浪标志
        private bool WaveGo = false;
        //临时最近距离（子弹飞行方向）
        private float OldMagnitude;
        //是否抖动
        public bool IsShake = false;
        //鱼的尺寸,大小
        private int HalfFishSize;
        //死鱼消失时间（只本地使用）
        [HideInInspector]
        public float DestroyFishTime;
        //统一鱼阵鱼种类
        [HideInInspector]
        public byte GroupFishKind;
        //透明度组件
        private TweenAlpha Tween_Alpha;
        //不能倾斜的鱼（海盗，八爪鱼，鲨鱼旗...）
        private bool IsCannotDown;
        #endregion
        /// <summary>
        /// Tween_Alpha may be null; every use checks it. The fish sits on the Fish layer, the layer its
        /// prefab is on (GameUIManager_40000100.CreateFish does not set it; bullets only hit that layer).
        /// </summary>
        void Awake()
        {
            Tween_Alpha = GetComponent<TweenAlpha>();
            gameObject.layer = LayerMask.NameToLayer("Fish");
        }
        /// <summary>
        /// 鱼移动的深度
        /// </summary>
        /// <param name="Layout"></param>
        public void SetFishLayer(int Layout)
        {
            // The body takes Layout + 1 and every shadow takes Layout, so the body draws over its
            // shadows. For example, Layout 10 gives body 11 and shadows 10.
            MyChildObj.GetComponent<UISprite>().depth = Layout + 1;
            foreach (UISprite one in UISprite_Shadows)
            {
                one.depth = Layout;
            }
        }
        /// <summary>
        /// 鱼的按钮控制
        /// </summary>
        /// <param name="isPress"></param>
        void OnPress(bool isPress)
        {
            //是否可以锁定鱼
            if (GameUIManager_40000100.Instance.IsCanLockFish && isPress)
            {
                // A lock happens only outside the settlement (Jiesuan) state and while the fish is
                // on screen. A press on a fish that fails this check changes nothing, not even the
                // mouse state.
                if (GameManager_40000100.Instance.CurrentGameState != GameState.GameState_Jiesuan && IsCanHit)
                {
                    // Pressing a fish other than the current target asks for a lock and starts
                    // firing after a delay. Pressing the target that is already locked starts
                    // firing at once, unless auto shot is on.
                    if (!this.Equals(GameUIManager_40000100.Instance.MyPlayerGroup.FollowTargetFish))
                    {
                        GameUIManager_40000100.Instance.Send_LockFish(true, FishData.dwFishID, this);
                        // The coroutine is started by name so that StopCoroutine with the same
                        // name in the release branch can cancel it. A release within 0.2 s
                        // therefore locks without ever firing.
                        StartCoroutine("LockFishAndShoop");
                    }
                    else
                    {
                        if (!GameUIManager_40000100.Instance.IsAutoShot)
                        {
                            GameUIManager_40000100.Instance.IsPressMouse = isPress;
                        }
                    }
                }
            }
            else
            {
                // Runs on every release, and on a press while locking is off. It cancels any
                // delayed fire still pending.
                StopCoroutine("LockFishAndShoop");
                // Under auto shot the press state is left untouched, so touches do not interrupt
                // automatic firing.
                if (!GameUIManager_40000100.Instance.IsAutoShot)
                {
                    GameUIManager_40000100.Instance.IsPressMouse = isPress;
                }
            }
        }
        /// <summary>
        /// 发射穿透子弹
        /// </summary>
        /// <returns></returns>
        IEnumerator LockFishAndShoop()
        {
            // The 0.2 s wait gives a quick tap time to release before the shot; see the release
            // branch in OnPress.
            yield return new WaitForSeconds(0.2f);
            //是否自动
            if (!GameUIManager_40000100.Instance.IsAutoShot)
            {
                GameUIManager_40000100.Instance.IsPressMouse = true;
            }
        }
        /// <summary>
        /// 鱼的数据初始化
        /// </summary>
        public void InitMoveData()
        {
            // GetFishLocalPosition falls back to transform while this is still unset, that is,
            // before InitMoveData.
            MyTransform = transform;
            PointIndex = 0;
            // SetMoveData loads the segment from point 0 toward point 1 and advances PointIndex to
            // 1, which becomes the first target.
            SetMoveData();
            float newValue = GetFishRotateAngle(MoveDirection, GameUIManager_40000100.Instance.Parent_FirstUI);
            // The tilt sits on x and is derived from the direction; y is fixed at 90. Update
            // applies the same form every frame.
            MyTransform.localEulerAngles = new Vector3(newValue, 90, 0);
            // Every flag is reset, so the object starts as a live fish that is unseen and
            // unhittable. IsCanHit turns true on the first Update inside the screen.
            IsCanSeen = false;
            HalfFishSize = GetHalfFishSize();
            WaveGo = false;
            IsCanMove = true;
            IsCanHit = false;
            _IsDead = false;
            // Turns the collider back on, since the IsDead setter and the settlement wave switch
            // it off.
            collider.enabled = true;
            if (IsSpecailFish(FishData.btFishKind))
            {
                IsCannotDown = true;
            }
        }
        /// <summary>
        /// 特殊鱼不能倾斜
        /// </summary>
        /// <param name="fishKind"></param>
        /// <returns></returns>
        public bool IsSpecailFish(int fishKind)
        {
            return false;
        }

        /// <summary>
        /// 设置鱼的深度
        /// </summary>
        /// <param name="depth"></param>
        public void SetFishDepth(int depth)
        {
            // Sprite i gets depth − i, so later sprites draw behind earlier ones. For example,
            // depth 50 with three sprites gives 50, 49 and 48.
            for (byte i = 0; i < UISprite_Fishs.Length; i++)
            {
                if (i == 0 && Parent_GroupFish1 != null)//注意图片可能会为空，这里直接判断
                {
                    UISprite_Fishs[i].depth = depth - i;
                }
                else if (UISprite_Fishs[i] != null)
                {
                    UISprite_Fishs[i].depth = depth - i;
                }
            }
            if (UISprite_FishDead != null)
            {
                // The death sprite shares the top depth of the body.
                UISprite_FishDead.depth = depth;
            }
            for (byte i = 0; i < UISprite_Shadows.Length; i++)
            {
                // Shadows start two steps below the given depth when Parent_GroupFish1 is set,
                // otherwise one step below. For depth 50 the first shadow gets 48 or 49.
                if (Parent_GroupFish1 != null)
                {
                    UISprite_Shadows[i].depth = depth - i - 2;
                }
                else
                {
                    UISprite_Shadows[i].depth = depth - i - 1;
                }

                // Shadows are hidden unless GameSet.QualityLevel is 2. ShowOrHideShadow can turn
                // them on again.
                if (GameSet.QualityLevel != 2)
                {
                    UISprite_Shadows[i].gameObject.SetActive(false);
                }
            }
        }
        /// <summary>
        /// 是否开启鱼的阴影
        /// </summary>
        /// <param name="isShow"></param>
        public void ShowOrHideShadow(bool isShow)
        {
            for (byte i = 0; i < UISprite_Shadows.Length; i++)
            {
                // Toggles every shadow whatever the quality level is.
                UISprite_Shadows[i].gameObject.SetActive(isShow);
            }
        }
        /// <summary>
        /// 当数据通知给鱼群是使用的鱼模型，将大小改为自定义数据
        /// </summary>
        public void SetGroupFishScale()
        {
            transform.localScale = new Vector3(GroupFishScale, GroupFishScale, GroupFishScale);
        }
        /// <summary>
        /// 修改异鱼的尺寸鱼的尺寸大小
        /// </summary>
        public void SetTargetFishScale()
        {
            transform.localScale = new Vector3(1, TargetFishScale, TargetFishScale);
        }
        /// <summary>
        /// 获得鱼的位置，相对于UIRoot
        /// </summary>
        /// <returns></returns>
        public Vector3 GetFishLocalPosition()
        {
            if (MyTransform != null)
            {
                // Returns the position in Parent_FirstUI space. Update compares it with ±half the
                // resolution, which treats that space's origin as the screen center.
                return GameUIManager_40000100.Instance.Parent_FirstUI.InverseTransformPoint(MyTransform.position);
            }
            else
            {
                return GameUIManager_40000100.Instance.Parent_FirstUI.InverseTransformPoint(transform.position);
            }
        }
        /// <summary>
        /// 设置红色鱼流
        /// </summary>
        public void SetRedFish()
        {
            // Only the first body sprite is tinted; shadows and the other sprites keep their
            // colors.
            UISprite_Fishs[0].color = new Color(255, 0, 0);
        }
        /// <summary>
        /// 数据的刷新（鱼按固定的路线移动，每次为2个点，到了就刷新读取下一个点）
        /// </summary>
        private void SetMoveData()
        {
            // The direction runs from the segment's start point to its end point. Speed and pause
            // time come from the start point. The caller must make sure PointIndex + 1 exists;
            // Update checks PointIndex < Count − 1 before calling.
            MoveDirection = (FishPointList[PointIndex + 1].MovePoint - FishPointList[PointIndex].MovePoint).normalized;
            MoveSpeed = FishPointList[PointIndex].MoveSpeed;
            StopTime = FishPointList[PointIndex].StopTime;
            // From here on, PointIndex names the target point that Update measures its distance
            // to.
            PointIndex += 1;
            // A large sentinel value, so the first distance check after a new segment never counts
            // as passing the point.
            OldMagnitude = 900000000;
        }
        /// <summary>
        /// 获得当前鱼的角度
        /// </summary>
        /// <param name="moveDirection">移动方向</param>
        /// <param name="parentTrans">角度参照物</param>
        public float GetFishRotateAngle(Vector3 moveDirection, Transform parentTrans)
        {
            // The angle to the parent's right axis is unsigned, 0–180. The sign comes from the up
            // test: a direction less than 90° from up is negated. Moving straight up gives 90 then
            // −90; moving straight down gives +90; moving right gives 0.
            float newValue = Vector3.Angle(moveDirection, parentTrans.InverseTransformDirection(Vector3.right));
            float newValue2 = Vector3.Angle(moveDirection, parentTrans.InverseTransformDirection(Vector3.up));
            if (newValue2 < 90)
            {
                newValue = -newValue;
            }
            return newValue;
        }
        /// <summary>
        /// 鱼死亡状态处理
        /// </summary>
        public bool IsDead
        {
            get
            {
                return _IsDead;
            }
            set
            {
                // Setting true disables the collider and hitting. Setting false only stores the
                // flag; InitMoveData is what turns the collider back on.
                _IsDead = value;
                if (_IsDead)
                {
                    if (collider == null)
                    {
                        Debug.LogError("  collider == null");
                    }
                    collider.enabled = false;
                    IsCanHit = false;
                }
            }
        }
        /// <summary>
        /// 获取鱼的一半尺寸
        /// </summary>
        /// <returns></returns>
        private int GetHalfFishSize()
        {
            // Integer division truncates. For example, a width of 125 gives 62.
            return GameManager_40000100.Instance.ConfigData.fishTypeBaseMul[FishData.btFishKind - 1].nFishWidth / 2;
        }
        /// <summary>
        /// 鱼的动态控制
        /// </summary>
        void Update()
        {
            //死鱼的动画刷新
            if (DestroyFishTime > 0.0f)
            {
                // The death countdown runs before the _IsDead return, so it still ticks for dead
                // fish. Once 0.15 s or less remains, the fade starts one time; WaveGo keeps it
                // from restarting.
                DestroyFishTime -= Time.deltaTime;
                if (DestroyFishTime <= 0.15f && !WaveGo)
                {
                    WaveGo = true;
                    if (Tween_Alpha != null)
                    {
                        Tween_Alpha.enabled = true;
                    }
                }
            }
            // Dead fish stop here: no movement and no hit or visibility updates.
            if (_IsDead)
            {
                return;
            }
            Vector3 fishPosition = GetFishLocalPosition();
            //WaterWave
            if (GameManager_40000100.Instance.CurrentGameState == GameState.GameState_Jiesuan)
            {
                // During settlement, the fish fades and loses its collider once its x reaches the
                // wave's x. WaveGo is shared with the death fade, so a fish fades only once either
                // way.
                if (fishPosition.x >= GameUIManager_40000100.Instance.Trans_WaterWave.localPosition.x && !WaveGo)
                {
                    if (Tween_Alpha != null)
                    {
                        Tween_Alpha.enabled = true;
                    }
                    collider.enabled = false;
                    WaveGo = true;
                }
            }
            // While the table freeze time is positive, a fish carrying the current FishStopID
            // skips everything below. Its hit state, pause countdown and movement all hold. Fish
            // with other IDs keep moving.
            if (GameUIManager_40000100.Instance.FishStopTime > 0.0f && FishStopID == GameUIManager_40000100.Instance.FishStopID)
            {
                return;
            }
            //鱼在屏幕外时不能被击中
            if (fishPosition.x > GameManager_40000100.Instance.ResolutionWidth / 2.0f || fishPosition.x < -GameManager_40000100.Instance.ResolutionWidth / 2.0f ||
                fishPosition.y > GameManager_40000100.Instance.ResolutionHeigth / 2.0f || fishPosition.y < -GameManager_40000100.Instance.ResolutionHeigth / 2.0f)
            {
                // A locked fish that leaves the screen releases the lock by sending an unlock with
                // no target.
                if (this.Equals(GameUIManager_40000100.Instance.MyPlayerGroup.FollowTargetFish))
                {
                    GameUIManager_40000100.Instance.Send_LockFish(false, FishData.dwFishID, null);
                }
                IsCanHit = false;
            }
            else
            {
                IsCanHit = true;
            }
            //鱼移动超出屏幕范围后的处理
            if (fishPosition.x > GameManager_40000100.Instance.ResolutionWidth / 2.0f + HalfFishSize + 40 || fishPosition.x < -(GameManager_40000100.Instance.ResolutionWidth / 2.0f + HalfFishSize + 40) ||
                fishPosition.y > GameManager_40000100.Instance.ResolutionHeigth / 2.0f + HalfFishSize + 40 || fishPosition.y < -(GameManager_40000100.Instance.ResolutionHeigth / 2.0f + HalfFishSize + 40))
            {
                // The box reaches half the fish width plus 40 beyond each screen edge. For
                // example, with width 1280 and a half size of 60, the fish is destroyed past x =
                // 700, but only if it was seen first.
                if (IsCanSeen)
                {
                    GameUIManager_40000100.Instance.DestroyFish(this, 0.0f);
                    return;
                }
                // During settlement, a fish outside the box that was never seen stops here and so
                // never swims in.
                if (GameManager_40000100.Instance.CurrentGameState == GameState.GameState_Jiesuan)
                {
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
            //移动时间控制问题（● ━ ●）
            if (StopTime > 0.0f)
            {
                // The waypoint pause counts down before any movement. IsCanMove false freezes the
                // fish the same way.
                StopTime -= Time.deltaTime;
                return;
            }
            if (!IsCanMove) // 判断鱼是否能移动
            {
                return;
            }

            // Detects passing the target by squared distance. When the distance grows compared
            // with the last frame, the next segment is loaded. On the last segment no reload
            // happens; the fish keeps its direction until it leaves the box and is destroyed.
            float magnitude2 = (MyTransform.localPosition - FishPointList[PointIndex].MovePoint).sqrMagnitude;
            if (OldMagnitude - magnitude2 < 0f && PointIndex < FishPointList.Count - 1)
            {
                SetMoveData();
            }
            else
            {
                // Only a shrinking (or equal) distance is stored, so the comparison always uses
                // the last approach distance.
                OldMagnitude = magnitude2;
            }
            // The heading eases from the current forward toward MoveDirection at deltaTime·4,
            // about 0.067 at 60 fps, which smooths turns. A lerp between two unit vectors is
            // shorter than 1 mid-turn, so the fish moves slightly slower while it turns.
            Vector3 normalLerpDirection = Vector3.Lerp(MyTransform.TransformDirection(Vector3.forward), MoveDirection, Time.deltaTime * 4.0f);
            MyTransform.Translate(Time.deltaTime * MoveSpeed * normalLerpDirection, Space.World);
            //角度调整
            float newValue = GetFishRotateAngle(normalLerpDirection, GameUIManager_40000100.Instance.Parent_FirstUI);
            // The angle uses the smoothed heading, so the sprite faces the way it actually moves.
            MyTransform.localEulerAngles = new Vector3(newValue, 90, 0);
            if (IsCannotDown)//海盗，八爪鱼，鲨鱼旗这些控制不能倾斜
            {
                if (MyTransform.localEulerAngles.z != 0)
                {
                    // Only z is zeroed, and never for kind 20; x and y keep the path angle.
                    if (FishData.btFishKind != 20)//鱼王不进行矫正
                    {
                        MyTransform.localEulerAngles = new Vector3(MyTransform.localEulerAngles.x, MyTransform.localEulerAngles.y, 0);
                    }
                }
            }
        }
    }
}
