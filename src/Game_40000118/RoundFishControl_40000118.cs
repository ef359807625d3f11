/*
 * Turns a ring of fish around this transform for RotateTime seconds and then sends them off in
 * straight lines. After InitData, Update waits until MyFishList holds the expected count and then
 * calls MakeStart. After InitDataOnly, the caller must call MakeStart itself. During rotation,
 * fish can appear one every 0.2 seconds. Afterwards they leave either all at once through
 * ChangeFishParent, or one by one through FishLeaveOne each time the ring turns one angle step,
 * and the ring object is destroyed at the end.
 */
using UnityEngine;
using System.Collections.Generic;
using Game_Fish;
using System.Collections;

namespace Game_40000118
{
public class RoundFishControl_40000118 : MonoBehaviour
{
    public float RotateTime;

    public float RotateSpeed;

    public float LeaveSpeed;

    /// <summary>
    /// Filled from outside; list order sets the order in which fish appear and leave.
    /// </summary>
    public List<Fish_40000118> MyFishList = new List<Fish_40000118>();

    public Vector3 RotateDirection;

    private bool _canStartMove = false;

    private Transform MyTransform;

    private bool _isStart;

    /// <summary>
    /// 控制间隔时间.
    /// </summary>
    private float _intervalTime;

    /// <summary>
    /// 当前在操作的Fish.
    /// </summary>
    private int _curIndex;

    /// <summary>
    /// 总列表.
    /// </summary>
    private int _totalCount;

    /// <summary>
    /// 显示个数
    /// </summary>
    private int _showCount;

    /// <summary>
    /// 是否组成圆出现.
    /// </summary>
    private bool _isAppearOneByOne;

    /// <summary>
    /// 是否判断鱼都创建成功了.
    /// </summary>
    private bool _isJudgeFishCreateComplete;
    /// <summary>
    /// 鱼列表达到多少可以启动.
    /// </summary>
    private int _fishListEnoughCount;

    /// <summary>
    /// 角度.
    /// </summary>
    private float _angleInterval;

    /// <summary>
    /// 剩余角度.
    /// </summary>
    private float _angleIntervalRest;

    /// <summary>
    /// 是否是一起离开.
    /// </summary>
    private bool _isLeaveTogather = true;

    /// <summary>
    /// 当前离开的顺序.
    /// </summary>
    private int _curLeaveIndex;

    /// <summary>
    /// 已经离开总数.
    /// </summary>
    private int _leaveTotal;
    
    /// <summary>
    /// Real-time moment MakeStart ran, which Update measures RotateTime against.
    /// </summary>
    private float start_rotate_time;

    /// <summary>
    /// 设置动画时间.
    /// </summary>
    public void SetRotateTime(float _time)
    {
        // Update compares RotateTime against elapsed time every frame, so changing it during
        // rotation shortens or extends the current rotation.
        RotateTime = _time;
    }

    void Start()
    {

    }
    /// <summary>
    /// 初始化数据.
    /// </summary>
    public void InitData(float rotateTime, float rotateSpeed, float leaveSpeed,
        Vector3 rotateDirection, int startIndex, int listCount, int leaveIndex)
    {
        RotateTime = rotateTime;
        RotateSpeed = rotateSpeed;
        LeaveSpeed = leaveSpeed;
        RotateDirection = rotateDirection;
        MyTransform = transform;
        // A startIndex of 0 shows every fish at once. Otherwise it is the 1-based position of the
        // first fish to appear, stored as a 0-based index.
        _isAppearOneByOne = startIndex == 0 ? false : true;
        _curIndex = startIndex - 1;
        _fishListEnoughCount = listCount;
        // Makes Update wait for the list to reach listCount before anything else runs.
        _isJudgeFishCreateComplete = true;
        // leaveIndex follows the same rule: 0 means all fish leave together, otherwise it is the
        // 1-based first fish to leave.
        _isLeaveTogather = leaveIndex == 0 ? true : false;
        _curLeaveIndex = leaveIndex - 1;
        _leaveTotal = 0;
    }

    /// <summary>
    /// Sets neither the list-size wait nor its count, so MakeStart has to be called directly.
    /// </summary>
    public void InitDataOnly(float rotateTime, float rotateSpeed, float leaveSpeed,
        Vector3 rotateDirection, int startIndex, int leaveIndex)
    {
        RotateTime = rotateTime;
        RotateSpeed = rotateSpeed;
        LeaveSpeed = leaveSpeed;
        RotateDirection = rotateDirection;
        MyTransform = transform;
        _isAppearOneByOne = startIndex == 0 ? false : true;
        _curIndex = startIndex - 1;
        _isLeaveTogather = leaveIndex == 0 ? true : false;
        _curLeaveIndex = leaveIndex - 1;
        _leaveTotal = 0;
    }

