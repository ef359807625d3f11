/*
 * Shows the bomb-fish win popup and drives the chain-bomb animation. Show fills the rate and score
 * texts, removes the hit fish and spawns a ZDXBombAnim_42000116 where the fish was. When that
 * animation reports completion, the score appears two seconds later and the popup starts fading
 * three seconds after that. When the fade ends, the popup is destroyed after another second. The
 * payout is added to the local money only if the killer sits at this client's seat.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game_42000116
{
    /// <summary>
    /// 追电玲死亡特效
    /// </summary>
    public class ZDXDeadEffectTip_42000116 : MonoBehaviour
    {
        /// <summary>
        /// 赔率显示文本
        /// </summary>
        public UILabel baseRateTxt;

        /// <summary>
        /// 分数显示文本
        /// </summary>
        public UILabel scoreTxt;

        /// <summary>
        /// 出现所特小标移动
        /// </summary>
        public TweenPosition logoTP;

        /// <summary>
        /// 分数文字隐藏
        /// </summary>
        public TweenAlpha scoreTA;

        /// <summary>
        /// 这个物体身上的TweenAlpha组件
        /// </summary>
        public TweenAlpha thisTA;

        /// <summary>
        /// 是否当前玩家
        /// </summary>
        bool _isMine;

        /// <summary>
        /// 分数
        /// </summary>
        private int _score;

        // Use this for initialization
        void Start()
        {
            thisTA.SetOnFinished(new EventDelegate.Callback(DestroyThis));
        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// 显示鱼弹出窗口
        /// </summary>
        /// <param name="hitFish"></param>
        /// <param name="zhenList"></param>
        public void Show(CMD_S_HitLhzdxFish hitFish, List<stLhzdxZhenItem> zhenList)
        {
            // The rate displayed is the killer's cannon value, not the fish's multiple.
            int baseRate = GameManager_42000116.Instance.ConfigData.nCannonLevelValList[hitFish.btCannonLevelIndex];
            baseRateTxt.text = baseRate.ToString();
            scoreTxt.text = hitFish.iFishScore.ToString();
            this._score = hitFish.iFishScore;

            Transform ts = (Instantiate(GamePoolManager_42000116.Instance.ZDXBombAnimPrefab) as Transform);
            // The animation is parented to the first UI layer rather than to this popup, and it
            // destroys itself when it is done.
            ts.parent = GameUIManager_42000116.Instance.Parent_FirstUI;

            Fish_42000116 fishClient = null;
            // When the hit fish is still on screen, the bomb starts at its position and the fish
            // is removed at once; otherwise the bomb starts at the centre.
            if (FishManager_42000116.Instance.FishList.TryGetValue(hitFish.dwFishID, out fishClient))
            {
                ts.localPosition = fishClient.GetFishLocalPosition();
                FishManager_42000116.Instance.DestroyFish(fishClient,0);
            }
            else
            {
                ts.localPosition = Vector3.zero;
            }

            ts.localScale = Vector3.one;

            ZDXBombAnim_42000116 za = ts.GetComponent<ZDXBombAnim_42000116>();

            // _isMine is set after this call. The completion cannot arrive earlier, because the
            // animation's coroutine first waits two seconds.
            za.Show(hitFish, zhenList, BombAnimCompleteHandler);

            if (hitFish.btChairID == GameManager_42000116.Instance.MyUserInfo.iDeskStation)
            {
                _isMine = true;
            }
            else
            {
                _isMine = false;
            }
        }

        /// <summary>
        /// 爆炸动画播放之后的回调
        /// </summary>
        void BombAnimCompleteHandler()
        {
            Invoke("ShowScore", 2f);
        }

        /// <summary>
        /// 显示分数
        /// </summary>
        void ShowScore()
        {
            logoTP.enabled = true;
            scoreTA.enabled = true;

            Invoke("HideThis", 3f);

            //显示分数
            if (_isMine)
            {
                // Only the killer's own client adds the score to its money and plays the win
                // music.
                FishManager_42000116.Instance.ChangeMineMoney(_score);
                //播放胜利音乐
                AudioManager_42000116.Instance.PlayBombEndWin();
            }
        }

        void HideThis()
        {
            thisTA.enabled = true;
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
