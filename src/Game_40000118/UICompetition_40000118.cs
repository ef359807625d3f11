/*
 * Displays the competition rules: entry score, three prizes, duration and extra score. The values
 * come from a static CMD_S_CompetitionRule, which must be assigned before Start runs. Start wires
 * the close button and fills the labels. Closing plays the fade in reverse and then asks
 * GameManager_40000118 to destroy the panel. An assigned bundle is unloaded with its assets on
 * destroy.
 */
using UnityEngine;
using Mono.Xml;
using System.Security;

namespace Game_40000118
{
	public class UICompetition_40000118 : MonoBehaviour
	{
		public UIButton UIBtn_Close;
		public UILabel UIL_Score;
		public UILabel UIL_FirstReward;
		public UILabel UIL_SecondReward;
		public UILabel UIL_ThirdReward;
		public UILabel UIL_ExtraScore;
		public UILabel UIL_Time;
		public AssetBundle assetBundle;
		/// <summary>
		/// Static so that UICompetitionReward_40000118 can read the same rule data without holding
		/// a reference to this panel.
		/// </summary>
		public static CMD_S_CompetitionRule CompetitionRuleData;
		// Use this for initialization
		void Start ()
		{
			if (UIBtn_Close)
			{
				EventDelegate.Set(UIBtn_Close.onClick, OnBtnClosePress);
			}
			RefreshUI ();
		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}

		public void  DestroyGameObject()
		{
			GameManager_40000118.Instance.DestroyGameObject (this.gameObject);
		}
	
		private void  OnBtnClosePress()
		{
			this.GetComponent<TweenAlpha>().PlayReverse();
			// SetOnFinished replaces any earlier finish callbacks, so only the destroy runs after
			// the reverse fade.
			this.GetComponent<TweenAlpha>().SetOnFinished(this.DestroyGameObject );
		}
		
		public void RefreshUI(){
			UIL_Score.text =  CompetitionRuleData.iCompetitionLowScore.ToString();
			UIL_FirstReward.text = CompetitionRuleData.iFirstAward.ToString();
			UIL_SecondReward.text = CompetitionRuleData.iSecondAward.ToString();
			UIL_ThirdReward.text = CompetitionRuleData.iThirdAward.ToString();
			UIL_Time.text = CompetitionRuleData.iCompetitionTime.ToString();
			UIL_ExtraScore.text = CompetitionRuleData.iExtraScore.ToString();
		}
		
		void OnDestroy()
		{
			if(assetBundle)
			{
				assetBundle.Unload(true);
				assetBundle = null;
			}
		}
	}
}