    /// <summary>
    /// 开始移动.
    /// </summary>
    public void MakeStart()
    {
        _canStartMove = true;
        // The count is taken here; all later indexing and the angle step use this snapshot.
        _totalCount = MyFishList.Count;

        for (int i = 0; i < _totalCount; i++)
        {
            Fish_40000118 tmpFish = MyFishList[i];
            if (tmpFish)
            {
                tmpFish.YuZhenReady();
                // When fish appear one by one, every fish starts hidden and Update reveals them in
                // turn.
                if (_isAppearOneByOne)
                {
                    tmpFish.gameObject.SetActive(false);
                }
                else
                {
                    tmpFish.gameObject.SetActive(true);
                }
            }
        }

        // The ring turns this much between departures: 12 fish give 30 degrees.
        _angleInterval = 360f/_totalCount;
        // Zero means the first fish leaves on the first frame of the leaving phase.
        _angleIntervalRest = 0;

        _showCount = 0;
        _intervalTime = 0f;
        start_rotate_time = Time.realtimeSinceStartup;
    }

    void Update()
    {
        if (_isJudgeFishCreateComplete)
        {
            // MakeStart runs exactly once; the flag is cleared right after so this check stops.
            if (MyFishList.Count >= _fishListEnoughCount)
            {
                MakeStart();
                _isJudgeFishCreateComplete = false;
            }
            return;
        }

        if (_canStartMove)
        {
            float passTime =Time.realtimeSinceStartup - start_rotate_time;
            // Rotation phase, which lasts while the elapsed real time is under RotateTime.
            if (RotateTime > passTime)
            {
                MyTransform.Rotate(RotateDirection * Time.deltaTime * RotateSpeed);
                if (_isAppearOneByOne && _showCount < _totalCount)
                {
                    if (_intervalTime <= 0)
                    {
                        // A missing or dead fish stays hidden, but it still uses up its reveal
                        // slot and its 0.2-second interval.
                        Fish_40000118 tmpFish = MyFishList[_curIndex];
                        if (tmpFish && !tmpFish.IsDead)
                        {
                            tmpFish.gameObject.SetActive(true);
                        }
                        // A positive z rotation walks the index downward with wrap-around. For
                        // example, with 8 fish and startIndex 1, the order is 0, 7, 6 and so on;
                        // otherwise it runs upward.
                        if (RotateDirection.z > 0)
                        {
                            _curIndex--;
                            _curIndex = _curIndex < 0 ? _totalCount - 1 : _curIndex;
                        }
                        else
                        {
                            _curIndex++;
                            _curIndex = _curIndex >= _totalCount ? 0 : _curIndex;
                        }
                        _showCount++;
                        _intervalTime = 0.2f;
                    }
                    else
                    {
                        _intervalTime -= Time.deltaTime;
                    }
                }
            }
            else
            {
                if (!_isLeaveTogather)
                {
                    // Each time the remaining angle reaches zero, one fish leaves and the budget
                    // resets to a full angle step.
                    if (_angleIntervalRest <= 0)
                    {
                        FishLeaveOne();
                        _angleIntervalRest = _angleInterval;
                    }
                    if (_leaveTotal < _totalCount)
                    {
                        Vector3 tmpDirection = RotateDirection*Time.deltaTime*RotateSpeed;
                        float tmpStep = Mathf.Abs(tmpDirection.z);
                        // Clamps the step so the ring stops exactly at the next departure angle.
                        // With a 30-degree step, 5 degrees left and an 8-degree frame step, the
                        // ring turns 5 degrees and a fish leaves on the next frame.
                        if (tmpStep > _angleIntervalRest)
                        {
                            tmpDirection.z = Mathf.Sign(tmpDirection.z) * _angleIntervalRest;
                            _angleIntervalRest = 0;
                        }
                        else
                        {
                            _angleIntervalRest -= tmpStep;
                        }
                        MyTransform.Rotate(tmpDirection);
                    }
                    else
                    {
                        // Once every slot has been counted as left, the ring object is removed.
                        Destroy(gameObject);
                    }
                }
                else
                {
                    // Stops further Update work so all fish are released only once.
                    _canStartMove = false;
                    StartCoroutine(ChangeFishParent());
                }
            }
        }
    }

