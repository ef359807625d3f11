/*
 * Message box. ShowBoxMsg sets the text and the OK button's action, and registers a second handler
 * on the same button that has GameManager_42000116 destroy the box. Destroying the box lets
 * OnDestroy unload its asset bundle.
 */
using UnityEngine;

namespace Game_42000116
{
    public class UIShowBox_42000116 : MonoBehaviour
    {
        public UILabel UILbl_NoteMsg;

        public NGUIButtonEvent NGUIBtn_OK;

        public AssetBundle assetBundle;

        void Start()
        {
        }
  
        public void ShowBoxMsg(string msg, NGUIButtonEvent.ButtonEvent confirmEvent,bool isOnlyConfirm)
        {
            NGUIBtn_OK.OnActived = confirmEvent;
            NGUIBtn_OK.OnTriggerActivedAfter = delegate { OnBtnClosePress(); };

            UILbl_NoteMsg.text = msg;
        }


        void OnBtnClosePress()
        {
            GameManager_42000116.Instance.DestroyGameObject(gameObject);
        }

        private void OnDestroy()
        {
            // Unload(true) also unloads the objects that were loaded from the bundle.
            if (assetBundle)
            {
                assetBundle.Unload(true);
                assetBundle = null;
            }
        }


    }



}
