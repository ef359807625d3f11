/*
 * Moves one fish along a path of points from the server. It keeps the fish's hit and visibility
 * flags, sprite depths and lock input in step, and hands the fish off for removal when it leaves
 * the screen or is reached by the wave in GameState_Jiesuan. FishData and FishPointList must be
 * set and InitMoveData called before Update runs, because Update reads the PointIndex,
 * MoveDirection and MyTransform that InitMoveData prepares. Each frame Update checks, in order,
 * the YuZhen hold, layer, destroy fade, death, wave, freeze, screen bounds and stop time, and then
 * moves toward the current point.
 */
using System.Collections;
using System.Collections.Generic;
using Game_Fish;
using LitJson;
using UnityEngine;

namespace Game_40000112
{
public class Fish_40000112 : MonoBehaviour
{
    /// <summary>
    /// Path points; at least two are needed, since SetMoveData reads the point after PointIndex.
    /// </summary>
    [HideInInspector]
    public List<FishPoint> FishPointList;
    [HideInInspector]
    public CMD_S_FishTrace FishData;
    private Vector3 MoveDirection;
    private float MoveSpeed;
    private float StopTime;
    /// <summary>
    /// After each SetMoveData call, this is the index of the point the fish is heading toward.
    /// </summary>
    private int PointIndex = 0;

    private Transform MyTransform;
    [HideInInspector]
    public bool IsCanMove;
    /// <summary>
    /// Becomes true on the first frame the fish is within the removal margin; until then an
    /// off-screen fish is kept, except in GameState_Jiesuan.
    /// </summary>
    [HideInInspector]
    public bool IsCanSeen;
    /// <summary>
    /// Recomputed every frame from the screen rectangle; setting IsDead clears it.
    /// </summary>
    [HideInInspector]
    public bool IsCanHit;
    //是否为必须播放声音的鱼
    public bool ISPlayBgAuodio = false;
    [HideInInspector]
    public uint FishStopID;
    private bool _IsDead;
    /// <summary>
    /// Makes the fade start only once, whether DestroyFishTime or the wave triggers it.
    /// </summary>
    private bool WaveGo;

    public UISprite[] UISprite_Fishs;
    public UISprite[] UISprite_Shadows;
    public UIWidget UISprite_Attachment;
    public UISprite UISprite_FishDead;
    public GameObject MyChildObj;

    [HideInInspector]
    public GameObject GroupFish1;
    public GameObject[] GroupFish2s;

    public Transform Parent_GroupFish1;
    public Transform[] Parent_GroupFish2s;
    public UILabel UILbl_Num;

    /// <summary>
    /// Squared distance to the target point on the previous frame; SetMoveData sets it very large
    /// so the first comparison never counts as passing the point.
    /// </summary>
    private float OldMagnitude;
    public bool IsShake = false;

    private int HalfFishSize;

    /// <summary>
    /// Countdown set elsewhere; the fade begins when 0.15 seconds or less remain.
    /// </summary>
    [HideInInspector]
    public float DestroyFishTime;

    [HideInInspector]
    public byte GroupFishKind;

    public float GroupFishScale = 1f;
    public float TargetFishScale = 1f;

    private TweenAlpha Tween_Alpha;

    private bool IsCannotDown;

    [HideInInspector]
    public bool isYuZhenYu;

    /// <summary>
    /// False while held by YuZhenUnReady; Update then does nothing.
    /// </summary>
    [HideInInspector]
    public bool isReadyInYuZhen = true;

    private float _speedRate;

    void Awake()
    {
        Tween_Alpha = GetComponent<TweenAlpha>();

        // Movement is scaled by half the screen height. Example: with a half height of 360 and
        // MoveSpeed 0.5, one second moves 180 units before the Speed scaling.
        _speedRate = GameManager_40000112.Instance.ResolutionHeightHalf;
    }
    /// <summary>
    /// Sets the fish layer.
    /// </summary>
    /// <param name="Layout">Layout.</param>
    public void SetFishLayer(int Layout)
    {
        // The body sits one depth above the shadows so it draws over them.
        MyChildObj.GetComponent<UISprite>().depth = Layout + 1;

        //设置影子图层
        foreach (var t in UISprite_Shadows)
        {
            t.depth = Layout;
        }
    }
    /// <summary>
    /// 设置鱼的数字
    /// </summary>
    /// <param name="num"></param>
    public void SetLabelNumText(int num)
    {
        if (UILbl_Num)
        {
            // Pads to three digits: 7 shows as 007, and 1234 stays 1234.
            UILbl_Num.text = num.ToString("000");
        }
    }

