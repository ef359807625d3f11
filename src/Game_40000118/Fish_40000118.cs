/*
 * Each frame Update converts the fish position into Parent_FirstUI local space and then works
 * through a fixed order. It handles the scene-change wave, the screen freeze, hittability inside
 * the screen, removal beyond a margin, waiting at a stop point, and finally steering along the
 * current path segment. FishManager_40000118.CreateFish assigns FishData and FishPointList, then
 * calls InitMoveData unless the fish belongs to a formation. Formation fish are hidden with
 * YuZhenUnReady and started with YuZhenReady. Removal from here goes through
 * FishManager_40000118.DestroyFish, which drops the ID from FishList and releases my lock.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game_Fish;

namespace Game_40000118
{
    /// <summary>
    /// Moves a fish along FishPointList, keeps track of whether it is on screen and hittable, locks it
    /// on press and removes it once it leaves the screen or is washed out by a scene change. A fish of
    /// a formation waits (YuZhenUnReady) until the formation starts.
    /// </summary>
    public class Fish_40000118 : MonoBehaviour
    {
        /// <summary>
        /// Every sprite gets the same depth and has its animation restarted in YuZhenReady; null
        /// entries are skipped.
        /// </summary>
        public UISprite[] UISprite_Fishs = new UISprite[0];
        public UILabel UILbl_Num;   // 鱼身上的数字（倍率等）
        public float TargetFishScale = 1f;
        public bool IsShake;

        [HideInInspector]
        public List<FishPoint> FishPointList; // 鱼移动轨迹
        [HideInInspector]
        public CMD_S_FishTrace FishData; // 鱼的数据
        [HideInInspector]
        public bool IsCanMove;
        [HideInInspector]
        public bool IsCanSeen;
        [HideInInspector]
        public bool IsCanHit;
        /// <summary>
        /// A freeze applies only while GameUIManager's FishStopTime is positive and its FishStopID
        /// equals this value.
        /// </summary>
        [HideInInspector]
        public uint FishStopID = 0;
        /// <summary>
        /// Defaults to true, so ordinary fish move at once; only YuZhenUnReady clears it.
        /// </summary>
        [HideInInspector]
        public bool isReadyInYuZhen = true;

        Vector3 MoveDirection;
        float MoveSpeed;
        float StopTime;
        int PointIndex;
        /// <summary>
        /// Squared distance to the target point on the previous frame; when it grows, the point has
        /// been passed.
        /// </summary>
        float OldMagnitude;
        /// <summary>
        /// Half the configured width, added to the off-screen margin used for removal.
        /// </summary>
        int HalfFishSize;
        /// <summary>
        /// Set once the wave reaches the fish, so the fade and delayed destroy start only once.
        /// </summary>
        bool WaveGo;
        bool _IsDead = false;
        Transform MyTransform;
        /// <summary>
        /// Optional; without a TweenAlpha the wave still removes the fish, just without a fade.
        /// </summary>
        TweenAlpha Tween_Alpha;

        GameManager_40000118 m_GameManager
        {
            get { return GameManager_40000118.Instance; }
        }

        void Awake()
        {
            MyTransform = transform;
            Tween_Alpha = GetComponent<TweenAlpha>();
        }

        /// <summary>
        /// 能否被锁定：活着、在屏幕内、已经出场
        /// </summary>
        public bool IsCanLock
        {
            // IsCanHit tracks whether the fish is inside the screen and is refreshed each Update.
            get { return !_IsDead && IsCanHit && isReadyInYuZhen; }
        }

        public bool IsDead
        {
            get { return _IsDead; }
            // Setting true disables the collider and IsCanHit. Setting false re-enables neither;
            // InitMoveData does that.
            set
            {
                _IsDead = value;
                if (_IsDead)
                {
                    Collider fishCollider = GetComponent<Collider>();
                    if (fishCollider != null)
                    {
                        fishCollider.enabled = false;
                    }
                    IsCanHit = false;
                }
            }
        }

        /// <summary>
        /// 显示鱼身上的数字，num 小于 0 时隐藏；digits 大于 0 时补足位数
        /// </summary>
        public void SetLabelNumText(int num, int digits)
        {
            if (UILbl_Num == null)
            {
                return;
            }
            UILbl_Num.gameObject.SetActive(num >= 0);
            if (num >= 0)
            {
                // digits builds a format of zeros, e.g. num 7 with digits 3 uses "000" and shows
                // "007"; longer numbers show in full.
                UILbl_Num.text = digits > 0 ? num.ToString(new string('0', digits)) : num.ToString();
            }
        }

        /// <summary>
        /// Sprites sit one below depth and the label one above, so the number draws over the body.
        /// </summary>
        public void SetFishDepth(int depth)
        {
            for (int i = 0; i < UISprite_Fishs.Length; i++)
            {
                if (UISprite_Fishs[i] != null)
                {
                    UISprite_Fishs[i].depth = depth - 1;
                }
            }
            if (UILbl_Num != null)
            {
                UILbl_Num.depth = depth + 1;
            }
        }

        public void SetTargetFishScale()
        {
            transform.localScale = new Vector3(1, TargetFishScale, TargetFishScale);
        }

        void OnPress(bool isPress)
        {
            GameUIManager_40000118 gum = GameUIManager_40000118.Instance;
            if (gum.MyPlayerGroup == null)
            {
                return;
            }
            if (isPress && gum.IsCanLockFish && gum.IsCanUseLockFish && IsCanLock && m_GameManager.CurrentGameState != GameState_40000118.GameState_Jiesuan)
            {
                if (!Equals(gum.MyPlayerGroup.FollowTargetFish))
                {
                    gum.Send_LockFish(true, FishData.dwFishID, this);
                }
            }
            // The press state is copied to IsPressMouse unless auto shooting is on, also for
            // presses that sent no lock.
            if (!gum.IsAutoShot)
            {
                gum.IsPressMouse = isPress;
            }
        }

        /// <summary>
        /// FishData and at least two path points must be set first.
        /// </summary>
        public void InitMoveData()
        {
            // Resets the fish to the first segment and to alive, unseen and not yet hittable;
            // Update makes it hittable once it is inside the screen.
            MyTransform = transform;
            PointIndex = 0;
            SetMoveData();
            // Faces the first segment at once instead of turning into it.
            MyTransform.localEulerAngles = new Vector3(GetFishRotateAngle(MoveDirection, GameUIManager_40000118.Instance.Parent_FirstUI), 90f, 0);
            IsCanSeen = false;
            HalfFishSize = GetHalfFishSize();
            WaveGo = false;
            IsCanMove = true;
            IsCanHit = false;
            // Writes the backing field directly, since the setter handles only the dead case, and
            // turns the collider back on.
            _IsDead = false;
            Collider fishCollider = GetComponent<Collider>();
            if (fishCollider != null)
            {
                fishCollider.enabled = true;
            }
        }

        /// <summary>
        /// Takes the direction from point PointIndex to point PointIndex + 1, plus the speed and
        /// stop time of the starting point. It then advances PointIndex to that target, so
        /// PointIndex + 1 must be a valid index on entry.
        /// </summary>
        void SetMoveData()
        {
            MoveDirection = (FishPointList[PointIndex + 1].MovePoint - FishPointList[PointIndex].MovePoint).normalized;
            MoveSpeed = FishPointList[PointIndex].MoveSpeed;
            StopTime = FishPointList[PointIndex].StopTime;
            PointIndex++;
            // Large start value, so the first distance measured on the new segment is smaller and
            // gets recorded instead of counting as passing the point.
            OldMagnitude = 900000000;
        }

        /// <summary>
        /// Uses the angle to the parent's right axis and negates it when the direction lies within
        /// 90° of the parent's up axis, e.g. right gives 0, straight up gives -90 and straight down
        /// gives 90.
        /// </summary>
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

        /// <summary>
        /// Config entries are indexed by kind - 1, and a missing table or out-of-range kind gives
        /// 0. For example, a width of 120 gives 60 and a removal margin of 100.
        /// </summary>
        int GetHalfFishSize()
        {
            tagFishBaseCfgItem[] cfg = m_GameManager.ConfigData.fishTypeBaseMul;
            int index = FishData.btFishKind - 1;
            if (cfg == null || index < 0 || index >= cfg.Length)
            {
                return 0;
            }
            return cfg[index].nFishWidth / 2;
        }

        // 获取鱼的位置，相对于Parent_FirstUI下的子物体
        public Vector3 GetFishLocalPosition()
        {
            return GameUIManager_40000118.Instance.Parent_FirstUI.InverseTransformPoint(transform.position);
        }

        void AppearAfterDestroy()
        {
            FishManager_40000118.Instance.DestroyFish(this, 0f);
        }

        void Update()
        {
            // Formation fish not yet started, dead fish and fish without a two-point path are left
            // alone.
            if (!isReadyInYuZhen || IsDead || FishPointList == null || FishPointList.Count < 2)
            {
                return;
            }
            GameUIManager_40000118 gum = GameUIManager_40000118.Instance;
            Vector3 currentPosition = GetFishLocalPosition();
            //切换场景时，海浪经过的鱼消失
            if (m_GameManager.CurrentGameState == GameState_40000118.GameState_Jiesuan && !WaveGo
                && currentPosition.x >= gum.Trans_WaterWave.localPosition.x)
            {
                if (Tween_Alpha != null)
                {
                    Tween_Alpha.enabled = true;
                }
                GetComponent<Collider>().enabled = false;
                WaveGo = true;
                Invoke("AppearAfterDestroy", 0.7f);
            }
            //定屏
            if (gum.FishStopTime > 0 && FishStopID == gum.FishStopID)
            {
                return;
            }
            float halfWidth = m_GameManager.ResolutionWidthHalf;
            float halfHeight = m_GameManager.ResolutionHeightHalf;
            // Leaving the inner screen rectangle makes the fish unhittable and releases my own
            // lock on it.
            if (currentPosition.x > halfWidth || currentPosition.x < -halfWidth || currentPosition.y > halfHeight || currentPosition.y < -halfHeight)
            {
                if (gum.MyPlayerGroup != null && Equals(gum.MyPlayerGroup.FollowTargetFish))
                {
                    gum.Send_LockFish(false, FishData.dwFishID, null);
                }
                IsCanHit = false;
            }
            else
            {
                IsCanHit = true;
            }
            // Example with halfWidth 720 and HalfFishSize 60: the fish is removed beyond x = 820.
            // This happens only once it has been inside that rectangle, or in GameState_Jiesuan,
            // so fish spawned off-screen are not removed before they swim in.
            float margin = HalfFishSize + 40;
            if (currentPosition.x > halfWidth + margin || currentPosition.x < -(halfWidth + margin) ||
                currentPosition.y > halfHeight + margin || currentPosition.y < -(halfHeight + margin))
            {
                if (IsCanSeen || m_GameManager.CurrentGameState == GameState_40000118.GameState_Jiesuan)
                {
                    FishManager_40000118.Instance.DestroyFish(this, 0f);
                    return;
                }
            }
            else if (!IsCanSeen)
            {
                IsCanSeen = true;
            }
            // A stop point holds the fish in place until its stop time has run out.
            if (StopTime > 0)
            {
                StopTime -= Time.deltaTime;
                return;
            }
            if (!IsCanMove)
            {
                return;
            }
            // When the distance to the target grows, the point has been passed and the next
            // segment starts. After the last point the fish keeps its last direction until it is
            // removed off-screen.
            float tempMagnitude = (MyTransform.localPosition - FishPointList[PointIndex].MovePoint).sqrMagnitude;
            if (OldMagnitude - tempMagnitude < 0 && PointIndex < FishPointList.Count - 1)
            {
                SetMoveData();
            }
            else
            {
                OldMagnitude = tempMagnitude;
            }
            // Turns gradually: the current forward blends toward the segment direction by
            // deltaTime * 4 each frame.
            Vector3 tempVect3 = Vector3.Lerp(MyTransform.TransformDirection(Vector3.forward), MoveDirection, Time.deltaTime * 4);
            Vector3 tempVect = new Vector3(tempVect3.x * gum.Speed.x, tempVect3.y * gum.Speed.y, tempVect3.z);
            // Speed is in half screen heights per second, e.g. MoveSpeed 0.2 with halfHeight 450
            // moves about 90 units per second before gum.Speed scaling.
            MyTransform.localPosition += Time.deltaTime * MoveSpeed * tempVect * halfHeight;
            MyTransform.localEulerAngles = new Vector3(GetFishRotateAngle(tempVect3, gum.Parent_FirstUI), 90, 0);
        }

        /// <summary>
        /// Hides the fish by alpha when it has a UIRect, otherwise by moving it far off screen, and
        /// stops Update from touching it.
        /// </summary>
        public void YuZhenUnReady()
        {
            UIRect rect = GetComponentInChildren<UIRect>();
            if (rect != null)
            {
                rect.alpha = 0;
            }
            else
            {
                transform.localPosition = new Vector3(-2000, 0, 500);
            }
            isReadyInYuZhen = false;
        }

        /// <summary>
        /// Restores visibility, or the first path point, and lets Update run again. Sprite
        /// animations restart so the formation fish animate together.
        /// </summary>
        public void YuZhenReady()
        {
            UIRect rect = GetComponentInChildren<UIRect>();
            if (rect != null)
            {
                rect.alpha = 1;
            }
            else if (FishPointList != null && FishPointList.Count > 0)
            {
                transform.localPosition = FishPointList[0].MovePoint;
            }
            isReadyInYuZhen = true;
            for (int i = 0; i < UISprite_Fishs.Length; ++i)
            {
                if (UISprite_Fishs[i] == null)
                {
                    continue;
                }
                UISpriteAnimation usa = UISprite_Fishs[i].gameObject.GetComponent<UISpriteAnimation>();
                if (usa)
                {
                    usa.ResetToBeginning();
                }
            }
        }
    }
}
