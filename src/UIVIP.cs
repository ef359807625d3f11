/*
 * Shows the VIP panel from HallManager.RefrashVIPInfo. ShowTopInfo fills the level text, the
 * progress bar and the next-level hint. ShowLevelInfo activates one level label and picks whether
 * the gold or the diamond gift group is shown. Both are public so the panel can be refreshed after
 * the data changes. The gift buttons send open requests through the ZServer socket and disable
 * themselves once a request is sent. The gold gift needs a VIP level above 0, and the diamond gift
 * needs enough treasure.
 */
using UnityEngine;

public class UIVIP : MonoBehaviour
{

    public UILabel UILbl_Level;
    public UILabel UILbl_NextLevelTishi;
    public UISlider UISlider_NextVIP;
    public UIButton UIBtn_Pay;
    public UIButton UIBtn_Close;
    public UIButton UIBtn_BackCollider;
    public UIButton UIBtn_GoldOpen;
    public UIButton UIBtn_DiamonOpen;
    public GameObject Obj_GoldTeam;
    public GameObject Obj_DiamondTeam;
    public UILabel[] VIPLabels;

	// Use this for initialization
	void Start () {
        EventDelegate.Set(UIBtn_Pay.onClick, OnBtnPayPress);
        EventDelegate.Set(UIBtn_Close.onClick, OnBtnClosePress);
        EventDelegate.Set(UIBtn_BackCollider.onClick, OnBtnClosePress);
        EventDelegate.Set(UIBtn_GoldOpen.onClick, OnBtnOpenGoldGiftPress);
        EventDelegate.Set(UIBtn_DiamonOpen.onClick, OnBtnOpenDiamondGiftPress);
        ShowTopInfo();
        ShowLevelInfo();
	}

    public void ShowLevelInfo()
    {
        // Level 0 is shown with the level-1 label. Labels are indexed by level minus one, so level
        // 3 shows VIPLabels[2], and the array needs an entry for every level that can arrive.
        int tempVIPLevel = 1;
        if (HallManager.RefrashVIPInfo.iVipLevel > 0)
        {
            tempVIPLevel = HallManager.RefrashVIPInfo.iVipLevel;
        }
        for (int i = 0; i < VIPLabels.Length; i++)
        {
            VIPLabels[i].gameObject.SetActive(false);
        }
        VIPLabels[tempVIPLevel - 1].gameObject.SetActive(true);

        // Gold status 0 shows the gold group. Otherwise the diamond group is shown, and its button
        // is enabled only while the diamond status is 0.
        if (HallManager.RefrashVIPInfo.ucGoldSpreeStatus == 0)
        {
            Obj_GoldTeam.SetActive(true);
            Obj_DiamondTeam.SetActive(false);
        }
        else
        {
            Obj_GoldTeam.SetActive(false);
            Obj_DiamondTeam.SetActive(true);
            if (HallManager.RefrashVIPInfo.ucDiamonSpreeStatus == 0)
            {
                UIBtn_DiamonOpen.isEnabled = true;
            }
            else
            {
                UIBtn_DiamonOpen.isEnabled = false;
            }
        }
    }

	public  void ShowTopInfo()
    {
        if (HallManager.RefrashVIPInfo.iVipLevel == 0)
        {
            UILbl_Level.text = "w";
        }
        else
        {
            UILbl_Level.text = "vip" + HallManager.RefrashVIPInfo.iVipLevel;
        }

        // A level of 10 or more is treated as maximum: the bar is full and the max-level text is
        // shown.
        if (HallManager.RefrashVIPInfo.iVipLevel >= 10)
        {
            UILbl_NextLevelTishi.text = "恭喜您，已经满级了！";
            UISlider_NextVIP.value = 1;
        }
        else
        {
            Debug.Log(" iNextLevelTreasure:" + HallManager.RefrashVIPInfo.iNextLevelTreasure + "  iRechangeNum:" + HallManager.RefrashVIPInfo.iRechangeNum);
            // The float cast prevents integer division. For example, 300 recharged against 1000
            // gives 0.3.
            UISlider_NextVIP.value = HallManager.RefrashVIPInfo.iRechangeNum / (float)HallManager.RefrashVIPInfo.iNextLevelTreasure;
            UILbl_NextLevelTishi.text = "再充值" + HallManager.RefrashVIPInfo.iNextLevelTreasure + "元宝，您将享受VIP" + HallManager.RefrashVIPInfo.iNexVipLevel + "特权！";
        }
	}

    void OnBtnPayPress()
    {

    }

    void OnBtnClosePress()
    {
        Loading.Instance.DestroyGameObject(this.gameObject);
    }

    void OnBtnOpenGoldGiftPress()
    {
        if (HallManager.RefrashVIPInfo.iVipLevel > 0)
        {
            MSG_C_OPEN_VIP_GOLDSPREE_REQ vip_goldspree = new MSG_C_OPEN_VIP_GOLDSPREE_REQ();
            vip_goldspree.iUserID = CommonBase._MyUserInfo.uiUserID;
            NetController.Instance.ZServerManager.ZServerSocket.SendData(vip_goldspree, 16777225, 8);
            // ShowLevelInfo never touches this button, so it stays disabled until the panel is
            // created again.
            UIBtn_GoldOpen.isEnabled = false;
        }
        else
        {
            // The callback is empty, so the box only informs the player.
            Loading.Instance.ShowBoxMsg("你现在还不是VIP会员，还没有资格领取黄金礼包，请您充值成为VIP后再领取！", () => {}, true, false, false, false);
        }
    }

    void OnBtnOpenDiamondGiftPress()
    {
        Loading.Instance.ShowBoxMsg("恭喜您拥有开启钻石礼包的尊贵特权，您将享有花费" + HallManager.RefrashVIPInfo.iDiamondTrearsure + "元宝即可获得" + HallManager.RefrashVIPInfo.iDiamondRewardMomey + CommonManager.GetMoneyName() + "的优惠待遇，每天限购一次哦，亲！还不赶快行动！", OnBtnOpenDiamondConfirmPress, false, false, false, false);
    }

    void OnBtnOpenDiamondConfirmPress()
    {
        // Treasure is checked before sending. For example, 500 treasure against a price of 1000
        // shows the note, sends nothing and leaves the button enabled.
        if (CommonBase._MyUserInfo.iTreasure >= HallManager.RefrashVIPInfo.iDiamondTrearsure)
        {
            MSG_C_OPEN_VIP_DIAMONDSPREE_REQ vip_diamondspree = new MSG_C_OPEN_VIP_DIAMONDSPREE_REQ();
            vip_diamondspree.iUserID = CommonBase._MyUserInfo.uiUserID;
            NetController.Instance.ZServerManager.ZServerSocket.SendData(vip_diamondspree, 16777225, 12);
            UIBtn_DiamonOpen.isEnabled = false;
        }
        else
        {
            Loading.Instance.ShowNoteMsg("元宝不足，请您充值后再领取！");
        }
    }
   
	
}
