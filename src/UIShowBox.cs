/*
 * Shows a message box. ShowBoxMsg picks the OK or Copy button, sets the rotation, attaches the
 * caller's confirm callback and makes the box destroy itself after that button fires.
 */
using UnityEngine;

public class UIShowBox : MonoBehaviour {

    public UILabel UILbl_NoteMsg;
    public UIButton UIBtn_Close;
    public NGUIButtonEvent NGUIBtn_OK;
    public NGUIButtonEvent NGUIBtn_Copy;

    private NGUIButtonEvent current_Btn = null;

	// Use this for initialization
	void Start () {
        if (UIBtn_Close!=null)
        {
            EventDelegate.Set(UIBtn_Close.onClick, OnBtnClosePress);
        }
	}
    /// <summary>
    /// 设置消息盒子
    /// </summary>
    /// <param name="msg">显示的消息内容</param>
    /// <param name="confirmEvent">区分确定按钮的回调</param>
    /// <param name="isOnlyConfirm">是否只显示确定按钮</param>
    /// <param name="isCopyBtn">是否一个Copy按钮</param>
    public void ShowBoxMsg(string msg, NGUIButtonEvent.ButtonEvent confirmEvent, bool isOnlyConfirm = false, bool isCopyBtn=false, bool isRotate=false)
    {
        if (isCopyBtn)
        {
            // If a Copy button is asked for but none is assigned, OK is used and the active states
            // of the buttons are left unchanged.
            if (NGUIBtn_Copy != null)
            {
                NGUIBtn_Copy.gameObject.SetActive(true);
                NGUIBtn_OK.gameObject.SetActive(false);
                current_Btn = NGUIBtn_Copy;
            }
            else
            {
                current_Btn = NGUIBtn_OK;
            }
        }
        else
        {
            if(NGUIBtn_Copy)
            {
                NGUIBtn_Copy.gameObject.SetActive(false);
            }
            NGUIBtn_OK.gameObject.SetActive(true);
            current_Btn = NGUIBtn_OK;
        }

        if (isRotate)
        {
            // A rotated box turns 90 degrees about z; otherwise its rotation is reset to zero.
            transform.localEulerAngles = new Vector3(0, 0, 90);
        }
        else
        {
            transform.localEulerAngles = Vector3.zero;
        }

        current_Btn.OnActived = confirmEvent;
        current_Btn.OnTriggerActivedAfter = () =>
            {
                OnBtnClosePress();
            };

        UILbl_NoteMsg.text = msg;
        // The close button is only ever hidden here and never shown again, so a box once set to
        // confirm-only stays that way.
        if (isOnlyConfirm)
        {
            UIBtn_Close.gameObject.SetActive(false);        
        }       
    }

    public void OnBtnClosePress()
    {
        Loading.Instance.DestroyGameObject(this.gameObject);
    }
}
