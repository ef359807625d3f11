// Stand-in for the third-party sign-in service (QQ / WeChat): sign-in is not available here, every request is refused.
using UnityEngine;

public class ThirdPartyLogin
{
    static ThirdPartyLogin myInstance;

    public static ThirdPartyLogin Instance
    {
        get
        {
            if (myInstance == null)
            {
                myInstance = new ThirdPartyLogin();
            }
            return myInstance;
        }
    }

    public void QQPlatformLogin()
    {
        Refuse("QQ");
    }

    public void WechatPlatformLogin()
    {
        Refuse("WeChat");
    }

    // No account is ever handed back, so no login follows.
    void Refuse(string platform)
    {
        Debug.LogWarning("ThirdPartyLogin: " + platform + " sign-in is not available.");
    }
}
