/*
 * A message box found by scene search through Instance. ShowBoxMsg sets the text and hooks
 * confirmEvent on the OK button, plus a second handler that destroys the box through the game
 * manager.
 */
using DradaVan.Device;
using DradaVan.NetWork;
using System;
using UnityEngine;

namespace Game_40000112
{
    public class UIShowBox_40000112 : MonoBehaviour
    {
        #region Single
        private static UIShowBox_40000112 myInstance;
        public static UIShowBox_40000112 Instance
        {
            get
            {
                if (myInstance == null)
                {
                    // Searches only while nothing is cached; the result is null when no such box
                    // is active in the scene.
                    myInstance = FindObjectOfType(typeof(UIShowBox_40000112)) as UIShowBox_40000112;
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
            NGUIBtn_OK.OnActived = confirmEvent;
            NGUIBtn_OK.OnTriggerActivedAfter = delegate
            {
                OnBtnClosePress();
            };

            UILbl_NoteMsg.text = msg;
        }
        private void OnBtnClosePress()
        {
            GameManager_40000112.Instance.DestroyGameObject(gameObject);
        }

    }
}
