/*
 * Message box of 40000114 (same as UIShowBox_40000112): shows a message and runs the confirm
 * handler when OK is pressed, then closes itself.
 */
using UnityEngine;

namespace Game_40000114
{
    public class UIShowBox_40000114 : MonoBehaviour
    {
        #region Single
        /// <summary>
        /// Cached instance; Instance falls back to a scene search whenever this is null, which
        /// includes after the box object has been destroyed.
        /// </summary>
        private static UIShowBox_40000114 myInstance;
        public static UIShowBox_40000114 Instance
        {
            get
            {
                if (myInstance == null)
                {
                    myInstance = FindObjectOfType(typeof(UIShowBox_40000114)) as UIShowBox_40000114;
                }
                return myInstance;
            }
        }
        #endregion

        public UILabel UILbl_NoteMsg;
        public NGUIButtonEvent NGUIBtn_OK;
        void Start()
        {

        }

        public void ShowBoxMsg(string msg, NGUIButtonEvent.ButtonEvent confirmEvent, bool isOnlyConfirm = false)
        {
            // The OK press runs the caller's confirm handler through OnActived, and the
            // after-trigger hook below closes the box, so each box shows one message for one
            // confirm.
            NGUIBtn_OK.OnActived = confirmEvent;
            NGUIBtn_OK.OnTriggerActivedAfter = delegate
            {
                OnBtnClosePress();
            };

            UILbl_NoteMsg.text = msg;
        }
        private void OnBtnClosePress()
        {
            // Destroys the whole box object through the game manager rather than hiding it, so a
            // later box needs a new instance and Instance searches again.
            GameManager_40000114.Instance.DestroyGameObject(gameObject);
        }

    }
}
