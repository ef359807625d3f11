/*
 * Shows the tournament rules panel. Start wires the close button and fills six labels from the
 * static CompetitionRuleData, which must be set before the panel starts because RefreshUI reads
 * its fields. Pressing close plays the TweenAlpha fade in reverse, and when the fade ends
 * GameManager destroys the panel.
 */
using UnityEngine;

namespace Game_42000106
{
    public class UICompetition : MonoBehaviour
    {
        public UIButton UIBtn_Close;
        public UILabel UIL_Score;
        public UILabel UIL_FirstReward;
        public UILabel UIL_SecondReward;
        public UILabel UIL_ThirdReward;
        public UILabel UIL_ExtraScore;
        public UILabel UIL_Time;

        /// <summary>
        /// Static and shared with UICompetition_Reward, which reads the same three award values
        /// from it.
        /// </summary>
        public static CMD_S_CompetitionRule CompetitionRuleData;

        // Use this for initialization
        void Start()
        {
            if (UIBtn_Close)
            {
                EventDelegate.Set(UIBtn_Close.onClick, OnBtnClosePress);
            }
            RefreshUI();
        }


        // Update is called once per frame
        void Update()
        {
        }

        public void DestroyGameObject()
        {
            GameManager_42000106.Instance.DestroyGameObject(this.gameObject);
        }

        void OnBtnClosePress()
        {
            GetComponent<TweenAlpha>().PlayReverse();
            // SetOnFinished replaces earlier finish callbacks, so repeated presses leave a single
            // destroy call queued.
            GetComponent<TweenAlpha>().SetOnFinished(DestroyGameObject);
        }

        public void RefreshUI()
        {
            UIL_Score.text = CompetitionRuleData.iCompetitionLowScore.ToString();
            UIL_FirstReward.text = CompetitionRuleData.iFirstAward.ToString();
            UIL_SecondReward.text = CompetitionRuleData.iSecondAward.ToString();
            UIL_ThirdReward.text = CompetitionRuleData.iThirdAward.ToString();
            UIL_Time.text = CompetitionRuleData.iCompetitionTime.ToString();
            UIL_ExtraScore.text = CompetitionRuleData.iExtraScore.ToString();
        }
    }
}