    /// <summary>
    /// 鱼窗体点击
    /// </summary>
    /// <param name="isPress"></param>
    void OnPress(bool isPress)
    {
        //鱼被点击
        if (GameUIManager_40000112.Instance.IsCanLockFish && isPress == true)
        {
            // A press on a hittable fish that is not already the player's target sends a lock and
            // starts a delayed fire; pressing the current target fires at once. Presses in
            // GameState_Jiesuan or on unhittable fish do nothing.
            if (GameManager_40000112.Instance.CurrentGameState != GameState.GameState_Jiesuan)
            {
                if (IsCanHit)
                {
                    //不是当前自己选中的目标鱼
                    if (!this.Equals(GameUIManager_40000112.Instance.MyPlayerGroup.FollowTargetFish))
                    {
                        //锁鱼
                        GameUIManager_40000112.Instance.Send_LockFish(true, FishData.dwFishID, this);

                        //选中这条鱼，并自动打鱼
                        StartCoroutine("LockFishAndShoop");
                    }
                    else
                    {
                        //开炮
                        if (!GameUIManager_40000112.Instance.IsAutoShot)
                        {
                            GameUIManager_40000112.Instance.IsPressMouse = isPress;
                        }
                    }
                }
            }
        }
        else
        {
            // Reached on every release, and on presses while locking is off. It cancels any
            // pending delayed fire and copies the press state to IsPressMouse unless auto-shot is
            // on.
            StopCoroutine("LockFishAndShoop");
            //开炮
            if (!GameUIManager_40000112.Instance.IsAutoShot)
            {
                GameUIManager_40000112.Instance.IsPressMouse = isPress;
            }
        }
    }


    IEnumerator LockFishAndShoop()
    {
        // The short delay lets a quick release, which stops this coroutine by name, cancel the
        // fire.
        yield return new WaitForSeconds(0.2f);

        if (!GameUIManager_40000112.Instance.IsAutoShot)
        {
            GameUIManager_40000112.Instance.IsPressMouse = true;
        }

    }

    /// <summary>
    /// Inits the move data.
    /// </summary>
    public void InitMoveData()
    {
        // Flags are reset here; the collider is re-enabled because the IsDead setter disables it.
        MyTransform = transform;
        PointIndex = 0;
        SetMoveData();
        // The fish starts already facing its first path segment.
        float rotateAngle = GetFishRotateAngle(MoveDirection, GameUIManager_40000112.Instance.Parent_FirstUI);
        MyTransform.localEulerAngles = new Vector3(rotateAngle, 90f, 0f);
        IsCanSeen = false;
        HalfFishSize = GetHalfFishSize();

        WaveGo = false;
        IsCanMove = true;
        // Stays false until the first Update finds the fish inside the screen rectangle.
        IsCanHit = false;

        _IsDead = false;
        GetComponent<Collider>().enabled = true;

        if (IsSpecailFish(FishData.btFishKind))
        {
            //是鱼王或者定屏炸弹不让掉帧旋转
            IsCannotDown = true;
        }
    }

    /// <summary>
    /// Determines whether this instance is specail fish the specified fishKind.
    /// </summary>
    /// <returns><c>true</c> if this instance is specail fish the specified fishKind; otherwise, <c>false</c>.</returns>
    /// <param name="fishKind">Fish kind.</param>
    public bool IsSpecailFish(int fishKind)
    {
        return false;
    }

    /// <summary>
    /// 设置鱼的层级
    /// </summary>
    /// <param name="depth"></param>
    public void SetFishDepth(int depth)
    {
        //特效鱼鱼群鱼召唤出来的鱼
        for (byte i = 0; i < UISprite_Fishs.Length; i++)
        {
            if (i == 0 && Parent_GroupFish1 != null)
            {
                // Body sprites sit one below depth, the dead sprite at depth, shadows two below
                // and the attachment one above; for depth 10 that gives 9, 10, 8 and 11.
                UISprite_Fishs[i].depth = depth - 1;
            }
            else
            {
                if (UISprite_Fishs[i] == null)
                {
                    UnityEngine.Debug.LogError("fishGameObject:" + gameObject.name);
                }
                UISprite_Fishs[i].depth = depth - 1;
            }
        }

        //鱼死亡或显示结算
        if (UISprite_FishDead != null)
        {
            UISprite_FishDead.depth = depth;
        }

        //鱼影子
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

            // Shadows are hidden unless GameSet.QualityLevel is 2; ShowOrHideShadow can switch
            // them back on.
            if (GameSet.QualityLevel != 2)
            {
                UISprite_Shadows[i].gameObject.SetActive(false);
            }
        }

