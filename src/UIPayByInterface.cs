/*
 * Shows the payment-method chooser. Start lays out the buttons enabled by ConfigInfo flags from
 * left to right, then may replace the Alipay and Weixin buttons with a single UIBtn_FanWeiPay
 * button. Each click records the chosen way in PayConfigInfo.SelectPayWay, loads the next screen
 * from an asset bundle and hides this one. The static Instance points at the live chooser.
 * Movement of the Game_Team UIGame is off while the chooser is enabled and back on when it is
 * destroyed.
 */
using UnityEngine;

public class UIPayByInterface : MonoBehaviour {

	public UIButton UIBtn_Alipay;
	public UIButton UIBtn_Weixin;
	public UIButton UIBtn_Cardpay;
	
	public UIButton UIBtn_AppStorePay;
	public UIButton UIBtn_FanWeiPay;
	public UIButton UIBtn_Close;
	
	public UILabel UILb_MyMoney;
	/// <summary>
	/// Set in Awake and cleared in OnClick_Close.
	/// </summary>
	public static UIPayByInterface Instance ;
	
	void Awake()
	{
		Instance = this ;
	}
	
	void OnEnable()
	{
		GameObject obj = GameObject.Find("Game_Team");
		if(obj != null)
		{
			// Runs again on each re-enable, since ShowNextUI only deactivates this object.
			obj.GetComponent<UIGame>().IsMoveEnable = false ;
		}
	}
	
	void OnDestroy()
	{
		GameObject obj = GameObject.Find("Game_Team");
		if(obj != null)
		{
			obj.GetComponent<UIGame>().IsMoveEnable = true ;
		}
	}
	
	void Start()
	{
		EventDelegate.Set(UIBtn_Close.onClick, OnClick_Close);
		
		// count is the slot for the next shown button, and x is -270 + count * 180, so the first
		// three shown buttons sit at -270, -90 and 90 whichever methods are disabled.
		int count = 0;
		if(ConfigInfo.IsAlipay)
		{
			if(UIBtn_Alipay != null)
			{
				EventDelegate.Set(UIBtn_Alipay.onClick, OnClick_Alipay);
				
				Vector3 vec3 = UIBtn_Alipay.transform.localPosition;
				UIBtn_Alipay.transform.localPosition = new Vector3(-270 + count * 180, vec3.y, vec3.z);
				count++;
				UIBtn_Alipay.gameObject.SetActive(true);
			}
		}
		else
		{
			if(UIBtn_Alipay != null)
			{
				UIBtn_Alipay.gameObject.SetActive(false) ;
			}
		}
		
		if(ConfigInfo.IsWeiXinpay)
		{
			if(UIBtn_Weixin != null)
			{
				EventDelegate.Set(UIBtn_Weixin.onClick, OnClick_Weixin);
				
				Vector3 vec3 = UIBtn_Weixin.transform.localPosition;
				UIBtn_Weixin.transform.localPosition = new Vector3(-270 + count * 180, vec3.y, vec3.z);
				count++;
				UIBtn_Weixin.gameObject.SetActive(true);
			}
		}
		else
		{
			if(UIBtn_Weixin != null)
			{
				UIBtn_Weixin.gameObject.SetActive(false) ;
			}
		}
		
		if(ConfigInfo.IsCardpay)
		{
			if(UIBtn_Cardpay != null)
			{
				EventDelegate.Set(UIBtn_Cardpay.onClick, OnClickCardpay);
				
				Vector3 vec3 = UIBtn_Cardpay.transform.localPosition;
				UIBtn_Cardpay.transform.localPosition = new Vector3(-270 + count * 180, vec3.y, vec3.z);
				count++;
				UIBtn_Cardpay.gameObject.SetActive(true);
			}
		}
		else
		{
			if(UIBtn_Cardpay != null)
			{
				UIBtn_Cardpay.gameObject.SetActive(false) ;
			}
		}
		
		// When present, the App Store button is hidden here but still wired; the FanWei/JTPay swap
		// happens only inside this check.
		if(UIBtn_AppStorePay != null)
		{
			UIBtn_AppStorePay.gameObject.SetActive(false);

			EventDelegate.Set(UIBtn_AppStorePay.onClick, OnClick_AppStore);
            if (ConfigInfo.IsFW)
            {
                if (UIBtn_FanWeiPay != null)
                {
                    // Takes Alipay's current position, and Cardpay takes Weixin's, before both are
                    // hidden.
                    UIBtn_FanWeiPay.transform.localPosition = UIBtn_Alipay.transform.localPosition;
                    UIBtn_FanWeiPay.gameObject.SetActive(true);

                    EventDelegate.Set(UIBtn_FanWeiPay.onClick, OnClick_FanWei);
                    //将支付宝 微信 支付的位置让出来
                    UIBtn_Cardpay.transform.localPosition = UIBtn_Weixin.transform.localPosition;
                    UIBtn_Alipay.gameObject.SetActive(false);
                    UIBtn_Weixin.gameObject.SetActive(false);
                }
            }
            else if (ConfigInfo.IsJTPay)
            {
                // Same swap as above, but the shared button starts JTPay instead.
                if (UIBtn_FanWeiPay != null)
                {
                    UIBtn_FanWeiPay.transform.localPosition = UIBtn_Alipay.transform.localPosition;
                    UIBtn_FanWeiPay.gameObject.SetActive(true);

                    EventDelegate.Set(UIBtn_FanWeiPay.onClick, OnClick_JTPay);

                    UIBtn_Cardpay.transform.localPosition = UIBtn_Weixin.transform.localPosition;
                    
                    UIBtn_Alipay.gameObject.SetActive(false);
                    UIBtn_Weixin.gameObject.SetActive(false);
                }
            }
            
		}
			
		UpdateMyMoney();
	}
	
