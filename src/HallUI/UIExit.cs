/*
 * Exit dialog: Confirm quits the application, and Cancel removes only the dialog through Loading.
 */
using UnityEngine;

/// <summary>
/// 退出游戏对话框
/// </summary>
public class UIExit : MonoBehaviour
{
    public UIButton UIBtn_Confirm;
    public UIButton UIBtn_Cancel;

    void Start()
    {
        EventDelegate.Set(UIBtn_Confirm.onClick, OnBtnConfirm);
        EventDelegate.Set(UIBtn_Cancel.onClick, OnBtnCancel);
    }

    void OnBtnConfirm()
    {
        Application.Quit();
    }

    void OnBtnCancel()
    {
        Loading.Instance.DestroyGameObject(gameObject);
    }
}