        if (UISprite_Attachment)
        {
            UISprite_Attachment.depth = depth + 1;
        }
    }
    /// <summary>
    /// Shows the or hide shadow.
    /// </summary>
    /// <param name="isShow">If set to <c>true</c> is show.</param>
    public void ShowOrHideShadow(bool isShow)
    {
        for (byte i = 0; i < UISprite_Shadows.Length; i++)
        {
            UISprite_Shadows[i].gameObject.SetActive(isShow);
        }
    }

    /// <summary>
    /// 设置鱼群鱼的大小
    /// </summary>
    public void SetGroupFishScale()
    {
        transform.localScale = new Vector3(1f, GroupFishScale, GroupFishScale);
    }


    /// <summary>
    /// 设置召唤出来渔的大小
    /// </summary>
    public void SetTargetFishScale()
    {
        transform.localScale = new Vector3(1f, TargetFishScale, TargetFishScale);
    }

    /// <summary>
    /// Gets the fish local position.
    /// </summary>
    /// <returns>The fish local position.</returns>
    public Vector3 GetFishLocalPosition()
    {
        if (MyTransform != null)
        {
            // Uses Parent_FirstUI's space, the same space used for the screen bounds here and for
            // homing bullets. Before InitMoveData caches MyTransform, the plain transform is used.
            return GameUIManager_40000112.Instance.Parent_FirstUI.InverseTransformPoint(MyTransform.position);
        }

        return GameUIManager_40000112.Instance.Parent_FirstUI.InverseTransformPoint(transform.position);
    }

    /// <summary>
    /// Sets the color of the red.
    /// </summary>
    public void SetRedFish()
    {
        UISprite_Fishs[0].color = new Color(255, 0, 0);
    }

    /// <summary>
    /// Sets the move data.
    /// </summary>
    private void SetMoveData()
    {
        // Direction runs from the current point to the next, while speed and stop time come from
        // the current point. Example: points (0,0) then (0,100) give direction (0,1).
        MoveDirection = (FishPointList[PointIndex + 1].MovePoint - FishPointList[PointIndex].MovePoint).normalized;
        MoveSpeed = FishPointList[PointIndex].MoveSpeed;
        StopTime = FishPointList[PointIndex].StopTime;
        PointIndex += 1;

        // The huge start value makes the next passing test in Update fail, so the fish is not
        // advanced twice in a row.
        OldMagnitude = 900000000;
    }

    /// <summary>
    /// Gets the fish rotate angle.
    /// </summary>
    /// <returns>The fish rotate angle.</returns>
    /// <param name="moveDirection">Move direction.</param>
    /// <param name="parentTrans">Parent trans.</param>
    public float GetFishRotateAngle(Vector3 moveDirection, Transform parentTrans)
    {
        float rotateAngle = Vector3.Angle(moveDirection, parentTrans.InverseTransformDirection(UnityEngine.Vector3.right));
        float deleAngle = Vector3.Angle(moveDirection, parentTrans.InverseTransformDirection(UnityEngine.Vector3.up));

        // Angle from the parent's right axis, negated within 90 degrees of its up axis: along up
        // gives -90, along down +90, along right 0.
        if(deleAngle < 90)
		{
			rotateAngle = -rotateAngle;
		}
        return rotateAngle;
    }
    public bool IsDead
    {
        get { return _IsDead; }
        set
        {
            _IsDead = value;
            // Only the true case acts: the collider is disabled and IsCanHit cleared, so bullets
            // and the eating fish ignore it. Setting false undoes neither.
            if (_IsDead)
            {
                if (GetComponent<Collider>() == null)
                {
                    UnityEngine.Debug.LogError("  collider == null");
                }
                GetComponent<Collider>().enabled = false;

                IsCanHit = false;
            }
        }
    }

