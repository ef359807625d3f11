/*
 * Shows the competition reward panel. It fills the three prize labels from the static rule data
 * held by UICompetition_40000118 and sets a countdown label. Hide shrinks the rule and reward
 * panels toward a button while the whole panel fades, and destroys the panel when the fade ends.
 * An assigned asset bundle is unloaded, with its loaded assets, when the object is destroyed.
 */
using UnityEngine;
using Mono.Xml;
using System.Security;

namespace Game_40000118
{
	public class UICompetitionReward_40000118 : MonoBehaviour
	{
		public GameObject game_title;
		public GameObject game_reward;
		public GameObject game_rule;
		public GameObject game_tips;
		public UILabel prepare_time;
		
		public UILabel[] reward_label = new UILabel[3];
		public AssetBundle assetBundle;
		
		
		
		public void Show(int _time)
		{
			// Reads the static CompetitionRuleData, so it must be assigned before Show is called.
			reward_label[0].text = UICompetition_40000118.CompetitionRuleData.iFirstAward.ToString();
			reward_label[1].text = UICompetition_40000118.CompetitionRuleData.iSecondAward.ToString();
			reward_label[2].text = UICompetition_40000118.CompetitionRuleData.iThirdAward.ToString();
			UpdateTime(_time);
		}
		
		public void Hide(GameObject _btn)
		{
			// The final argument makes the target a world position, so both panels move toward the
			// button over one second while shrinking to a tenth of their size.
			TweenPosition.Begin(game_rule, 1.0f, _btn.transform.position, true);
			TweenPosition.Begin(game_reward, 1.0f, _btn.transform.position, true);
			TweenScale.Begin(game_rule, 1.0f, Vector3.one * 0.1f);
			TweenScale.Begin(game_reward, 1.0f, Vector3.one * 0.1f);
			GetComponent<TweenAlpha>().Play();
			// The panel is destroyed only after the fade completes.
			GetComponent<TweenAlpha>().AddOnFinished(delegate() {
				Destroy(this.gameObject);
			});
		}
		
		public void UpdateTime(int _time)
		{
			prepare_time.text = _time.ToString();
		}
		
		void OnDestroy()
		{
			if(assetBundle)
			{
				// Passing true also unloads the assets that were loaded from the bundle.
				assetBundle.Unload(true);
				assetBundle = null;
			}
		}
	}
}
