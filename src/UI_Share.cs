/*
 * Shows a share panel with a QR image. Awake deactivates the object, so Start runs only when
 * something activates it. Start then finds the close button and the image widget and downloads the
 * image once for this component. GetTexture makes the panel active after the image is set, or
 * right away when no share URL is configured. After a download error it stops without changing the
 * texture. Close only deactivates the panel, so reopening it does not download again.
 */
using UnityEngine;
using System.Collections;

public class UI_Share : MonoBehaviour
{

    UIButton UIBtn_Close;
    UITexture UISprite_2WM;

    void Awake()
    {
        gameObject.SetActive(false);
    }
	void Start () {
        UIBtn_Close = gameObject.transform.FindChild("Share/Button_Close").GetComponent<UIButton>();
        UISprite_2WM = gameObject.transform.FindChild("Share/2WM").GetComponent<UITexture>();
        if (UIBtn_Close)
        {
            EventDelegate.Set(UIBtn_Close.onClick, OnBtnClosePress);
        }
        StartCoroutine(GetTexture());
	}
	

	void Update () {
	
	}

    void OnBtnClosePress()
    {
        gameObject.SetActive(false);
    }

   IEnumerator GetTexture()
    {
        string logoUrl = string.Empty;
        if (string.IsNullOrEmpty(ConfigInfo.ShareUrl))
        {
            //这个值得到的是空值
            gameObject.SetActive(true);
            yield break;
        }
        // A value containing "http:" or "https:" is used as a full URL. Any other value is treated as a path
        // under the web asset-bundle location.
        if (ConfigInfo.ShareUrl.Contains("http:") || ConfigInfo.ShareUrl.Contains("https:"))
        {
            logoUrl = ConfigInfo.ShareUrl;
        }
        else
        {
            logoUrl = CommonManager.WebAssetbundlePath() + ConfigInfo.ShareUrl;
        }
        // When the image widget is missing, nothing is downloaded and the panel is only activated.
        if (UISprite_2WM != null)
        {
            WWW www = new WWW(logoUrl);
            yield return www;
            if (www.error != null)
            {
                NGUIDebug.Log("  获取动态的2维码出错 error:" + www.error);
                yield break;
            }
           
            UISprite_2WM.mainTexture = www.texture as Texture;
            UISprite_2WM.MakePixelPerfect();
        }
        gameObject.SetActive(true);
        NGUIDebug.Log("@@@@@@@@@@@@     ShareUrl:" + ConfigInfo.ShareUrl);
    }


}