	public void UpdateMyMoney()
	{
		// Shows the money held in CommonBase._MyUserInfo at call time; the label does not update
		// on its own.
		UILb_MyMoney.text = CommonBase._MyUserInfo.iMoney.ToString();
	}
	
	void OnClick_Alipay()
	{
		PayConfigInfo.SelectPayWay = PAYBYWAY.ALIPAY ;
		ShowNextUI();
	}
	
	void OnClickCardpay()
	{
		PayConfigInfo.SelectPayWay = PAYBYWAY.CardPay ;
		ShowCardPayUI();
	}
	
	void OnClick_Weixin()
	{
		PayConfigInfo.SelectPayWay = PAYBYWAY.WEIXIN ;
		ShowNextUI();
	}

    void OnClick_FanWei()
    {
        PayConfigInfo.SelectPayWay = PAYBYWAY.FanWei;
        ShowNextUI();
    }

    void OnClick_JTPay()
    {
        PayConfigInfo.SelectPayWay = PAYBYWAY.JTPay;
        ShowNextUI();
    }
	
	void OnClick_AppStore()
	{
		PayConfigInfo.SelectPayWay = PAYBYWAY.APPSTOREPAY ;
		ShowNextUI();
	}
	
	void OnClick_Close()
	{
		// Cleared before destruction so Instance does not point at a destroyed chooser.
		Instance = null ;
		Loading.Instance.DestroyGameObject(this.gameObject);
	}
	
	void ShowNextUI()
	{
		// Skin type 0 parents the loaded screen under Parent_SecondUI and any other under
		// Parent_Root; the chooser is only hidden, not destroyed, so OnEnable runs again if it is
		// shown again.
		StartCoroutine(CommonManager.CreateGameObjectFromAssetBundle (false, "/Prefab/Hall/Hall_CZ.u3d", (GameObject obj)=>
        {
        		if(ConfigInfo.CurSkinType == 0)
        		{
					obj.transform.parent = HallManager.Instance.Parent_SecondUI ;
        		}
        		else
        		{
        			obj.transform.parent = HallManager.Instance.Parent_Root ;
        		}
				
				obj.transform.localPosition = Vector3.zero ;
				obj.transform.localScale = Vector3.one ;
				this.gameObject.SetActive(false);			
        })) ;
	}
	
	void ShowCardPayUI()
	{
		// Unlike ShowNextUI, the card screen goes under Parent_SecondUI whatever the skin.
		StartCoroutine(CommonManager.CreateGameObjectFromAssetBundle (false, "/Prefab/Hall/Hall_Card.u3d", (GameObject obj)=>
        {
			obj.transform.parent = HallManager.Instance.Parent_SecondUI ;
			obj.transform.localPosition = Vector3.zero ;
			obj.transform.localScale = Vector3.one ;
			this.gameObject.SetActive(false);			
        })) ;
	}
}
