/*
 * Shows the tournament prize and countdown panel. Show fills the three prize labels from
 * UICompetition.CompetitionRuleData and sets the countdown, and UpdateTime refreshes the countdown
 * afterwards. Hide moves the rule and prize panels toward a given button and shrinks them over one
 * second while the whole panel fades, then destroys the panel when the fade ends.
 */
using UnityEngine;

namespace Game_42000106
{
	public class UICompetition_Reward : MonoBehaviour
	{
        public GameObject game_title;
        public GameObject game_reward;
        public GameObject game_rule;
        public GameObject game_tips;
        public UILabel prepare_time;
        public UILabel[] reward_label = new UILabel[3];
		
        public void Show(int _time)
        {
            reward_label[0].text = UICompetition.CompetitionRuleData.iFirstAward.ToString();
            reward_label[1].text = UICompetition.CompetitionRuleData.iSecondAward.ToString();
            reward_label[2].text = UICompetition.CompetitionRuleData.iThirdAward.ToString();
            UpdateTime(_time);
        }

        public void Hide(GameObject _btn)
        {
            // The final true tells the tween to work in world space, which matches the button's
            // world transform.position.
            TweenPosition.Begin(game_rule, 1, _btn.transform.position,true);
            TweenPosition.Begin(game_reward, 1, _btn.transform.position,true);
            TweenScale.Begin(game_rule,1, Vector3.one*0.1f);
            TweenScale.Begin(game_reward,1, Vector3.one*0.1f);
            this.GetComponent<TweenAlpha>().Play();
           // AddOnFinished keeps any callbacks already attached to the fade and adds the destroy
           // after them.
           this.GetComponent<TweenAlpha>().AddOnFinished(() =>
            {
                Destroy(this.gameObject);
            });
        }
        public void UpdateTime(int _time)
        {
            prepare_time.text = _time.ToString();
        }
    }
}
