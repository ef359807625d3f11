/*
 * Drives the hall's top button bar. Awake publishes the static Instance, finds the optional share
 * and JianDaoShiTou buttons by child name, binds each present button's click through NGUI
 * EventDelegate.Set, and shows or hides buttons from ConfigInfo flags. Click handlers load a
 * prefab from an asset bundle under HallManager.Instance.Parent_SecondUI, open a web page through
 * CommonManager, or lead the user through Loading dialog chains before launching QQ or WeChat.
 * Afterwards, other code toggles buttons through the public Show methods and the
 * ShowJoinFamilyTishi coroutine.
 */
using UnityEngine;
using System.Collections;

public class UITopInfo : MonoBehaviour
{
    public UIButton UIBtn_WebSite;//官网设置按钮
    public UIButton UIBtn_GameSet;//游戏设置按钮
    public UIButton UIBtn_Family;
    public UIButton UIBtn_Pay;
    public UIButton UIBtn_DuiHuan;
    public UIButton UIBtn_Note;
    public UIButton UIBtn_ChangeAccount;
    public GameObject Obj_FamilyRedPoint;
    public GameObject Obj_JoinFamilyTishi;
    /// <summary>
    /// Not set in the inspector; Awake fills it only if a child named Button_Share exists.
    /// </summary>
    private UIButton UIBtn_Share;
    private GameObject Obj_Share;
    /// <summary>
    /// True while the share prefab is loading, so repeated clicks cannot start a second load.
    /// </summary>
    private bool isLoadingShare;
    /// <summary>
    /// Filled in Awake from the Button_JSB child; it stays null when that child is absent, and
    /// ShowShiTouButton tolerates that.
    /// </summary>
    private UIButton UIBtn_JianDaoShiTou;

    /// <summary>
    /// Assigned in Awake, so it is null before any UITopInfo has awakened and afterwards refers to
    /// the most recent one.
    /// </summary>
    public static UITopInfo Instance;
	// Use this for initialization
	void Awake () 
    {
        Instance = this;
        Transform shareBtn = gameObject.transform.FindChild("Button_Share");
        if (shareBtn)
        {
            UIBtn_Share = shareBtn.gameObject.GetComponent<UIButton>();
        }

        Transform btn_JSB = transform.FindChild("Button_JSB");
        if (btn_JSB)
        {
            UIBtn_JianDaoShiTou = btn_JSB.GetComponent<UIButton>();
            // Set replaces any delegates already on onClick, so handlers do not stack if Awake
            // runs again.
            EventDelegate.Set(UIBtn_JianDaoShiTou.onClick, OnBtnJianDao);
            ShowShiTouButton(ConfigInfo.IsShowJianDao);
        }
        if (UIBtn_Share)
        {
            // The share button is visible only when a share URL is configured, but its click
            // handler is bound either way.
            if (string.IsNullOrEmpty(ConfigInfo.ShareUrl))
            {
                UIBtn_Share.gameObject.SetActive(false);
            }
            else
            { 
                UIBtn_Share.gameObject.SetActive(true);
            }
             EventDelegate.Set(UIBtn_Share.onClick, OnBtnShare);
        }
	    if (UIBtn_WebSite != null)
	    {
            EventDelegate.Set(UIBtn_WebSite.onClick, OnBtnWebSite);
	    }
        if (UIBtn_GameSet != null)
        {
            EventDelegate.Set(UIBtn_GameSet.onClick, OnBtnGameSet);
        }
        if (UIBtn_Family != null)
        {
            EventDelegate.Set(UIBtn_Family.onClick, OnBtnFamily);
            // 0 hides the button; 1, 2 and 3 swap the background sprite to match the family, QQ
            // and WeChat branches of OnBtnFamily; any other value keeps the prefab's sprite. The
            // handler is bound before hiding, so showing the button later needs no rebinding.
            if (ConfigInfo.ShowFamilyType == 0)
            {
                UIBtn_Family.gameObject.SetActive(false);
            }
            else if (ConfigInfo.ShowFamilyType == 1)
            {
                // Requires a child named Background that carries a UISprite; without one this line
                // throws and the rest of Awake does not run.
                UIBtn_Family.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "UI_BT_Family";
            }
            else if (ConfigInfo.ShowFamilyType == 2)
            {
                UIBtn_Family.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "UI_BT_QQ";
            }
            else if (ConfigInfo.ShowFamilyType == 3)
            {
                UIBtn_Family.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "UI_BT_WeChat";
            }
        }
        if (UIBtn_Pay != null)
        {
            EventDelegate.Set(UIBtn_Pay.onClick, OnBtnPayByInterface);
        }
        if (UIBtn_DuiHuan != null)
        {
            EventDelegate.Set(UIBtn_DuiHuan.onClick, OnBtnDuiHuan);
        }
        if(UIBtn_Note!=null)
        {
            EventDelegate.Set(UIBtn_Note.onClick, OnBtnNote);
        }
        if (UIBtn_ChangeAccount != null)
        {
            EventDelegate.Set(UIBtn_ChangeAccount.onClick, OnBtnChangeAccount);
        }
        // The red point and the join-family tip start hidden until ShowFamilyMessage or
        // ShowJoinFamilyTishi turns them on.
        ShowFamilyMessage(false);
        if(Obj_JoinFamilyTishi)
        {
            Obj_JoinFamilyTishi.SetActive(false);
        }
        ShowOrHideNoteButton(ConfigInfo.IsShowNotice);

    }
    void OnBtnChangeAccount()
    {
        // Loads the Hall_ID prefab under the second UI layer.
        StartCoroutine(CommonManager.LoadMainGameObject(0, true,"/Prefab/Hall/Hall_ID.u3d",HallManager.Instance.Parent_SecondUI));
    }

