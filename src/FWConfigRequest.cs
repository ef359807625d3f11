/*
 * Fetches this area's payment configuration from the web service and stores an app id and a
 * partner id in ConfigInfo. RequestFwConfig starts a coroutine that waits, sends a WWW GET, parses
 * the JSON, and hands the first two '|' parts of data to InitFW.
 */
using UnityEngine;
using System.Collections;

using LitJson;

public class FWConfigRequest : MonoBehaviour {

    public static FWConfigRequest m_Instance;

    public static FWConfigRequest Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType<FWConfigRequest>();
            }
            return m_Instance;
        }
    }

    // Use this for initialization
    void Awake()
    {
        m_Instance = this;
    }

    public void RequestFwConfig()
    {
        Debug.Log("Start Request FW Config");
        StartCoroutine(GetConfigAndInitFw());
    }

    IEnumerator GetConfigAndInitFw()
    { 
        yield return new WaitForSeconds(0.5f);
        string url = ConfigInfo.WEB_SERVICE_URL + "/JuBaoYunPay_Init.britetro?areaId=" + ConfigInfo.AreaID + "&IsSign=0";
        Debug.Log("fw url = " + url);
        WWW request = new WWW(url);
        yield return request;
        // On a request error, a new coroutine repeats the whole attempt, including the half-second
        // wait, and this continues for as long as errors occur.
        if (!string.IsNullOrEmpty(request.error))
        {
            StartCoroutine(GetConfigAndInitFw());
        }
        else
        {
            string result = request.text;
            JsonData jd = JsonMapper.ToObject(result);
            string code = jd["code"].ToString();
            string msg = jd["msg"].ToString();
            Debug.Log("FW Config return result = " + request.text);
            // Any other code ends the coroutine with ConfigInfo unchanged; data needs at least two
            // '|' parts, e.g. "A|B" gives app id A and partner B.
            if (code == "1000")
            {
                string[] configs = jd["data"].ToString().Split('|');
                //0是appid 1是merchant 
                this.InitFW(configs[0], configs[1]);
            }
        }
    }


    private void InitFW(string merchatAppid, string partnerId)
    { 
        Debug.Log("Start Init FW Config");
        ConfigInfo.JuBaoYunAppID = merchatAppid;
        ConfigInfo.JuBaoYunParterID = partnerId;
    }
}
