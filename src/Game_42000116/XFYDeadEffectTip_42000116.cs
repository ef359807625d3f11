/*
 * Shows a kill popup with a rate, a score and a fish picture, plays a vortex effect behind it, and
 * removes itself after its fade. Show fills the three fields; Start hooks the end of the fade and
 * adds the vortex.
 */
using UnityEngine;

namespace Game_42000116 {
    /// <summary>
    /// 追电玲死亡特效
    /// </summary>
    public class XFYDeadEffectTip_42000116 : MonoBehaviour {

        /// <summary>
        /// 这个物体身上的TweenAlpha组件
        /// </summary>
        public TweenAlpha thisTA;

        /// <summary>
        /// 赔率显示文本
        /// </summary>
        public UILabel baseRateTxt;

        /// <summary>
        /// 分数显示文本
        /// </summary>
        public UILabel scoreTxt;

        /// <summary>
        /// 鱼图片
        /// </summary>
        public UISprite fishSprite;
        
        // Use this for initialization
        void Start()
        {
            // When the fade tween on this object finishes, DestroyThis removes the popup one
            // second later.
            thisTA.SetOnFinished(new EventDelegate.Callback(DestroyThis));

            // The vortex is made a child of the popup, centred on it and enlarged by half, so it
            // moves with the popup and is destroyed with it.
            Transform ts = (Instantiate(GamePoolManager_42000116.Instance.XFY_VortexPrefab) as Transform);
            ts.parent = this.transform;
            ts.localPosition = Vector3.zero;
            ts.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            ts.localEulerAngles = new Vector3(0, 0, 90);
        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// 显示鱼弹出窗口
        /// </summary>
        /// <param name="baseRate"></param>
        /// <param name="score"></param>
        public void Show(int baseRate, int score,int fishId)
        {
            baseRateTxt.text = baseRate.ToString();
            scoreTxt.text = score.ToString();
            // The id is padded to two digits, so fishId 7 selects sprite UI_Game_Fish07.
            fishSprite.spriteName = "UI_Game_Fish" + fishId.ToString("00");
        }

        /// <summary>
        /// 销毁
        /// </summary>
        void DestroyThis()
        {
            Destroy(this.gameObject, 1f);
        }
    }
}