    public void ShowOrHideNoteButton(bool isShow)
    {
        if (UIBtn_Note != null)
        {
            UIBtn_Note.gameObject.SetActive(isShow);
        }
    }
    public void ShowOrHideWebSite(bool isShow)
    {
        if (UIBtn_WebSite != null)
        {
            UIBtn_WebSite.gameObject.SetActive(isShow);
        }
    }
    public void ShowFamilyMessage(bool isShow)
    {
        if (Obj_FamilyRedPoint != null)
        {
            Obj_FamilyRedPoint.SetActive(isShow);
        }
    }
    /// <summary>
    /// Must run through StartCoroutine: shows the tip for four seconds with four buttons disabled,
    /// then restores them; with no tip object it ends at once and leaves the buttons untouched.
    /// </summary>
    public IEnumerator ShowJoinFamilyTishi()
    {
        if (Obj_JoinFamilyTishi != null)
        {
            Obj_JoinFamilyTishi.SetActive(true);
            this.SetButtonIsEnable(false);
            yield return new WaitForSeconds(4);
            Obj_JoinFamilyTishi.SetActive(false);
            this.SetButtonIsEnable(true);
        }
    }
    /// <summary>
    /// Covers only the website, settings, pay and DuiHuan buttons; the family, note, share,
    /// change-account and JianDaoShiTou buttons stay clickable.
    /// </summary>
    private void SetButtonIsEnable(bool isEnable)
    {
        if(UIBtn_WebSite != null)
        {
            UIBtn_WebSite.isEnabled = isEnable;
        }
        if(UIBtn_GameSet != null)
        {
            UIBtn_GameSet.isEnabled = isEnable;
        }
        if(UIBtn_Pay != null)
        {
            UIBtn_Pay.isEnabled = isEnable;
        }
        if(UIBtn_DuiHuan != null)
        {
            UIBtn_DuiHuan.isEnabled = isEnable;
        }
    }


    private void OnBtnNote()
    {
        StartCoroutine(CommonManager.LoadMainGameObject(0, false, "/Prefab/Login/Login_Note.u3d", HallManager.Instance.Parent_SecondUI));
    }
    private void OnBtnDuiHuan()
    {
        CommonManager.OpenMemberWebUrl(ConfigInfo.URL_DUIHUAN);
    }
    private void OnBtnPay()
    {
        CommonManager.OpenMemberWebUrl(ConfigInfo.URL_PAY);
    }
    private void OnBtnShare()
    {
        // The first click loads the Hall_Share prefab once and caches it in Obj_Share; later
        // clicks only reactivate the cached object.
        if (Obj_Share == null)
        {
            if (isLoadingShare)
            {
                return;
            }
            isLoadingShare = true;
            // WaitShareLoad clears isLoadingShare when the load coroutine ends; if the callback
            // never ran, Obj_Share stays null and the next click tries again.
            StartCoroutine(WaitShareLoad(CommonManager.CreateGameObjectFromAssetBundle(false, "/Prefab/Hall/Hall_Share.u3d", 
                delegate(GameObject obj){
                    obj.transform.parent = HallManager.Instance.Parent_SecondUI;
                    obj.name = "Hall_Share";
                    obj.transform.localPosition = Vector3.zero;
                    obj.transform.localScale = Vector3.one;
                    Obj_Share = obj;
                    Obj_Share.SetActive(true);
                }, 0)));
        }
        else
        {
            Obj_Share.SetActive(true);
        }
    }
    private IEnumerator WaitShareLoad(IEnumerator load)
    {
        // Yielding the started coroutine suspends here until the wrapped load has finished.
        yield return StartCoroutine(load);
        isLoadingShare = false;
    }

