/*
 * Drives a settlement panel. Start shows a 20-second countdown that ticks once per second. It
 * wires Continue and Close to the same fade-out path and Exit to quitting the game. It also
 * publishes ReSetMyMoney so other code can refresh the coin label while the panel exists. ShowInfo
 * fills in the win and total money, hides the waiting label and writes the per-fish counts.
 * Continuing, by button or when the countdown runs out, plays the TweenAlpha backwards and
 * destroys the panel through the game manager once the fade finishes.
 */
using UnityEngine;

namespace Game_40000112
{
    public class UISettlement_40000112 : MonoBehaviour
    {
        public UILabel[] UILbl_FishJieSuan;
        public UILabel UILbl_CloseTime;
        public UILabel UILbl_WinMoney;
        public UILabel UILbl_MyMoney;
        public UILabel UILbl_Waiting;

        public UIButton UIBtn_Continue; // 继续按钮
        public UIButton UIBtn_Exit;
        public UIButton UIBtn_Close;

        int CloseTime = 20;
        void Start()
        {
            UILbl_CloseTime.text = CloseTime.ToString();
            InvokeRepeating("InvokeClose", 1f, 1f);
            EventDelegate.Set(UIBtn_Continue.onClick, OnBtnContinue);
            EventDelegate.Set(UIBtn_Exit.onClick, OnBtnExitGame);
            EventDelegate.Set(UIBtn_Close.onClick, OnBtnContinue);

            ReSetMyMoney = ReSetMyMoney_;
        }

        void OnDestroy()
        {
            // Cleared so callers of the static delegate no longer reach the labels of a destroyed
            // panel.
            ReSetMyMoney = null;
        }
        void InvokeClose()
        {
            // Starting from 20, the label reads 19 after one second and 0 after twenty. The next
            // tick stops the repeat and closes as if Continue were pressed, about 21 seconds after
            // Start.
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
            // Writes only as many entries as both the array and the label list hold; extras on
            // either side are ignored.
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
            GameManager_40000112.Instance.DestroyGameObject(gameObject);
        }

        private void OnBtnExitGame()
        {
            NetWServer.Instance.GameManager.GameBase_QuitGame ();
        }
        private void OnBtnContinue()
        {
            // The panel must carry a TweenAlpha; playing it in reverse fades the panel out, and
            // OnBtnClose runs when the fade ends.
            TweenAlpha ta = GetComponent<TweenAlpha>();
            ta.PlayReverse();
            ta.SetOnFinished(OnBtnClose);
        }

    }


}
