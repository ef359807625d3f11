/*
 * Rolls a label's number up toward a target by a fixed step each frame. Add and the single-value
 * Show set one target, while the staged Show runs a chain of segments, each with its own step.
 * When a target is reached the value is clamped and the optional scale tween plays. The tween's
 * end, or an immediate call when there is no tween, loads the next segment, and the end callback
 * runs after the last one.
 */
using UnityEngine;

namespace Game_42000116
{
    /// <summary>
    /// 金币数值的动态变化
    /// </summary>
    public class LabelNumDynamicChange_42000116 : MonoBehaviour
    {
        /// <summary>
        /// 文本
        /// </summary>
        private UILabel _numTxt;

        /// <summary>
        /// 缩放
        /// </summary>
        private TweenScale _numTS;

        /// <summary>
        /// 改变的总和
        /// </summary>
        private int[] _numList;

        /// <summary>
        /// 升级时递增的偏移值
        /// </summary>
        private int[] _offsetList;

        /// <summary>
        /// 当前下标
        /// </summary>
        private int _index;

        /// <summary>
        /// 递增的偏移值
        /// </summary>
        private int _curOffset = 1;

        /// <summary>
        /// 当前值
        /// </summary>
        private int _curNum;

        /// <summary>
        /// 目标值
        /// </summary>
        private int _targetNum;

        /// <summary>
        /// 是否可以开始计数
        /// </summary>
        private bool _isCanChange = false;

        /// <summary>
        /// 数值变化回调函数
        /// </summary>
        public delegate void LabelNumChangeEnd();

        /// <summary>
        /// 金币数值改变完成回调
        /// </summary>
        private LabelNumChangeEnd _endCallBack;

        /// <summary>
        /// 是否为自己的分数变化
        /// </summary>
        bool _isMine;

        /// <summary>
        /// 当前数字变化音效系统分配的编号
        /// </summary>
        int _musicIndex = 0;

        // Use this for initialization
        void Start()
        {
            // Components are fetched here, so a staged Show made before Start only stores the
            // values, and Start then writes the starting number.
            _numTxt = this.GetComponent<UILabel>();
            _numTS = this.GetComponent<TweenScale>();
            _numTxt.text = _curNum.ToString();
            if (_numTS)
            {
                // The end of the scale tween is what moves on to the next segment.
                _numTS.SetOnFinished(new EventDelegate.Callback(ScaleEnd));
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (!_isCanChange)
            {
                return;
            }

            if (_isMine)
            {
                // -1 means no rolling sound. The staged Show sets it, so the owner's first
                // counting frame starts the sound.
                if (_musicIndex == -1)
                {
                    _musicIndex = AudioManager_42000116.Instance.PlayNumDynamicChange();
                }
            }

            // Values only climb, so a target below the current value is taken at once.
            if (_curNum >= _targetNum)
            {
                _curNum = _targetNum;
                _isCanChange = false;
                if (_numTS)
                {
                    _numTS.ResetToBeginning();
                    _numTS.enabled = true;
                    if (_isMine)
                    {
                        if (_musicIndex != -1)
                        {
                            // Each finished segment plays the closing sound and resets the index
                            // to -1, so the next segment starts a new rolling sound.
                            AudioManager_42000116.Instance.PlayNumChangeUp(_musicIndex);
                            _musicIndex = -1;
                        }
                    }
                }
                else
                {
                    ScaleEnd();
                }
            }
            else
            {
                // The last step can pass the target. For example, 199 + 3 shows 202 for one frame
                // before the next frame clamps it to 200.
                _curNum += _curOffset;
            }

            _numTxt.text = _curNum.ToString();
        }

        /// <summary>
        /// 某种操作改变了金币增减
        /// </summary>
        /// <param name="score"></param>
        public void Add(int score)
        {
            // Targets add up: two Add(50) calls starting from 100 roll to 200 at the current step.
            _targetNum += score;
            _isCanChange = true;
        }

        /// <summary>
        /// 类似于Add
        /// 显示数值，如：300，则表示本次显示的最高值为300
        /// offset：偏移值决定我们显示数值的速度
        ///         如：2则表示每帧增加2，则在执行这段用时为 总数值/每帧增加的偏移量
        ///         比如：总数值为：30，每帧增加2个，则每帧数字范围为：2-4-6-8.....以此类推
        /// </summary>
        /// <param name="score"></param>
        public void Show(int score, int offset = -1)
        {
            _targetNum = score;
            // Passing -1 keeps the step that is already in use.
            if (offset != -1)
            {
                _curOffset = offset;
            }
            _isCanChange = true;
        }

        /// <summary>
        /// 显示数值递增变化
        /// 比如：当前参数：{100,200,500,1000,2000,5000,9999};{2,5,10,15,20,50}
        /// 则执行结果表示：当前金币值从100开始，直到200
        ///     金币值每帧偏移2(可理解为：播放动画时间或者增幅)，结束值为200
        ///     直到200，偏移值为5，结束索引为500
        ///     直到500，偏移值为10，结束索引为1000
        ///     直到1000，偏移值为15，结束索引为2000
        ///     直到2000，偏移值为20，结束索引为5000
        ///     直到5000，偏移值为50，结束索引为9999
        ///     直到9999，结束
        /// </summary>
        /// <param name="numList">变化的Num列表</param>
        /// <param name="offsetList">变化的偏移值列表</param>
        /// <param name="endCallBack">数值切换结束回调函数</param>
        public void Show(int[] numList, int[] offsetList,
            LabelNumChangeEnd endCallBack = null, bool isMine = false)
        {
            // There must be at least two values and exactly one step for each gap between them.
            if (numList.Length < 2 || (numList.Length != offsetList.Length + 1))
            {
                Debug.LogError("LabelNumDynamicChange_42000116.Show()参数不对");
                return;
            }

            this._numList = numList;
            this._offsetList = offsetList;
            this._endCallBack = endCallBack;

            this._index = 0;
            // Example: with {100,200,500} and {2,5}, the number starts at 100 and rolls by 2 to
            // 200 in 50 frames. It then rolls by 5 to 500 in 60 frames, and then the callback
            // runs.
            this._curNum = this._numList[_index];
            this._targetNum = this._numList[_index + 1];
            this._curOffset = _offsetList[_index];
            this._isCanChange = true;
            // _index now points to the step for the next segment, used once this one ends.
            _index++;

            if (_numTxt)
            {
                _numTxt.text = _curNum.ToString();
            }

            this._isMine = isMine;
            _musicIndex = -1;
        }

        /// <summary>
        /// 缩放结束
        /// </summary>
        void ScaleEnd()
        {
            // Without staged lists there is nothing to move on to.
            if (_numList == null || _offsetList == null)
            {
                return;
            }
            // Once all steps are used, the callback runs once and is cleared.
            if (_index >= _offsetList.Length)
            {
                if (_endCallBack != null)
                {
                    _endCallBack();
                }
                _endCallBack = null;
                return;
            }
            _curOffset = _offsetList[_index];
            _targetNum = _numList[_index + 1];
            _index++;
            _isCanChange = true;
        }
    }
}