    /// <summary>
    /// 获取鱼的一半大小
    /// </summary>
    /// <returns>The half fish size.</returns>
    private int GetHalfFishSize()
    {
        // Kinds are counted from 1: kind 3 reads entry 2, and a width of 120 gives 60.
        return GameManager_40000112.Instance.ConfigData.fishTypeBaseMul[FishData.btFishKind - 1].nFishWidth / 2;
    }

    private void AppearAfterDestroy()
    {
        GameUIManager_40000112.Instance.DestroyFish(this, 10f);
    }

    void Update()
    {
        // While held, nothing below runs, including movement and the bounds checks.
        if (!isReadyInYuZhen)
        {
            return;
        }

        if (gameObject)
        {
            // The layer is reassigned every frame; kind 20 goes on FishCollider, which bullets
            // accept but the eating fish ignores.
            if (FishData.btFishKind == 20)
            {
                gameObject.layer = LayerMask.NameToLayer("FishCollider");
            }
            else
            {
                gameObject.layer = LayerMask.NameToLayer("Fish");
            }
        }

        //电击定屏炸弹打光了屏幕里 需要销毁的鱼
        if (DestroyFishTime > 0)
        {
            // This countdown runs before the death check, so a dead fish still fades.
            DestroyFishTime -= Time.deltaTime;
            //鱼被波纹撞到
            if (DestroyFishTime <= 0.15f && !WaveGo)
            {
                WaveGo = true;
                if (Tween_Alpha != null)
                {
                    Tween_Alpha.enabled = true;
                }
            }
        }

        // A dead fish is held in place; none of the checks below run.
        if (_IsDead)
        {
            return;
        }


        var pos = GetFishLocalPosition();

        //结算 还有波纹没撞到 先隐藏鱼
        if (GameManager_40000112.Instance.CurrentGameState == GameState.GameState_Jiesuan)
        {
            //鱼已经被软氏波纹撞 || 鱼已经不存在
            if (pos.x >= GameUIManager_40000112.Instance.Trans_WaterWave.localPosition.x && !WaveGo)
            {
                // Once the fish's x reaches the wave's local x, it fades, loses its collider and
                // is handed off for removal 0.7 seconds later; WaveGo stops this from repeating.
                if (Tween_Alpha != null)
                {
                    Tween_Alpha.enabled = true;
                }

                GetComponent<Collider>().enabled = false;
                WaveGo = true;
                Invoke("AppearAfterDestroy", 0.7f);
            }
        }

        // While a freeze is active for this fish's FishStopID, bounds, stop time and movement are
        // all skipped, so IsCanHit keeps its last value.
        if ((GameUIManager_40000112.Instance.FishStopTime > 0f && FishStopID == GameUIManager_40000112.Instance.FishStopID))
        {
            return;
        }

        #region 判定鱼是否在碰撞区范围内
        if (pos.x > GameManager_40000112.Instance.ResolutionWidthHalf
            || pos.x < -GameManager_40000112.Instance.ResolutionWidthHalf
            || pos.y > GameManager_40000112.Instance.ResolutionHeightHalf
            || pos.y < -GameManager_40000112.Instance.ResolutionHeightHalf)
        {
            // Leaving the screen rectangle drops the local player's lock on this fish.
            if (this.Equals(GameUIManager_40000112.Instance.MyPlayerGroup.FollowTargetFish))
            {
                //取消锁定
                GameUIManager_40000112.Instance.Send_LockFish(false, FishData.dwFishID, null);
            }

            IsCanHit = false;
        }
        else
        {
            IsCanHit = true;
        }

        //超出范围一定距离，可以销毁这条鱼(只要鱼出现过一次)
        if (pos.x > GameManager_40000112.Instance.ResolutionWidthHalf + HalfFishSize + 40
            || pos.x < -(GameManager_40000112.Instance.ResolutionWidthHalf + HalfFishSize + 40)
            || pos.y > GameManager_40000112.Instance.ResolutionHeightHalf + HalfFishSize + 40
            || pos.y < -(GameManager_40000112.Instance.ResolutionHeightHalf + HalfFishSize + 40))
        {
            // The margin is half the fish width plus 40. Example: with a half width of 640 and a
            // fish 120 wide, removal happens beyond x 740 or below -740.
            if (IsCanSeen)
            {
                GameUIManager_40000112.Instance.DestroyFish(this, 0f);
                return;
            }
            else
            {
                if (GameManager_40000112.Instance.CurrentGameState == GameState.GameState_Jiesuan)
                {
                    GameUIManager_40000112.Instance.DestroyFish(this, 0f);
                    return;
                }
            }
        }
        else if (!IsCanSeen)
        {
            IsCanSeen = true;
        }
        #endregion

        //停留时间，可能是固定形状
        if (StopTime > 0)
        {
            // Stop time is spent before the IsCanMove check and holds the fish still.
            StopTime -= Time.deltaTime;
            return;
        }

        if (!IsCanMove)
        {
            return;
        }

        //判断鱼是否在运行中又超过当前点
        var temp = (MyTransform.localPosition - FishPointList[PointIndex].MovePoint).sqrMagnitude;

        // The squared distance shrinks while the fish approaches the point and grows once it has
        // passed; the first growth advances to the next segment. Example: 25, 9, 4, then 16
        // triggers it. At the last point the fish keeps its direction.
        if (OldMagnitude - temp < 0f && PointIndex < FishPointList.Count - 1)
        {
            //指向下一个运行点
            SetMoveData();
        }
        else
        {
            OldMagnitude = temp;
        }

        // Blending toward the path direction by frame time times 4 smooths turns: at 60 frames a
        // second, about 7 percent of the gap closes each frame.
        Vector3 normalVec = Vector3.Lerp(MyTransform.TransformDirection(Vector3.forward), MoveDirection, Time.deltaTime * 4f);

        //根据坐标系的拉伸 来计算速度方向
        Vector3 moveV3 = new Vector3(normalVec.x * GameUIManager_40000112.Instance.Speed.x, normalVec.y * GameUIManager_40000112.Instance.Speed.y, normalVec.z);

        // Each axis is scaled by Speed, and _speedRate is the common factor.
        MyTransform.localPosition += Time.deltaTime * MoveSpeed * moveV3 * _speedRate;


        //设置鱼朝向
        float rotateAngle = GetFishRotateAngle(normalVec, GameUIManager_40000112.Instance.Parent_FirstUI);
        MyTransform.localEulerAngles = new Vector3(rotateAngle, 90f, 0f);

        //掉帧转换到0的时候，不用设置成0
        if (IsCannotDown)
        {
            if (MyTransform.localEulerAngles.z != 0 && FishData.btFishKind != 20)
            {
                MyTransform.localEulerAngles = new Vector3(MyTransform.localEulerAngles.x, MyTransform.localEulerAngles.y, 0);
            }
        }
    }