    /// <summary>
    /// 游戏大厅点击充值按钮
    /// </summary>
    private void OnBtnPayByInterface()
    {
        //加载充值界面
        if (ConfigInfo.IsAlipay || ConfigInfo.IsWeiXinpay || ConfigInfo.IsCardpay || ConfigInfo.IsFW ||ConfigInfo.IsJTPay)
        {
            // Opens the in-app payment prefab when any of the five payment flags is set; with all
            // of them off, the click falls back to the pay web page below.
            StartCoroutine(CommonManager.CreateGameObjectFromAssetBundle(false, "/Prefab/Hall/Hall_ZF.u3d",
               delegate(GameObject obj)
               {
                   obj.transform.parent = HallManager.Instance.Parent_SecondUI;
                   obj.name = "Hall_ZF";
                   obj.transform.localPosition = Vector3.zero;
                   obj.transform.localScale = Vector3.one;
                   Debug.LogError("PayItemList.Count：" + PayConfigInfo.PayItemListByWX.Count);
               }, 0));
        }
        else
        {
            CommonManager.OpenMemberWebUrl(ConfigInfo.URL_PAY);
        }
    }
    public void ShowShiTouButton(bool isShow)
    {
        if (UIBtn_JianDaoShiTou)
        {
            UIBtn_JianDaoShiTou.gameObject.SetActive(isShow);
        }
    }
    void OnBtnJianDao()
    {
        // DicDownLoader is checked by game ID: while that game's resources are downloading, the
        // click only shows a notice.
        if (Loading.Instance.DicDownLoader.ContainsKey(ConfigInfo.JianDaoGameID))
        {
            Loading.Instance.ShowNoteMsg("剪刀石头布资源正在更新中，请稍候！");
            return;
        }
        GameItemInfo game = null;
        // Linear search for the configured game ID; if it is not in the list, the click does
        // nothing.
        for (int i = 0; i < HallManager.GameItemInfoList.Count; i++)
        {
            if (HallManager.GameItemInfoList[i].GameID == ConfigInfo.JianDaoGameID)
            {
                game = HallManager.GameItemInfoList[i];
                break;
            }
        }
        if (game != null)
        {
            // CheckResUpdate gets the game's version and is passed ShowRoomList as its callback.
            StartCoroutine(Loading.Instance.CheckResUpdate(ConfigInfo.JianDaoGameID, "剪刀石头布", game.GameVersion, ShowRoomList,false));
        }
    }

    public void ShowRoomList()
    {
        // Needs both the key and at least one room; an existing but empty list is treated like a
        // missing one.
        if (HallManager.DicGameRoomList.ContainsKey(ConfigInfo.JianDaoGameID) && HallManager.DicGameRoomList[ConfigInfo.JianDaoGameID].Count>0)
        {
            Debug.Log("Z服务器，请求进入房间2");
            HallManager.CurrentGameID = ConfigInfo.JianDaoGameID;
            StartCoroutine(HallUIManager.Instance.ShowRoomList());
        }
        else
        {
            // Requests the rooms, then shows a dialog whose callback calls ShowRoomList again, so
            // the user can retry until the list has arrived.
            HallManager.Instance.RequestRoomListByGameID(ConfigInfo.JianDaoGameID);
            Loading.Instance.ShowBoxMsg("剪刀石头布房间列表为空，是否重新加载？", delegate
                {
                    ShowRoomList();
                }, false, false, false, false, null);
        }
    }

