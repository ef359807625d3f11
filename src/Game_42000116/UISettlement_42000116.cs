/*
 * Settlement panel. Start shows a 20-second countdown, wires the Continue, Exit and Close buttons,
 * and publishes ReSetMyMoney so outside code can update the balance label while the panel exists.
 * ShowInfo fills in the win, the balance and the per-item counts. Continue, Close and the
 * countdown reaching zero all play the TweenAlpha in reverse and then have GameManager_42000116
 * destroy the panel. OnDestroy then clears the static delegate and unloads the asset bundle.
 */
using UnityEngine;

namespace Game_42000116
{
    public class UISettlement_42000116 : MonoBehaviour
    {
        public UILabel[] UILbl_FishJieSuan;
        public UILabel UILbl_CloseTime;

        public UILabel UILbl_WinMoney;
        public UILabel UILbl_MyMoney;
        public UILabel UILbl_Waiting;



        public UIButton UIBtn_Continue;

        public UIButton UIBtn_Exit;

        public UIButton UIBtn_Close;


        private int CloseTime = 20;
        public static mydelegate ReSetMyMoney = null;
        public AssetBundle assetBundle;

        // Use this for initialization
        void Start()
        {
            UILbl_CloseTime.text = CloseTime.ToString();
            // The first tick comes after one second, then one every second; the label counts 20
            // down to 0, and the tick after it reaches 0 closes the panel, so about 21 seconds
            // pass.
            InvokeRepeating("InvokeClose", 1, 1f);

            EventDelegate.Set(UIBtn_Continue.onClick, OnBtnContinue);
            EventDelegate.Set(UIBtn_Exit.onClick, OnBtnExitGame);
            EventDelegate.Set(UIBtn_Close.onClick, OnBtnContinue);
            // This static hook is null before Start and again after OnDestroy.
            ReSetMyMoney = ReSetMyMoney_;
        }

        private void OnDestroy()
        {
            ReSetMyMoney = null;
            if (assetBundle)
            {
                // Unload(true) also unloads the objects that were loaded from the bundle.
                assetBundle.Unload(true);
                assetBundle = null;
            }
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

            // Stops at the shorter of the two arrays, so extra counts or extra labels are left
            // untouched.
            for (int i = 0; i < settleInfos.Length && i < UILbl_FishJieSuan.Length; i++)
            {
                UILbl_FishJieSuan[i].text = "x" + settleInfos[i].ToString();
                
            }
        }

        void ReSetMyMoney_(int mytotalMoney)
        {
            UILbl_MyMoney.text = mytotalMoney.ToString();
        } 

        public void OnBtnClose()
        {
            GameManager_42000116.Instance.DestroyGameObject(gameObject);
        }

        void OnBtnExitGame()
        {
            NetWServer.Instance.GameManager.GameBase_QuitGame(); 
        }

        /// <summary>
        /// 返回游戏
        /// </summary>
        void OnBtnContinue()
        {
            TweenAlpha tween = GetComponent<TweenAlpha>();
            // Fades out by playing the alpha tween backwards; the panel is destroyed only when the
            // tween finishes.
            tween.PlayReverse();
            tween.SetOnFinished(OnBtnClose);
             
        }
    }
}
