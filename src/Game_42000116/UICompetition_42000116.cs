/*
 * Tournament info window. On Start it wires the close button and fills its labels from the static
 * CompetitionRuleData, which the reward window also reads. Closing plays the fade in reverse and
 * destroys the window through GameManager_42000116 when the fade ends.
 */
using UnityEngine;

namespace Game_42000116
{
    /// <summary>
    /// 比赛界面
    /// </summary>
    public class UICompetition_42000116 : MonoBehaviour
    {

        /// <summary>
        /// 关闭按钮
        /// </summary>
        public UIButton UIBtn_Close;

        public UILabel UIL_Score;

        public UILabel UIL_FirstReward;
        public UILabel UIL_SecondReward;
        public UILabel UIL_ThirdReward;
        public UILabel UIL_ExtraScore;
        public UILabel UIL_Time;

        public AssetBundle assetBundle;

        /// <summary>
        /// 比赛信息数据
        /// </summary>
        public static CMD_S_CompetitionRule CompetitionRuleData;

        // Use this for initialization
        void Start()
        {
            if (UIBtn_Close)
            {
                EventDelegate.Set(UIBtn_Close.onClick, new EventDelegate.Callback(OnBtnClosePress));
            }
            // RefreshUI reads the static rule data, so that data has to be set before the window
            // starts.
            RefreshUI();
        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// 销毁本窗口
        /// </summary>
        public void DestroyGameObject()
        {
            GameManager_42000116.Instance.DestroyGameObject(this.gameObject);
        }

        void OnBtnClosePress()
        {
            GetComponent<TweenAlpha>().PlayReverse();
            // SetOnFinished replaces any earlier finish callbacks with the destroy.
            GetComponent<TweenAlpha>().SetOnFinished(new EventDelegate.Callback(DestroyGameObject));
        }

        /// <summary>
        /// Can be called again after the rule data changes, to update every label.
        /// </summary>
        public void RefreshUI()
        {
            UIL_Score.text = CompetitionRuleData.iCompetitionLowScore.ToString();
            UIL_FirstReward.text = CompetitionRuleData.iFirstAward.ToString();
            UIL_SecondReward.text = CompetitionRuleData.iSecondAward.ToString();
            UIL_ThirdReward.text = CompetitionRuleData.iThirdAward.ToString();
            UIL_Time.text = CompetitionRuleData.iCompetitionTime.ToString();
            UIL_ExtraScore.text = CompetitionRuleData.iExtraScore.ToString();
        }

        void OnDestroy()
        {
            if (assetBundle)
            {
                // Unloads the bundle, together with its loaded assets, when the window is
                // destroyed.
                assetBundle.Unload(true);
                assetBundle = null;
            }
        }
    }
}