    /// <summary>
    /// 点击加入微信群
    /// </summary>
    private void OnBtnFamily()
    {

        // These branch values match the sprite choice in Awake; for 0 or any other value the click
        // does nothing.
        if (ConfigInfo.ShowFamilyType == 1)
        {
            StartCoroutine(CommonManager.LoadMainGameObject(0, false, "/Prefab/Family/Family_Group.u3d", HallManager.Instance.Parent_SecondUI));
        }
        else if (ConfigInfo.ShowFamilyType == 2)
        {
            string[] QQInfo = null;
            // QQContext is split at '|'. With one part, e.g. "A", A is copied and passed to
            // StartQQ after a fixed prompt. With two or more, e.g. "T|A|P", T is shown first, then
            // A is copied, P replaces the default second prompt, and A goes to StartQQ.
            if(ConfigInfo.QQContext != string.Empty)
            {
                QQInfo = ConfigInfo.QQContext.Split('|');
            }
            // Splitting a non-empty string yields at least one part, so this return is taken when
            // QQContext is empty.
            if (QQInfo == null || QQInfo.Length == 0)
            {
                Debug.LogError("点击QQ弹窗 QQContext == null");
                return;
            }
            if (QQInfo.Length >= 2)
            {
                //弹窗显示跳转QQ
                Loading.Instance.ShowBoxMsg(QQInfo[0], delegate
                {
                    //拷贝QQ群号，群是跳转QQ个人而已。
                    JavaManager.Instance.ClipDataToClipboard(QQInfo[1]);
                    //弹框提示，是否打开QQ
                    Loading.Instance.ShowBoxMsg(QQInfo.Length < 3 ? "复制成功，是否打开QQ？" : QQInfo[2], delegate
                    {
                        // Checks for the QQ Android package before launching; if it is absent,
                        // only a notice is shown and the copied text stays on the clipboard.
                        if (!JavaManager.Instance.CheckIsInstallApk("com.tencent.mobileqq"))
                        {
                            Loading.Instance.ShowBoxMsg("您还没有安装QQ！", delegate { }, false, false, true, false, null);
                        }
                        else
                        {
            
                            JavaManager.Instance.StartQQ(QQInfo[1]);
                        }
                    }, false, false, true, false, null);
                }, false, true, true, false, null);
            }
            else
            {
                //复制系统粘贴板
                JavaManager.Instance.ClipDataToClipboard(QQInfo[0]);
                //弹框提示，是否打开QQ
                Loading.Instance.ShowBoxMsg("复制成功，是否打开QQ？", delegate
                {
                    if (!JavaManager.Instance.CheckIsInstallApk("com.tencent.mobileqq"))
                    {
                        Loading.Instance.ShowBoxMsg("您还没有安装QQ！", delegate { }, false, false, true, false, null);
                    }
                    else
                    {
                        JavaManager.Instance.StartQQ(QQInfo[0]);
                    }
                }, false, false, true, false, null);
            }
        }
        else if (ConfigInfo.ShowFamilyType == 3)
        {
            //微信
            string[] WeixinInfo = null;
            // WeixinContext uses the same '|' layout as QQContext: the copied part is the account,
            // and an optional third part replaces the default prompt.
            if (ConfigInfo.WeixinContext != string.Empty)
            {
                WeixinInfo = ConfigInfo.WeixinContext.Split('|');
            }
            if (WeixinInfo == null || WeixinInfo.Length == 0)
            {
                Debug.LogError("点击微信弹窗 WeixinInfo == null");
                return;
            }
            if (WeixinInfo.Length >= 2)
            {
                //弹窗显示跳转微信
                Loading.Instance.ShowBoxMsg(WeixinInfo[0], delegate
                {
                    //拷贝微信账号
                    JavaManager.Instance.ClipDataToClipboard(WeixinInfo[1]);
                    //弹框提示，是否打开微信
                    Loading.Instance.ShowBoxMsg(WeixinInfo.Length < 3 ? ("复制成功，是否打开微信添加" + WeixinInfo[1] + "的微信账号？") : WeixinInfo[2], delegate
                    {
                        if (!JavaManager.Instance.CheckIsInstallApk("com.tencent.mm"))
                        {
                            Loading.Instance.ShowBoxMsg("您还没有安装微信！", delegate { }, false, false, true, false, null);
                        }
                        else
                        {
                            // StartWeiXin receives no account; the account was only copied to the
                            // clipboard earlier in this chain.
                            JavaManager.Instance.StartWeiXin();
                        }
                    }, false, false, true, false, null);
                }, false, true, true, false, null);
            }
            else
            {
                //复制系统粘贴板
                JavaManager.Instance.ClipDataToClipboard(WeixinInfo[0]);
                //弹框提示，是否打开微信
                Loading.Instance.ShowBoxMsg("复制成功，是否打开微信添加" + WeixinInfo[0] + "的微信账号？", delegate
                {
                    if (!JavaManager.Instance.CheckIsInstallApk("com.tencent.mm"))
                    {
                        Loading.Instance.ShowBoxMsg("您还没有安装微信！", delegate { }, false, false, true, false, null);
                    }
                    else
                    {
                        JavaManager.Instance.StartWeiXin();
                    }
                }, false, false, true, false, null);
            }
        }
    }

    private void OnBtnWebSite()
    {
        // Requires both the IsShowWebSite flag and a non-empty URL; otherwise the click does
        // nothing, even if the button is visible.
        if (ConfigInfo.IsShowWebSite && !string.IsNullOrEmpty(ConfigInfo.WEB_SITE_URL))
        {
            CommonManager.OpenWebUrl(ConfigInfo.WEB_SITE_URL);
        }
    }
    private void OnBtnGameSet()
    {
        // Loads the settings prefab under the second UI layer.
        StartCoroutine(CommonManager.LoadMainGameObject(0, true, "/Prefab/NGUI/Hall_Set.u3d", HallManager.Instance.Parent_SecondUI));
    }
}