    public IEnumerator YuZhenStartWait(float waitTime)
    {
        // Must be run with StartCoroutine; the fish is hidden and Update is halted for waitTime
        // seconds.
        YuZhenUnReady();
        yield return new WaitForSeconds(waitTime);
        YuZhenReady();
    }

    public void YuZhenUnReady()
    {
        UIRect uiRect = GetComponentInChildren<UIRect>();
        if (uiRect != null)
        {
            uiRect.alpha = 0f;
        }
        else
        {
            // Without a UIRect, the fish is moved far to the left instead of being made
            // transparent.
            transform.localPosition = new Vector3(-2000, 0f, 500);
        }
        isReadyInYuZhen = false;
    }


    public void YuZhenReady()
    {
        UIRect uiRect = GetComponentInChildren<UIRect>();
        if (uiRect != null)
        {
            uiRect.alpha = 1f;
        }
        else
        {
            // Without a UIRect, the fish jumps back to the first path point; with one, it stays
            // put and only becomes visible.
            transform.localPosition = FishPointList[0].MovePoint;
        }
        isReadyInYuZhen = true;

        for (byte i = 0; i < UISprite_Fishs.Length; i++)
        {
            // Sprite and shadow animations restart from the beginning so they play in step after
            // the hold.
            UISpriteAnimation temp = UISprite_Fishs[i].gameObject.GetComponent<UISpriteAnimation>();
            if (temp)
            {
                temp.ResetToBeginning();
            }
        }
        for (byte i = 0; i < UISprite_Shadows.Length; i++)
        {
            UISpriteAnimation temp = UISprite_Shadows[i].gameObject.GetComponent<UISpriteAnimation>();
            if (temp)
            {
                temp.ResetToBeginning();
            }
        }
    }
}
}
