using UnityEngine;

/// <summary>
/// 游戏断线信息 (prefabs Hall_Cut_01 without and Hall_Cut_02 with the game detail).
/// </summary>
public class UICutInfo : MonoBehaviour
{
    public UIButton UIBtn_Close;
    public UILabel UILbl_GameDetail;

    void Start()
    {
        EventDelegate.Set(UIBtn_Close.onClick, OnBtnClose);
    }

    /// <summary>
    /// 显示断线的游戏信息
    /// </summary>
    public void ShowCutInfo(MSG_S_GAME_NET_CUT_FINISH_INFO msg)
    {
        if (UILbl_GameDetail != null)
        {
            UILbl_GameDetail.text = CommonManager.TrimByteString(CommonManager.ByteArrayToString(msg.szGameDetail));
        }
    }

    void OnBtnClose()
    {
        Loading.Instance.DestroyGameObject(gameObject);
    }
}
