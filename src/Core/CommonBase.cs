using UnityEngine;

/// <summary>
/// Base of HallManager and of every game manager (GameBase): the logged-in user's data and the
/// shared helpers.
/// </summary>
public class CommonBase : MonoBehaviour
{
    //当前登录玩家的信息（登录成功后由 HallManager 填写）
    public static SUserDetailInfo _MyUserInfo = new SUserDetailInfo();

    /// <summary>
    /// The same object as _MyUserInfo (HallManager.MyUserInfo.x). GameBase gives an instance form.
    /// </summary>
    public static SUserDetailInfo MyUserInfo
    {
        get { return _MyUserInfo; }
    }

    /// <summary>
    /// Messages nobody handled end here.
    /// </summary>
    public virtual void HandleData(NetMessageHead headStruct, byte[] mainMsg)
    {
        Debug.Log("未处理的消息 MainID:" + headStruct.dwMainID + " AssistantID:" + headStruct.dwAssistantID + " HandleCode:" + headStruct.dwHandleCode);
    }

    /// <summary>
    /// A plain message gets only the OK button; a box that carries an action also gets the close
    /// button, as Loading.ShowBoxMsg with two arguments.
    /// </summary>
    public void ShowBoxMsg(string msg, NGUIButtonEvent.ButtonEvent confirmEvent = null)
    {
        Loading.Instance.ShowBoxMsg(msg, confirmEvent, confirmEvent == null);
    }

    public void DestroyGameObject(GameObject go)
    {
        Loading.Instance.DestroyGameObject(go);
    }
}