    private void FishLeaveOne()
    {
        if(_curLeaveIndex >= _totalCount || MyFishList.Count<=0)
        {
            return;
        }
        Fish_40000118 tmpFish = MyFishList[_curLeaveIndex];
        // The index advances before dead fish are skipped, so every slot counts toward _leaveTotal
        // and the leaving phase can finish.
        if (RotateDirection.z > 0)
        {
            _curLeaveIndex--;
            _curLeaveIndex = _curLeaveIndex < 0 ? _totalCount - 1 : _curLeaveIndex;
        }
        else
        {
            _curLeaveIndex++;
            _curLeaveIndex = _curLeaveIndex >= _totalCount ? 0 : _curLeaveIndex;
        }

        _leaveTotal++;

        if (tmpFish == null || tmpFish.IsDead)
        {
            return;
        }
        // Tilts the fish 90 degrees about the world x axis, with the sign chosen by the ring's
        // rotation direction.
        int iconDirect = 90;
        if (RotateDirection.z > 0)
        {
            iconDirect = -90;
        }
        tmpFish.transform.Rotate(new Vector3(iconDirect, 0, 0), Space.World); 

        // Reparenting keeps the fish's world pose but stops it turning with the ring.
        tmpFish.transform.parent = GameUIManager_40000118.Instance.Parent_Fish;
        //处理成直线飞出去的效果;
        List<FishPoint> _tmpFishPointList = new List<FishPoint>();
        FishPoint _tmpFishPoint = new FishPoint();
        
        {
        
        _tmpFishPoint.MovePoint = tmpFish.transform.localPosition;
        _tmpFishPoint.MoveSpeed = LeaveSpeed;
        _tmpFishPointList.Add(_tmpFishPoint);

        FishPoint _tmpFishPoint2 = new FishPoint();
        _tmpFishPoint2.MoveSpeed = LeaveSpeed;

        // Converts the fish's world forward direction into the local space of the ring's parent.
        Vector3 forwordDirct =
            MyTransform.parent.InverseTransformDirection(
                tmpFish.transform.TransformDirection(Vector3.forward));
        // Gives a two-point path from the fish's current spot to 10 units along that direction, so
        // it flies off in a straight line at LeaveSpeed.
        _tmpFishPoint2.MovePoint = tmpFish.transform.localPosition + (forwordDirct * 10);
        _tmpFishPointList.Add(_tmpFishPoint2);

        tmpFish.FishPointList = _tmpFishPointList;
        // The fish starts moving along the path just assigned.
        tmpFish.InitMoveData();
        }
    }


    /// <summary>
    /// 修改父节点.
    /// </summary>
    /// <returns></returns>
    private IEnumerator ChangeFishParent()
    {
        // Gives every living fish the same straight two-point exit path that FishLeaveOne builds,
        // all in the same frame.
        for (int i = 0; i < MyFishList.Count; i++)
        {
            Fish_40000118 tmpFish = MyFishList[i];
            if (tmpFish == null || tmpFish.IsDead)
            {
                continue;
            }
            
            tmpFish.transform.parent = GameUIManager_40000118.Instance.Parent_Fish;
            //处理成直线飞出去的效果;
            List<FishPoint> _tmpFishPointList = new List<FishPoint>();
            FishPoint _tmpFishPoint = new FishPoint();
            
                _tmpFishPoint.MovePoint = tmpFish.transform.localPosition;
                _tmpFishPoint.MoveSpeed = LeaveSpeed;
                _tmpFishPointList.Add(_tmpFishPoint);

                FishPoint _tmpFishPoint2 = new FishPoint();
                _tmpFishPoint2.MoveSpeed = LeaveSpeed;

                Vector3 forwordDirct =
                    MyTransform.parent.InverseTransformDirection(
                        tmpFish.transform.TransformDirection(Vector3.forward));
                _tmpFishPoint2.MovePoint = tmpFish.transform.localPosition + (forwordDirct*10);
                _tmpFishPointList.Add(_tmpFishPoint2);

                tmpFish.FishPointList = _tmpFishPointList;
                tmpFish.InitMoveData();
            }
        // Waits half a second before removing the now-empty ring object.
        yield return new WaitForSeconds(0.5f);
        Destroy(gameObject);
    }
}
}
