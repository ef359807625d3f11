/*
 * Drives a ring formation of fish that rotates as a group, optionally reveals its fish one by one,
 * and then releases them along straight two-point paths. InitData waits in Update until MyFishList
 * holds listCount fish and then calls MakeStart. InitDataOnly sets the same values without that
 * wait, so MakeStart has to be called from elsewhere. For RotateTime seconds the root spins. After
 * that, fish leave either all together or one per angular step. Each leaving fish is reparented
 * under GameUIManager_42000116's Parent_Fish, and the formation object destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game_Fish;

namespace Game_42000116
{
    public class RoundFishControl_42000116 : MonoBehaviour
    {
        public List<Fish_42000116> MyFishList = new List<Fish_42000116>();
        /// <summary>
        ///  旋转时间
        /// </summary>
        public float RotateTime;
        /// <summary>
        /// 旋转速度
        /// </summary>
        public float RotateSpeed;
        /// <summary>
        /// 消失时的速度
        /// </summary>
        public float LeaveSpeed;
        /// <summary>
        /// 旋转方向
        /// </summary>
        public Vector3 RotateDirection;
        /// <summary>
        /// Set only by MakeStart; until then Update neither rotates nor releases fish.
        /// </summary>
        bool _canStartMove = false;
        Transform MyTransform;

        /// <summary>
        /// Chosen by leaveIndex: 0 means all fish leave together, otherwise they leave one by one
        /// starting from fish leaveIndex - 1.
        /// </summary>
        bool _isLeaveTogather = true; //全体离开方式(否则逐个离开)
        bool _isStart = false;
        /// <summary>
        /// 间隔时间
        /// </summary>
        float _intervalTime;
        int _curIndex;//鱼下标
        int _totalCount;//鱼总数
        int _showCount;//已显示鱼数
        bool _isAppearOneByOne = false;//是否逐个显示
        /// <summary>
        /// While true, Update only waits for the fish list to fill and does nothing else.
        /// </summary>
        bool _isJudgeFishCreateComplete = false;
        int _fishListEnoughCount;

        /// <summary>
        /// Degrees of rotation between two one-by-one departures, and the part of that step still
        /// left to turn.
        /// </summary>
        float _angleInterval = 0;
        float _angleIntervalRest = 0;
        int _curLeaveIndex;//目前离开的鱼下标
        int _leaveTotal;//目前离开的鱼数

        /// <summary>
        /// Read from realtimeSinceStartup, so the rotate phase lasts RotateTime seconds of unscaled
        /// time.
        /// </summary>
        float start_rotate_time = 0;
        /// <summary>
        /// startIndex and leaveIndex are 1-based, with 0 meaning all at once. startIndex 3 reveals
        /// fish 2 first, and leaveIndex 1 releases fish 0 first.
        /// </summary>
        public void InitData(float rotateTime, float rotateSpeed, float leaveSpeed, Vector3 rotateDirection, int startIndex, int listCount,int leaveIndex)
        {
            RotateTime = rotateTime;
            RotateSpeed = rotateSpeed;
            LeaveSpeed = leaveSpeed;
            RotateDirection = rotateDirection;
            MyTransform = transform;
            _isAppearOneByOne = startIndex == 0 ? false : true;
            _curIndex = startIndex - 1;
            _fishListEnoughCount = listCount;
            _isJudgeFishCreateComplete = true;
            _isLeaveTogather = leaveIndex == 0 ? true : false;
            _curLeaveIndex = leaveIndex - 1;
            _leaveTotal = 0;
        }

        public void InitDataOnly(float rotateTime, float rotateSpeed, float leaveSpeed, Vector3 rotateDirection, int startIndex, int leaveIndex)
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


        void Start()
        {

        }

        /// <summary>
        /// Counts the fish and prepares each with YuZhenReady. In one-by-one mode every fish starts
        /// hidden, so it can be revealed later in order.
        /// </summary>
        public void MakeStart()
        {
            _canStartMove = true;

            Fish_42000116 tmpFish;
            _totalCount = MyFishList.Count;
            for (int i = 0; i < _totalCount; i++)
            {
                tmpFish = MyFishList[i];

                if (tmpFish)
                {
                    tmpFish.YuZhenReady();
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


            // One departure per equal share of a full turn: 12 fish give 30 degrees. An empty list
            // gives a float infinity rather than an exception.
            _angleInterval = 360.0f / _totalCount;
            _angleIntervalRest = 0;
            _showCount = 0;
            _intervalTime = 0;
            start_rotate_time = Time.realtimeSinceStartup;
        }


        void Update()
        {

            if (_isJudgeFishCreateComplete)
            {
                if (MyFishList.Count >= _fishListEnoughCount)
                {
                    MakeStart();
                    _isJudgeFishCreateComplete = false;
                }
                return;
            }

            if (_canStartMove)
            {
                float elapsedTime = Time.realtimeSinceStartup - start_rotate_time;
                if (RotateTime > elapsedTime)
                {
                    // The rotation amount uses scaled deltaTime, although the phase length is
                    // measured in real time.
                    MyTransform.Rotate(RotateDirection * Time.deltaTime * RotateSpeed,Space.World);

                    if (_isAppearOneByOne)
                    {
                        if (_showCount < _totalCount)
                        {
                            // Reveals the next fish every 0.2 s until _showCount reaches the
                            // total; fish already dead stay hidden.
                            if (_intervalTime <= 0)
                            {
                                var tmpFish = MyFishList[_curIndex];
                                if (tmpFish && !tmpFish.IsDead)
                                {
                                    tmpFish.gameObject.SetActive(true);
                                }
                                // Positive z rotation walks the index downward and wraps. With 8
                                // fish, index 0 steps to 7, so reveals follow the direction of
                                // spin.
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
                                _showCount += 1;
                                _intervalTime = 0.2f;
                            }
                            else
                            {
                                _intervalTime -= Time.deltaTime;
                            }
                        }
                    }
                }
                else
                {
                    if (!_isLeaveTogather)
                    {
                        //把鱼拿到一条直线上面运动
                        if (_angleIntervalRest <= 0)
                        {
                            // Releases a fish each time a full _angleInterval has been turned, so
                            // departures happen at the same point of the ring.
                            FishLeaveOne();
                            _angleIntervalRest = _angleInterval;
                        }

                        if (_leaveTotal < _totalCount)
                        {
                            var tmpEuler = RotateDirection * Time.deltaTime * RotateSpeed;

                            // Clamps the last frame of each step so the ring never turns past the
                            // next release angle. With a 30-degree interval and 4 degrees per
                            // frame, the remainder goes 30, 26 … 2, then the step is clamped to 2
                            // and the remainder reaches 0.
                            if (Mathf.Abs(tmpEuler.z) > _angleIntervalRest)
                            {
                                tmpEuler.z = Mathf.Sign(tmpEuler.z) * _angleIntervalRest;
                                _angleIntervalRest = 0;
                            }
                            else
                            {
                                _angleIntervalRest -= Mathf.Abs(tmpEuler.z);
                            }

                            MyTransform.Rotate(tmpEuler,Space.World);
                        }
                        else
                        {
                            //鱼都已经离开了。
                            Destroy(gameObject);
                        }
                    }
                    else
                    {
                        // Releases all remaining fish at once, then removes the formation after a
                        // short delay.
                        _canStartMove = false;
                        StartCoroutine(ChangeFishParent());
                    }
                }
            }
        }

        /// <summary>
        /// Advances the leave index and _leaveTotal before checking the fish, so dead or missing
        /// fish still count and Update's total is reached.
        /// </summary>
        void FishLeaveOne()
        {
            //鱼都已经离开了。
            if (_curLeaveIndex >= _totalCount || MyFishList.Count<=0)
            {
                return;
            }
            var tmpFish = MyFishList[_curLeaveIndex];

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

            // Turns the fish 90 degrees about its own x axis before it leaves, with the sign
            // following the ring's spin direction.
            int val = 90;
            if (RotateDirection.z > 0)
            {
                val = -90;
            }
            tmpFish.transform.Rotate(new Vector3(val, 0, 0),Space.Self);
            // After reparenting, localPosition is in Parent_Fish space, and the path's first point
            // is taken from it.
            tmpFish.transform.parent = GameUIManager_42000116.Instance.Parent_Fish;

            List<FishPoint> tmpFishPointList = new List<FishPoint>();
            FishPoint tmpFishPoint1 = new FishPoint();
            tmpFishPoint1.MovePoint = tmpFish.transform.localPosition;
            tmpFishPoint1.MoveSpeed = LeaveSpeed;
            FishPoint tmpFishPoint2 = new FishPoint();
            tmpFishPoint2.MoveSpeed = LeaveSpeed;
            // The forward direction is expressed in the formation parent's space. The second point
            // lies 10 units along it from the first, both moving at LeaveSpeed.
            var forwordDirct = MyTransform.parent.InverseTransformDirection(tmpFish.transform.TransformDirection(Vector3.forward));
           
            tmpFishPoint2.MovePoint = tmpFish.transform.localPosition + forwordDirct * 10;
            tmpFishPointList.Add(tmpFishPoint1);
            tmpFishPointList.Add(tmpFishPoint2);
            tmpFish.FishPointList = tmpFishPointList;
            // Replaces the fish's path and restarts its movement along the two new points.
            tmpFish.InitMoveData();

        }

        /// <summary>
        /// 把独立出来的鱼放到独立的父系里面去
        /// </summary>
        IEnumerator ChangeFishParent()
        {
            for (int i = 0; i < MyFishList.Count; i++)
            {
                var tmpFish = MyFishList[i];

                // Fish already dead or destroyed keep their current parent and get no path.
                if (tmpFish == null || tmpFish.IsDead)
                {
                    continue;
                }
                tmpFish.transform.parent = GameUIManager_42000116.Instance.Parent_Fish;
                List<FishPoint> tmpFishPointList = new List<FishPoint>();
                FishPoint tmpFishPoint1 = new FishPoint();
                tmpFishPoint1.MovePoint = tmpFish.transform.localPosition;
                tmpFishPoint1.MoveSpeed = LeaveSpeed;
                FishPoint tmpFishPoint2 = new FishPoint();
                tmpFishPoint2.MoveSpeed = LeaveSpeed;
                var forwordDirct = MyTransform.parent.InverseTransformDirection(tmpFish.transform.TransformDirection(Vector3.forward));
                tmpFishPoint2.MovePoint = tmpFish.transform.localPosition + forwordDirct * 10;
                tmpFishPointList.Add(tmpFishPoint1);
                tmpFishPointList.Add(tmpFishPoint2);
                tmpFish.FishPointList = tmpFishPointList;
                tmpFish.InitMoveData();
            }

            // Gives the released fish half a second before the formation object, and any fish
            // still under it, is destroyed.
            yield return new WaitForSeconds(0.5f);
            Destroy(gameObject);
        }
    }
}
