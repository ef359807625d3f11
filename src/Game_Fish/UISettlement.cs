/*
 * Settlement panel that counts down from CloseTime, then fades out and is destroyed through
 * Loading. ShowInfo fills in the win, the total and the per-fish counts. While the panel exists,
 * the static ReSetMyMoney hook lets other code update the total it shows. Continue and Close both
 * take the fade path, and Exit asks the game manager to quit.
 */
using UnityEngine;

namespace Game_Fish
{
    /// <summary>
    /// 结算界面（40000100/102/104/108/110/42000106 共用）. It closes itself after a countdown, or when
    /// Continue or Close is pressed; Exit quits the game. The game manager fills it with ShowInfo when
    /// the settlement answer arrives.
    /// </summary>
    public class UISettlement : MonoBehaviour
    {
        public UILabel[] UILbl_FishJieSuan;
        public UILabel UILbl_CloseTime;
        public UILabel UILbl_WinMoney;
        public UILabel UILbl_MyMoney;
        public UILabel UILbl_Waiting;

        public UIButton UIBtn_Continue; // 继续按钮
        public UIButton UIBtn_Exit;
        public UIButton UIBtn_Close;

        /// <summary>
        /// Seconds before the automatic close. The label starts at 20 and drops by one each second,
        /// and the close fires on the tick after it reaches 0, so about 21 seconds after Start.
        /// </summary>
        int CloseTime = 20;
        void Start()
        {
            UILbl_CloseTime.text = CloseTime.ToString();
            InvokeRepeating("InvokeClose", 1f, 1f);
            EventDelegate.Set(UIBtn_Continue.onClick, OnBtnContinue);
            EventDelegate.Set(UIBtn_Exit.onClick, OnBtnExitGame);
            EventDelegate.Set(UIBtn_Close.onClick, OnBtnContinue);

            // The static hook is bound only while this panel exists and is reset in OnDestroy, so
            // callers must check it for null before calling it.
            ReSetMyMoney = ReSetMyMoney_;
        }

        void OnDestroy()
        {
            ReSetMyMoney = null;
        }
        void InvokeClose()
        {
            if (CloseTime <= 0)
            {
                CancelInvoke("InvokeClose");
                OnBtnContinue();
            }
            else
            {
                CloseTime--;
                UILbl_CloseTime.text = CloseTime.ToString();
            }
        }

        public void ShowInfo(int winMoney, int mytotalMoney, uint[] settleInfos)
        {
            UILbl_WinMoney.text = winMoney.ToString();
            UILbl_MyMoney.text = mytotalMoney.ToString();
            UILbl_Waiting.gameObject.SetActive(false);
            // The loop stops at the shorter array: five entries with three labels fill only the
            // first three, and any extra labels keep their text.
            for (int i = 0; i < settleInfos.Length && i < UILbl_FishJieSuan.Length; i++)
            {
                UILbl_FishJieSuan[i].text = "x" + settleInfos[i];
            }
        }
        //重置我的金币
        public delegate void mydelegate(int mytotalMoney);
        public static mydelegate ReSetMyMoney = null;
        private void ReSetMyMoney_(int mytotalMoney)
        {
            UILbl_MyMoney.text = mytotalMoney.ToString();
        }
        //关闭界面
        public void OnBtnClose()
        {
            Loading.Instance.DestroyGameObject(gameObject);
        }

        private void OnBtnExitGame()
        {
            NetWServer.Instance.GameManager.GameBase_QuitGame();
        }
        private void OnBtnContinue()
        {
            TweenAlpha ta = GetComponent<TweenAlpha>();
            ta.PlayReverse();
            ta.SetOnFinished(OnBtnClose);
        }
    }
}
