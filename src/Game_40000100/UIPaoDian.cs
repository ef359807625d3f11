/*
 * PaoDian (online reward) panel of game 40000100: shows the reward per send, the interval and the
 * seconds left until the next reward, counting down while open. The table opens it with ShowInfo;
 * its close button hides it again.
 */
using UnityEngine;

namespace Game_40000100
{
    public class UIPaoDian : MonoBehaviour
    {
        public UILabel UILbl_EverySendMoney;
        public UILabel UILbl_SendSecond;
        public UILabel UILbl_LeftTime;
        public UIButton UIBtn_Close;

        //距下次奖励的秒数
        private float LeftTime;

        void Start()
        {
            if (UIBtn_Close != null)
            {
                EventDelegate.Set(UIBtn_Close.onClick, OnBtnClose);
            }
        }

        /// <summary>
        /// 显示跑点信息
        /// </summary>
        public void ShowInfo(MSG_PaoDian_Config config, MSG_PaoDian_UserData userData)
        {
            UILbl_EverySendMoney.text = config.iEverySendMoney.ToString();
            UILbl_SendSecond.text = config.iSendSecond.ToString();
            LeftTime = userData.iLeftSecond;
            UILbl_LeftTime.text = ((int)LeftTime).ToString();
        }

        void Update()
        {
            if (LeftTime > 0)
            {
                LeftTime -= Time.deltaTime;
                UILbl_LeftTime.text = ((int)Mathf.Max(LeftTime, 0)).ToString();
            }
        }

        void OnBtnClose()
        {
            gameObject.SetActive(false);
        }
    }
}
