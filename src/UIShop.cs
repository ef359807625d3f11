/*
 * Runs the shop window. Start wires the buttons, shows treasure and bank from
 * CommonBase._MyUserInfo, and starts a coroutine that downloads the prop list as XML. Each <item>
 * element becomes a PropInfo and an instance of Pre_ShopItem under Parent_ShopItem. Its UIShopItem
 * then loads its own image on a coroutine started here. The grid is laid out once, after all items
 * are added. Pay opens the payment page in a web view, and both return buttons destroy the window
 * through Loading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIShop : MonoBehaviour
{
    public UIButton UIBtn_Return;
    public UIButton UIBtn_BackClose;
    public UIButton UIBtn_Pay;
    public UILabel UILbl_Yuanbao;
    public UILabel UILbl_Bank;
    public Transform Parent_ShopItem;
    public GameObject Pre_ShopItem;
    // Use this for initialization
    void Start()
    {
        EventDelegate.Set(UIBtn_Return.onClick, OnBtnReturnPress);
        EventDelegate.Set(UIBtn_BackClose.onClick, OnBtnReturnPress);
        EventDelegate.Set(UIBtn_Pay.onClick, OnBtnPayPress);
        ShowPlayerInfo();
        StartCoroutine(ShowShopItemList());
    }

    public void ShowPlayerInfo()
    {
        UILbl_Yuanbao.text = CommonBase._MyUserInfo.iTreasure.ToString();
        UILbl_Bank.text = CommonBase._MyUserInfo.iBank.ToString();
    }

    IEnumerator ShowShopItemList()
    {
        Loading.Instance.ShowLoadingMsg("正在获取商城信息", "获取超时！");
        // The random query value, from 1 to 999998, changes the URL on each request so that an
        // earlier cached copy is not reused.
        WWW www = new WWW(ConfigInfo.WEB_SITE_URL + "/Phone/Prop/prop.xml?xRand=" + UnityEngine.Random.Range(1, 999999));
        yield return www;
        // The loading message is hidden before the result is checked, so it closes on both success
        // and failure.
        Loading.Instance.HideLoadingMsg();

        if (www.error != null)
        {
            Debug.LogError("获取商城信息错误！！ error:" + www.error);
            Loading.Instance.ShowNoteMsg("获取失败！");
        }
        else
        {
            Mono.Xml.SecurityParser sp = new Mono.Xml.SecurityParser();
            // Trim strips whitespace around the text before parsing. If int.Parse below throws on
            // a non-numeric field, the coroutine stops there. Items already created stay, and the
            // grid is not repositioned.
            sp.LoadXml(www.text.Trim());
            System.Security.SecurityElement SE = sp.ToXml();
            foreach (System.Security.SecurityElement element in SE.Children)
            {
                if (element.Tag.Equals("item"))
                {
                    PropInfo propItem = new PropInfo();
                    // Unknown child tags are ignored. A missing tag leaves that PropInfo field at
                    // its default.
                    foreach (System.Security.SecurityElement item in element.Children)
                    {
                        if (item.Tag.Equals("propid"))
                        {
                            propItem.Propid = int.Parse(item.Text);
                        }
                        else if (item.Tag.Equals("version"))
                        {
                            propItem.Version = int.Parse(item.Text);
                        }
                        else if (item.Tag.Equals("price"))
                        {
                            propItem.Price = int.Parse(item.Text);
                        }
                        else if (item.Tag.Equals("vipprice"))
                        {
                            propItem.Vipprice = int.Parse(item.Text);
                        }
                        else if (item.Tag.Equals("propname"))
                        {
                            propItem.Propname = item.Text;
                        }
                        else if (item.Tag.Equals("moneyType"))
                        {
                            propItem.MoneyType = int.Parse(item.Text);
                        }
                        else if (item.Tag.Equals("intro"))
                        {
                            propItem.Intro = item.Text;
                        }
                        else if (item.Tag.Equals("proptype"))
                        {
                            propItem.Proptype = int.Parse(item.Text);
                        }
                        else if (item.Tag.Equals("presentGold"))
                        {
                            propItem.PresentGold = int.Parse(item.Text);
                        }
                    }
                    GameObject go = Instantiate(Pre_ShopItem) as GameObject;
                    // After parenting, the local position and scale are reset so the item sits at
                    // the grid's scale. UIGrid then sets the final position.
                    go.transform.parent = Parent_ShopItem;
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = Vector3.one;
                    go.SetActive(true);
                    UIShopItem shopItem = go.GetComponent<UIShopItem>();
                    shopItem.PropInfoItem = propItem;
                    // The coroutine runs on the shop, not on the item, and is not awaited, so item
                    // images load side by side.
                    StartCoroutine(shopItem.ShowPropInfo());
                }
            }
            // repositionNow makes UIGrid lay out all the new children on its next update.
            Parent_ShopItem.GetComponent<UIGrid>().repositionNow = true;
        }
    }

    void OnBtnPayPress()
    {
        JavaManager.Instance.StartWebView(ConfigInfo.WEB_SITE_URL + "/pay/?userName=" + HallManager.MyUserInfo.szLoginID);
    }

    void OnBtnReturnPress()
    {
        Loading.Instance.DestroyGameObject(this.gameObject);
    }
}
