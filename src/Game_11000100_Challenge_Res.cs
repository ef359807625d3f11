/*
 * Fills the challenge result panel. Awake caches the child widgets and wires the continue button.
 * RefreshUI, called by the game UI manager, sets both names and the signed money change, and plays
 * a win or lose sound. It then picks hand sprites for the champion on the left and the challenger
 * on the right, plus a description sprite. The result value is from the challenger's side, so the
 * left hand's result is inverted before its sprite is chosen.
 */
using ShitouJianDaobu;
using UnityEngine;

    public class Game_11000100_Challenge_Res : MonoBehaviour
    {

        UISprite handLeft;
        UISprite handRight;
        UILabel leizhuName;
        UILabel myName;
        UILabel leijin;
        UISprite des;
        UIButton btnContinue;
        /// <summary>
        /// Last result shown.
        /// </summary>
        private MSG_S_C_ChallengeResultInfo sInfo;

        void Awake()
        {
            ConfigUI();
        }

        private void ConfigUI()
        {
            handLeft = transform.Find("Left").GetComponent<UISprite>();
            handRight = transform.Find("Right").GetComponent<UISprite>();
            leizhuName = transform.Find("Label_LZName").GetComponent<UILabel>();
            myName = transform.Find("Label_YourName").GetComponent<UILabel>();
            leijin = transform.Find("Label_Money").GetComponent<UILabel>();
            btnContinue = transform.Find("Button_TZ").GetComponent<UIButton>();
            des = transform.Find("Note").GetComponent<UISprite>();

            EventDelegate.Add(btnContinue.onClick, new EventDelegate.Callback(OnBtnContinue));
        }


        public void RefreshUI(MSG_S_C_ChallengeResultInfo info) {
            sInfo = info;
            leizhuName.text = CommonManager.ByteArrayToString(info.szChampionName);
            myName.text = CommonManager.ByteArrayToString(info.szChallengeName);
            // Only positive amounts get a plus sign; 0 shows "0" and -50 shows "-50".
            if(info.nWinLoseMoney > 0) {
                leijin.text = "+"+info.nWinLoseMoney.ToString();
            }
            else {
                leijin.text = info.nWinLoseMoney.ToString();
            }
            // Only cai_win plays the win sound; a draw plays the lose sound.
            if((Pathe_Result)info.enChallengeRes == Pathe_Result.cai_win) {
               UISoundMgr11000100.Instance.PlaySound((int)AudioSound.HandWin);
            }
            else {
                UISoundMgr11000100.Instance.PlaySound((int)AudioSound.HandLose);
            }

            SetHandType(info.nChampionRet, info.enChallengeRes,true);
            SetHandType(info.nChallengeRet, info.enChallengeRes,false);
            SetDesType(info.enChallengeRes);
        }


        /// <summary>
        /// For the left (champion) hand, win and lost are swapped and any other result, such as a
        /// draw, is kept. Both sprites are resized on each call, since either may just have
        /// changed.
        /// </summary>
        private void SetHandType(int type, int ret,bool isLeft = true) {
        int leftRet = ret;
        if(ret ==  (int)Pathe_Result.cai_win) {
            leftRet = (int)Pathe_Result.cai_lost;
        }
        else if(ret == (int)Pathe_Result.cai_lost) {
            leftRet = (int)Pathe_Result.cai_win;
        }

        if (isLeft)
        {
            handLeft.spriteName = GetHandString(type, leftRet);
        }
        else
        {
            handRight.spriteName = GetHandString(type, ret);
        }
        handLeft.MakePixelPerfect();
        handRight.MakePixelPerfect();
    }

        /// <summary>
        /// cai_win and cai_mean get their own sprites; every other value shows the failed sprite.
        /// </summary>
        private void SetDesType(int ret)
        {
            if (ret == (int)Pathe_Result.cai_win)
            {
                des.spriteName = ConstDefine.desChallengeSuc;
            }
            else if (ret == (int)Pathe_Result.cai_mean)
            {
                des.spriteName = ConstDefine.desChallengePin;
            }
            else
            {
                des.spriteName = ConstDefine.desChallengeFailed;
            }
            des.MakePixelPerfect();
        }

        /// <summary>
        /// A result above cai_mean selects the lose sprite and anything else the win sprite, so a
        /// draw gets the win picture. Any type that is neither jian nor shi falls through to the bu
        /// sprites.
        /// </summary>
        private string GetHandString(int type, int ret)
        {
            string str = null;
            if (type == (int)Pathe_Hand.cai_jian)
            {
                if (ret > (int)Pathe_Result.cai_mean)
                {
                    str = ConstDefine.handStringJDLose;
                }
                else
                {
                    str = ConstDefine.handStringJDWin;
                }
            }
            else if (type == (int)Pathe_Hand.cai_shi)
            {
                if (ret > (int)Pathe_Result.cai_mean)
                {
                    str = ConstDefine.handStringSTLose;
                }
                else
                {
                    str = ConstDefine.handStringSTWin;
                }
            }
            else
            {
                if (ret > (int)Pathe_Result.cai_mean)
                {
                    str = ConstDefine.handStringBULose;
                }
                else
                {
                    str = ConstDefine.handStringBUWin;
                }
            }
            return str;
        }

        /// <summary>
        /// Continue ends the whole game rather than starting another challenge.
        /// </summary>
        void OnBtnContinue()
        {
            GameUIManager_11000100.Instance.OnExitGame();
        }
    }
