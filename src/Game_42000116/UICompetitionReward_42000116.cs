/*
 * Tournament reward window. It shows the three prize amounts and a countdown, shrinks away toward
 * a button when hidden, and unloads its asset bundle when destroyed.
 */
using UnityEngine;

namespace Game_42000116
{
    public class UICompetitionReward_42000116 : MonoBehaviour
    {
        public GameObject game_title;
        public GameObject game_reward;
        public GameObject game_rule;
        public GameObject game_tips;

        public UILabel prepare_time;
        public UILabel[] reward_label = new UILabel[3];

        public AssetBundle assetBundle;

        /// <summary>
        /// The prizes come from the static rule data held by UICompetition_42000116, which must be
        /// filled before this is called.
        /// </summary>
        public void Show(int _time )
        {
            reward_label[0].text = UICompetition_42000116.CompetitionRuleData.iFirstAward.ToString();
            reward_label[1].text = UICompetition_42000116.CompetitionRuleData.iSecondAward.ToString();
            reward_label[2].text = UICompetition_42000116.CompetitionRuleData.iThirdAward.ToString();

            UpdateTime(_time);
        }

        public void Hide(GameObject _btn)
        {
            // Over one second the rule and reward panels move toward the button in world space and
            // shrink to a tenth of their size while the window fades. The end of the fade destroys
            // the window.
            TweenPosition.Begin(game_rule, 1f, _btn.transform.position, true);
            TweenPosition.Begin(game_reward, 1f, _btn.transform.position, true);
            TweenScale.Begin(game_rule, 1f, Vector3.one * 0.1f);
            TweenScale.Begin(game_reward, 1f, Vector3.one * 0.1f);
            GetComponent<TweenAlpha>().Play();
            GetComponent<TweenAlpha>().AddOnFinished(new EventDelegate.Callback(()=> { Destroy(this.gameObject);}));
        }

        public void UpdateTime(int _time)
        {
            prepare_time.text = _time.ToString();
        }

        void OnDestroy()
        {
            if (assetBundle)
            {
                // Unload(true) also unloads the assets loaded from the bundle.
                assetBundle.Unload(true);
                assetBundle = null;
            }
        }
    }
}
