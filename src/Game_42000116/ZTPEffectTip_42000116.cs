/*
 * Shows the popup for a one-shot item with its rate, then counts down if no shot is fired in time.
 * Show records the start time. If tipShowTime seconds pass without HasShot, Update shows the
 * countdown label and chains its scale tween to CountDownTxtChange, which lowers the number by one
 * each time the tween ends. ShowScore later shows the score won and starts the fade three seconds
 * on.
 */
using UnityEngine;

namespace Game_42000116
{
    /// <summary>
    /// 追电玲死亡特效
    /// </summary>
    public class ZTPEffectTip_42000116 : MonoBehaviour
    {

        /// <summary>
        /// 赔率显示文本
        /// </summary>
        public UILabel baseRateTxt;

        /// <summary>
        /// 分数显示文本
        /// </summary>
        public UILabel scoreTxt;

        /// <summary>
        /// 10倍提示窗口自动消失时间
        /// </summary>
        public float tipShowTime = 5f;

        /// <summary>
        /// 倒计时
        /// </summary>
        public int countDownTime = 9;

        /// <summary>
        /// 倒计时文本
        /// </summary>
        public UILabel countDownTxt;

        /// <summary>
        /// 倒计时缩放
        /// </summary>
        public TweenScale countDownTS;

        /// <summary>
        /// 出现所特小标移动
        /// </summary>
        public TweenPosition logoTP;

        /// <summary>
        /// 分数文字隐藏
        /// </summary>
        public TweenAlpha scoreTA;

        /// <summary>
        /// 这个物体身上的TweenAlpha组件
        /// </summary>
        public TweenAlpha thisTA;

        /// <summary>
        /// 是否已经射击？用于控制是自动射击还是倒计时射击
        /// </summary>
        public bool isShot = false;

        /// <summary>
        /// 开始计时的时间
        /// </summary>
        float _startTime;

        /// <summary>
        /// 是否为我自己的10倍道具
        /// </summary>
        private bool _isMine;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            // Once the countdown object is active this check stays false, so the countdown is set
            // up only once.
            if (!isShot && !countDownTS.gameObject.activeSelf)
            {
                if (Time.time - _startTime > tipShowTime)
                {
                    countDownTS.gameObject.SetActive(true);
                    // SetOnFinished replaces any earlier callbacks, so each tween end lowers the
                    // counter exactly once.
                    countDownTS.SetOnFinished(new EventDelegate.Callback(CountDownTxtChange));
                    countDownTxt.text = countDownTime.ToString();
                }
            }
        }

        /// <summary>
        /// 倒计时数值改变
        /// </summary>
        void CountDownTxtChange()
        {
            countDownTime--;
            // With countDownTime 9, the label shows 9 down to 0. The tween end after 0 drops the
            // value below zero, which clamps it back to 0 and stops the tween chain.
            if (countDownTime < 0)
            {
                countDownTime = 0;

                // Only the item's owner switches to auto shooting; for other players the countdown
                // stays at 0.
                if (_isMine)
                {
                    HasShot();
                    //开启自动射击
                    GameUIManager_42000116.Instance.IsAutoShot = true;
                }
            }
            else
            {
                countDownTxt.text = countDownTime.ToString();
                countDownTS.ResetToBeginning();
                countDownTS.enabled = true;
            }
        }

        /// <summary>
        /// 显示鱼弹出窗口
        /// </summary>
        /// <param name="baseRate"></param>
        /// <param name="isMine"></param>
        public void Show(int baseRate, bool isMine)
        {
            baseRateTxt.text = baseRate.ToString();
            this._isMine = isMine;
            // Time.time here is the reference point for the tipShowTime delay that Update checks.
            _startTime = Time.time;
        }

        /// <summary>
        /// 显示分数
        /// </summary>
        public void ShowScore(int score)
        {
            scoreTxt.text = score.ToString();

            logoTP.enabled = true;
            scoreTA.enabled = true;

            Invoke("HideThis", 3f);
        }

        void HideThis()
        {
            thisTA.enabled = true;
        }

        /// <summary>
        /// 一击必杀已经射击
        /// </summary>
        public void HasShot()
        {
            countDownTS.gameObject.SetActive(false);
            // Setting isShot keeps Update from showing the countdown again.
            isShot = true;
        }
    }
}
