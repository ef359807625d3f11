/*
 * Shows one shop entry and handles its purchase. UIShop sets PropInfoItem and then runs
 * ShowPropInfo. That fills the price and bonus labels and loads the image from an asset bundle
 * keyed by prop id, downloading it with the item's version when it is not yet available. Buy opens
 * a confirmation box. Confirming sends a purchase request for one unit and records the item's
 * money type on HallManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class UIShopItem : MonoBehaviour
{

    public UIButton UIBtn_Buy;
    public UITexture UITexture_PropImage;
    public UILabel UILbl_Price;
    public UILabel UILbl_PresentGold;
    public PropInfo PropInfoItem;
    // Use this for initialization


    void Start()
    {
        EventDelegate.Set(UIBtn_Buy.onClick, OnBtnBuyPress);

    }

    public IEnumerator ShowPropInfo()
    {
        UILbl_Price.text = PropInfoItem.Price + CommonManager.GetMoneyTypeName(PropInfoItem.MoneyType);
        UILbl_PresentGold.text = PropInfoItem.PresentGold + "富贵豆";
        if (UITexture_PropImage != null)
        {
            // For example, prop id 201 gives the key "prop/201.jpg".
            string bundleUrl = "prop/" + PropInfoItem.Propid + ".jpg";
            AssetBundle bundle = AssetBundleManager.GetAssetBundle(bundleUrl);
            if (bundle == null)
            {
                // Waits for the download to finish, then looks up the bundle again. If it is still
                // missing, the image is left unchanged.
                yield return StartCoroutine(AssetBundleManager.DownloadAssetBundle(bundleUrl, PropInfoItem.Version));
                bundle = AssetBundleManager.GetAssetBundle(bundleUrl);
            }
            if (bundle != null)
            {
                UITexture_PropImage.mainTexture = bundle.mainAsset as Texture;
            }
        }
    }

    string GetPropImageName(int propID)
    {
        // For example, prop id 203 gives "UI_ShopItem_3".
        return "UI_ShopItem_" + (propID - 200);
    }

    int GetPresentOtherNum(int propID)
    {
        // Only ids 201 to 204 map to a non-zero amount. 200 and any other id give 0.
        if (propID == 200)
        {
            return 0;
        }
        else if (propID == 201)
        {
            return 6000;
        }
        else if (propID == 202)
        {
            return 15000;
        }
        else if (propID == 203)
        {
            return 40000;
        }
        else if (propID == 204)
        {
            return 300000;
        }
        return 0;
    }

    void OnBtnBuyPress()
    {
        Loading.Instance.ShowBoxMsg("确定要花" + PropInfoItem.Price + CommonManager.GetMoneyTypeName(PropInfoItem.MoneyType) + "购买吗？", OnConfirmPay, false, false, false, false);
    }

    void OnConfirmPay()
    {
        TAG_PROP_BUY prop_buy = new TAG_PROP_BUY();
        prop_buy.dwUserID = CommonBase._MyUserInfo.uiUserID;
        // The money type is stored on HallManager as well as sent, because the request has no
        // field for it.
        HallManager.MoneyType = PropInfoItem.MoneyType;
        prop_buy.nPropID = PropInfoItem.Propid;
        prop_buy.iPropPayMoney = PropInfoItem.Price;
        prop_buy.nPropBuyCount = 1;
        prop_buy.iPresentGold = PropInfoItem.PresentGold;
        prop_buy.nIPC = -1;
        NetZServer.Instance.ZServerSocket.SendData(prop_buy, 140, 3);
    }
}
