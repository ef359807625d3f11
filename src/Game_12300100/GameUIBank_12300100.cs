/*
 * Withdraws coins from the player's bank balance. Start binds the three buttons and shows the cash
 * and bank totals from the shared user info. Confirm checks the amount and the password in a fixed
 * order and stops at the first failure with a note message. Otherwise it builds a request holding
 * the user id, the amount and a hex string of the encrypted password, and sends it to the server.
 * All only fills in the amount field, and Close destroys the panel.
 */
using UnityEngine;

namespace Game_12300100
{
    /// <summary>
    /// 游戏银行取钱UI
    /// </summary>
    public class GameUIBank_12300100 : MonoBehaviour
    {
        #region 成员
        public UILabel UILbl_Money;
        public UILabel UILbl_BankMoney;
        public UIInput UIInput_PutOutMoney;
        public UIInput UIInput_PutOutPass;

        public UIButton UIBtn_Close;
        public UIButton UIBtn_Confirm;
        public UIButton UIBtn_All;

        #endregion

        #region 方法
        void Start()
        {
            EventDelegate.Set(UIBtn_Close.onClick, OnBtnClosePress);
            EventDelegate.Set(UIBtn_Confirm.onClick, OnBetConfirmPress);
            EventDelegate.Set(UIBtn_All.onClick, OnBetAllPress);

            ShowBankMoneyInfo();
        }

        /// <summary>
        /// 确定取钱按键方法
        /// </summary>
        public void OnBetConfirmPress()
        {
            // A right mouse button release is ignored, so only a left click or a touch goes on to
            // act.
            if(Input.GetMouseButtonUp(1))
                return;

            AudioManager.PlayEffectAudio("bank2");

            if(UIInput_PutOutMoney == null || UIInput_PutOutMoney.value.Length <= 0)
            {
                Loading.Instance.ShowNoteMsg("请输入要取的钱！");
                return;
            }

            int iPutMoney;
            // TryParse leaves 0 on text that is not a number or does not fit an int, such as "abc"
            // or "99999999999", so the next check rejects it.
            int.TryParse(UIInput_PutOutMoney.value, out iPutMoney);
            if(iPutMoney <= 0)
            {
                Loading.Instance.ShowNoteMsg("请输入要取的钱！");
                return;
            }

            // The amount is checked against the locally cached bank balance. For example, with a
            // balance of 500 a request for 600 is refused without contacting the server.
            if(iPutMoney > CommonBase._MyUserInfo.iBank)
            {
                Loading.Instance.ShowNoteMsg("银行的钱不够，请先存钱！");
                return;
            }

            if(UIInput_PutOutPass.value.Length <= 0)
            {
                Loading.Instance.ShowNoteMsg("请输入密码！");
                return;
            }

            MSG_GR_S_CheckMoneyWithPwd_t BankGetMoneyInfo = new MSG_GR_S_CheckMoneyWithPwd_t();
            BankGetMoneyInfo.UserID = CommonBase._MyUserInfo.uiUserID;
            BankGetMoneyInfo.uCount = (uint)iPutMoney;

            //将密码加密
            string str = string.Empty;

            byte[] Pass = CommonManager.EncryptPwd(UIInput_PutOutPass.value);

            // At most the first 16 bytes are used, each as two lowercase hex digits, giving up to
            // 32 characters; a byte of 10 becomes "0a".
            for (int i = 0; i < 16 && i < Pass.Length; ++i)
            {
                str += Pass[i].ToString("x2");
            }
            // The hex text is passed with a length of 50 to fill the request's password field.
            BankGetMoneyInfo.szMD5Pass = CommonManager.StringToByteArray(str, 50);

            //发送消息到服务器
            NetWServer.Instance.WServerSocket.SendData<MSG_GR_S_CheckMoneyWithPwd_t>(BankGetMoneyInfo, (int)MainCmd_t.MDM_GR_INSURE, (int)SubCmd_t.SUB_GR_CHECK_MONEYWITHPASS);
        }

        /// <summary>
        /// 关闭按键方法
        /// </summary>
        public void OnBtnClosePress()
        {
            if(Input.GetMouseButtonUp(1))
                return;

            CommonMonoMgr.Instance.DestroyGameObject(gameObject);
        }

        /// <summary>
        /// 全部取钱按键方法
        /// </summary>
        public void OnBetAllPress()
        {
            if(Input.GetMouseButtonUp(1))
                return;

            // This only fills the field; the withdrawal still needs a password and a Confirm
            // press.
            UIInput_PutOutMoney.value = CommonBase._MyUserInfo.iBank.ToString();
        }

        /// <summary>
        /// 刷新银行金钱信息
        /// </summary>
        public void ShowBankMoneyInfo()
        {
            // Both values are read from the shared user info on every call, so calling this again
            // shows whatever those values hold at that moment.
            UILbl_Money.text = CommonBase._MyUserInfo.iMoney.ToString();
            UILbl_BankMoney.text = CommonBase._MyUserInfo.iBank.ToString();
        }
        #endregion
    }

}
