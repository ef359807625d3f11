/*
 * Represents one notice entry, either an image notice or a word notice, set by UINotice before
 * use. Image entries download their picture and open their WebUrl when clicked. Word entries show
 * a title and date. On click they request the notice's full text from the web service, strip HTML
 * tags and a few entities, and show it in the parent panel's detail label while hiding the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Britetro.ServiceSDK.Data;
using Britetro.ServiceSDK.Common;
using LitJson;
using System;
using System.Text.RegularExpressions;

public class UINoticeItem : MonoBehaviour
{
	public UITexture UITexture_Image;	
	public UILabel UILbl_Title;
	public UILabel UILbl_Time;
	
	[HideInInspector]
	public UINotice NoticeManager;
	
	public ImageNotice TheImageNotice;
	public WordNotice TheWordNotice;
	
	/// <summary>
	/// Blocks a second detail request while one is in flight; cleared when the request finishes,
	/// whether it failed or not.
	/// </summary>
	bool IsLoading = false;
	
	void Start()
	{
	}
	
	public IEnumerator ShowImageNotice()
	{
		if(UITexture_Image != null)
		{
			WWW www = new WWW(CommonManager.WebAssetbundlePath() + TheImageNotice.PhoneImgUrl);
			yield return www;	

			// On error the texture is left unchanged.
			if(www.error != null)
			{
				NGUIDebug.Log("  获取动态的logo出错 error:" + www.error) ;
				yield break;
			}
			
			UITexture_Image.mainTexture = www.texture;
			UITexture_Image.MakePixelPerfect();
		}
	}
	
	public void ShowWordNotice()
	{
		UILbl_Title.text = TheWordNotice.Title;
		
		DateTime time;
				
		if(DateTime.TryParse(TheWordNotice.Date , out time))
		{
			// A parsable date-time is cut to year-month-day; otherwise the raw text is shown as
			// is.
			UILbl_Time.text = time.ToString("yyyy-MM-dd");
		}
		else
		{
			UILbl_Time.text = TheWordNotice.Date;
		}
	}

	void OnClick()
	{
		// The image notice takes precedence: if both notices are set, the word branch never runs.
		if(TheImageNotice != null)
		{
			if(!string.IsNullOrEmpty(TheImageNotice.WebUrl))
			{
				Application.OpenURL(TheImageNotice.WebUrl);
			}
		}
		else if(TheWordNotice != null && !IsLoading)
		{
			IsLoading = true;
			
			StartCoroutine(GetNoticeDetail());
		}
	}
	
	IEnumerator GetNoticeDetail()
	{
		Loading.Instance.ShowLoadingMsg ("正在加载中", "获取公告详细内容超时");
		
		List<Parameter> param = new List<Parameter> 
		{
			new Parameter("areaId", ConfigInfo.AreaID.ToString())	,
			new Parameter("nId", TheWordNotice.ID.ToString())
		}; 		
		
		string webUrl = ConfigInfo.WEB_SERVICE_URL + "/News_Detailed.britetro?" + ParameterUtils.GetParamesQuery(param); 
		Debug.Log("  请求公告的详细内容 webUrl:" + webUrl);
		webUrl = webUrl.Replace(" " , string.Empty);
		WWW www = new WWW(webUrl);
		yield return www;
		
		Loading.Instance.HideLoadingMsg() ;
		IsLoading = false;
		
		if (!string.IsNullOrEmpty (www.error)) 
		{
			Loading.Instance.ShowNoteMsg("获取公告失败！");
		}
		else
		{
			string dataStr = www.text;
			Debug.Log("  @@@@@@@@@ dataStr:" + dataStr);
			
			JsonData jd = JsonMapper.ToObject(dataStr) as JsonData;
			string code = jd["code"].ToString() ;
			string msg = jd["msg"].ToString() ;
		
			// Any other code leaves the list view as it is and shows no message.
			if(code.Equals("1000"))
			{
				NoticeManager.Parent_WordNotice.gameObject.SetActive(false);
				
				NoticeManager.UILbl_WordNoticeDetail.gameObject.SetActive(true);
				NoticeManager.UIBtn_Return.gameObject.SetActive(true);
				
				string content = jd["data"]["Content"].ToString();
				
				// Removes every opening or closing tag, so <p>Hi</p> becomes Hi, before the
				// entities are replaced.
				string pattern = "</?[^>]*>" ;
				content = Regex.Replace(content , pattern , string.Empty);
				content = Regex.Replace(content , "&nbsp;" , " ").Replace("&mdash;" , "—").Replace("&ldquo;" , "“").Replace("&rdquo;" , "”");
				
				NoticeManager.UILbl_WordNoticeDetail.text = content;
			}
		}
	}
}
