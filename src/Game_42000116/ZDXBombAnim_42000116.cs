/*
 * Plays the chain-bomb sequence for a bomb-fish kill. At each stop it spawns one fish formation,
 * blows it up and pays out coins for the fish that the kill data marks, then tweens to the next
 * stop. Show stores the kill data and starts ShowFirst, which runs the first formation after a
 * two-second wait. Each time the position tween ends, ShowNext starts ShowOnce for the next
 * formation. _curIndex counts formations from 1; after the last one the completion callback runs
 * and the object destroys itself.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Game_42000116
{

    /// <summary>
    /// 炸弹动画
    /// </summary>
    public class ZDXBombAnim_42000116 : MonoBehaviour
    {
        /// <summary>
        /// 炸弹动画精灵
        /// </summary>
        public UISprite ZDXSprite;

        /// <summary>
        /// 范围精灵的缩放
        /// </summary>
        public TweenScale ZDXQuanTS;

        /// <summary>
        /// 数值提示张的背景精灵
        /// </summary>
        public UISprite NumTipBgSprite;

        /// <summary>
        /// 数值提示张的缩放
        /// </summary>
        public TweenScale NumTipTS;

        /// <summary>
        /// 数值提示张的文本
        /// </summary>
        public UILabel NumTipTxt;

        /// <summary>
        /// 位移
        /// </summary>
        public TweenPosition ThisTP;

        /// <summary>
        /// 缩放
        /// </summary>
        public TweenScale ThisTS;

        /// <summary>
        /// 当前是第几个鱼阵
        /// </summary>
        private int _curIndex;

        /// <summary>
        /// 动画播放完成回调
        /// </summary>
        private CompleteCallBack _callBack;

        /// <summary>
        /// 被打死的鱼消息
        /// </summary>
        private CMD_S_HitLhzdxFish _hitFish;

        /// <summary>
        /// 全部鱼阵信息
        /// </summary>
        private List<stLhzdxZhenItem> _zhenList;

        /// <summary>
        /// 当前鱼阵信息
        /// </summary>
        private stLhzdxZhenItem _curZhenItem;

        /// <summary>
        /// 打死鱼玩家分数的组
        /// </summary>
        private UIPlayerGroup_42000116 _playerGroup;

        /// <summary>
        /// 打死鱼玩家的炮倍率
        /// </summary>
        private int _gunRate;

        /// <summary>
        /// 玩家放出炸弹鱼
        /// </summary>
        private int _posIndex;

        /// <summary>
        /// 位置数组
        /// </summary>
        private Vector3[] _posArray = new Vector3[] {
            new Vector3(0,0),
            new Vector3(-284,160),
            new Vector3(284,-160),
            new Vector3(-284,-160),
            new Vector3(284,160),
        };

        /// <summary>
        /// 当前每条鱼列表
        /// </summary>
        private List<Fish_42000116> _curFishList = new List<Fish_42000116>();

        // Use this for initialization
        void Start()
        {

        }
        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// 展示炸弹动画
        /// </summary>
        /// <param name="hitFish"></param>
        public void Show(CMD_S_HitLhzdxFish hitFish, List<stLhzdxZhenItem> zhenList, CompleteCallBack callBack)
        {
            //记录玩家信息
            int direction = GameManager_42000116.Instance.GetFishPlayerDirection(hitFish.btChairID);
            // These fields are kept for the later formations, which run from the tween callback
            // rather than from this call.
            this._hitFish = hitFish;
            this._zhenList = zhenList;
            this._callBack = callBack;
            // The killer's player group is picked by the screen direction of the chair, and its
            // centre is where the coins fly.
            this._playerGroup = GameUIManager_42000116.Instance.PlayerGroups[direction];
            // The gun rate is the cannon value at the killer's cannon level index, and it
            // multiplies every fish's payout.
            this._gunRate = GameManager_42000116.Instance.ConfigData.nCannonLevelValList[_hitFish.btCannonLevelIndex];

            // Each finished move starts the next formation, so the sequence keeps itself going
            // until ShowOnce stops calling Jump.
            ThisTP.SetOnFinished(new EventDelegate.Callback(ShowNext));
            // The starting side picks the first stop. From the right half (x > 0) the first jump
            // goes to slot 1 at (-284,160); otherwise it goes to slot 2 at (284,-160).
            if (this.transform.localPosition.x > 0)
            {
                //表明自己发小电玲
                _posIndex = 1;
            }
            else
            {
                //表明自己没发
                _posIndex = 2;
            }

            StartCoroutine(ShowFirst());
        }

        /// <summary>
        /// 由周大仙鱼的炮身先播放
        /// </summary>
        /// <returns></returns>
        IEnumerator ShowFirst()
        {
            // Depth stays lower while a formation is spawned and bombed, and Jump raises it to
            // 2500 while the bomb moves.
            SetSpriteDepth(1000);
            ZDXQuanTS.ResetToBeginning();
            ZDXQuanTS.enabled = true;
            ZDXQuanTS.gameObject.SetActive(true);

            //当前为第1个鱼阵
            _curIndex = 1;
            //文本提示刷新
            NumTipTxt.text = _curIndex.ToString();

            // Only the first formation waits two seconds before spawning; later ones spawn as soon
            // as the move ends.
            yield return new WaitForSeconds(2f);

            //创建鱼阵
            yield return StartCoroutine(CreateFishZhen());

            //播放爆炸
            Bomb();

            //隐藏光圈
            ZDXQuanTS.gameObject.SetActive(false);

            JumpOrFinish();
        }

        /// <summary>
        /// 开始下一个鱼阵的移动
        /// </summary>
        void ShowNext()
        {
            StartCoroutine(ShowOnce());
        }

        /// <summary>
        /// 展示一次
        /// </summary>
        /// <returns></returns>
        IEnumerator ShowOnce()
        {
            SetSpriteDepth(1000);
            ZDXQuanTS.ResetToBeginning();
            ZDXQuanTS.enabled = true;
            ZDXQuanTS.gameObject.SetActive(true);

            //当前鱼阵个数+1
            _curIndex++;
            //文本提示刷新
            NumTipTxt.text = _curIndex.ToString();

            //创建鱼阵
            yield return StartCoroutine(CreateFishZhen());

            //播放爆炸
            Bomb();

            //隐藏光圈
            ZDXQuanTS.gameObject.SetActive(false);

            JumpOrFinish();
        }

        /// <summary>
        /// After a formation: the move to the next one, or the end
        /// </summary>
        void JumpOrFinish()
        {
            //判断是否结束
            if (_curIndex < this._zhenList.Count)
            {
                // More formations remain. For example, with three entries Jump runs after
                // formations 1 and 2 but not after 3.
                Jump();
            }
            else
            {
                //播放完成回调函数
                if (_callBack != null)
                {
                    _callBack();
                }
                // The callback is cleared before the object is destroyed, so it runs at most once.
                _callBack = null;
                Destroy(this.gameObject);
            }
        }

        /// <summary>
        /// 跳转到下一个位置
        /// </summary>
        void Jump()
        {
            SetSpriteDepth(2500);
            ThisTS.ResetToBeginning();
            ThisTS.enabled = true;

            // The move starts from wherever the bomb is now, so each hop begins at the previous
            // stop.
            ThisTP.from = this.transform.localPosition;
            // Stops cycle through the five slots by modulo. Starting at 1, the hops go to slots 1,
            // 2, 3, 4 and 0 (the centre), then to 1 again.
            ThisTP.to = _posArray[_posIndex % 5];
            ThisTP.ResetToBeginning();
            ThisTP.enabled = true;

            _posIndex++;
        }

        /// <summary>
        /// 设置Depth
        /// </summary>
        /// <param name="depth"></param>
        void SetSpriteDepth(int depth)
        {
            // The background and the number label are kept one and two above the bomb sprite, so
            // the count is drawn on top.
            ZDXSprite.depth = depth;
            NumTipBgSprite.depth = depth + 1;
            NumTipTxt.depth = depth + 2;
        }

        /// <summary>
        /// 爆炸处理
        /// </summary>
        void Bomb()
        {
            // The fire effect, the screen shake and the bomb sound play once per formation, at the
            // bomb's current position.
            FishManager_42000116.Instance.playtexiao(GamePoolManager_42000116.Instance.ZDXFirePrefab, this.transform.localPosition);
            GameUIManager_42000116.Instance.ShakeControl.Shake();

            //播放爆炸音效
            AudioManager_42000116.Instance.PlayBomb();

            //死亡发币延迟
            float delayTime = 2f;

            // Each formation has 40 slots, five rows of eight, in the same order that
            // CreateFishZhen added the fish, so flag i matches _curFishList[i].
            for (int i = 0; i < 40; i++)
            {
                // A flag of 1 marks this fish as killed by the bomb; fish that are not marked are
                // left to swim.
                if (_curZhenItem.btKilledByBomb[i] == 1)
                {
                    //此鱼被炸死
                    Fish_42000116 fishClient = _curFishList[i];
                    // The Unity object test skips slots whose fish is missing or already
                    // destroyed.
                    if (fishClient)
                    {
                        // Fish kinds are 1-based, so kind k reads base-multiple entry k-1. With a
                        // base of 20 and a gun rate of 100, the gold shown is 2000.
                        int allBeiLv = GameManager_42000116.Instance.ConfigData.fishTypeBaseMul[fishClient.FishData.btFishKind - 1].nBaseMultiple;
                        fishClient.PlayDeadAnimation();
                        fishClient.ShowGoldNum(allBeiLv * _gunRate, -1, false, false, 1000);
                        Vector3 fishPos = fishClient.GetFishLocalPosition();
                        Game_Fish.MoneyPoint point = new Game_Fish.MoneyPoint();
                        point.FishPos = fishPos;
                        point.TargetPos = _playerGroup.Trans_Center.position;
                        point.FishBeilv = allBeiLv;
                        // Coins start from the fish and fly to the killer's group centre after the
                        // same two-second delay used to destroy the fish, so the fish stays on
                        // screen while its death animation plays.
                        FishManager_42000116.Instance.StartCoroutine(
                            FishManager_42000116.Instance.CreateMoneyGold(
                            point, delayTime, false, false));
                        FishManager_42000116.Instance.DestroyFish(fishClient, delayTime);
                    }
                }
            }
            // The list is emptied once it has been paid out, and CreateFishZhen builds a fresh one
            // for the next formation.
            _curFishList.Clear();
        }

        /// <summary>
        /// 创建鱼阵
        /// </summary>
        /// <returns></returns>
        IEnumerator CreateFishZhen()
        {
            // _curIndex is 1-based, so formation n reads list entry n-1.
            int tmpIndex = _curIndex - 1;
            _curZhenItem = _zhenList[tmpIndex];
            _curFishList = new List<Fish_42000116>();
            Vector3 pos = this.transform.localPosition;

            //创建鱼阵
            int index = 0;
            // There are five rows of eight fish, with one row every 0.2 seconds, so spawning a
            // formation takes about one second.
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    List<Game_Fish.FishPoint> fishPointList = new List<Game_Fish.FishPoint>();
                    Game_Fish.FishPoint fishPoint = new Game_Fish.FishPoint();
                    // Each fish gets a two-point path that runs from the bomb outward toward one
                    // of eight directions, picked by its column.
                    fishPoint.MovePoint = pos;
                    fishPoint.MoveSpeed = 1;
                    fishPointList.Add(fishPoint);

                    fishPoint = new Game_Fish.FishPoint();
                    fishPoint.MovePoint = GetOffsetPos(pos, j);
                    fishPointList.Add(fishPoint);

                    CMD_S_FishTrace fishData = new CMD_S_FishTrace();
                    fishData.btFishKind = _curZhenItem.btArrFishKind[index];
                    fishData.dwFishID = _curZhenItem.dwArrFishID[index];
                    fishData.nInitCount = 2;
                    _curFishList.Add(
                        FishManager_42000116.Instance.CreateFish(fishData, fishPointList, 0, true, true, true, false));

                    // index runs from 0 to 39 across the rows, matching the kill flags that Bomb
                    // reads.
                    index++;
                }
                yield return new WaitForSeconds(0.2f);
            }

        }

        /// <summary>
        /// 根据方式获得偏移位置
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="direct"></param>
        /// <returns></returns>
        Vector3 GetOffsetPos(Vector3 pos, int direct)
        {
            // Returns the position pushed 10 units in one direction: column 0 goes left, 2 down, 4
            // right and 6 up, and the odd columns go diagonally between them. Values outside 0 to
            // 7 return pos unchanged.
            Vector3 resultPos = pos;
            switch (direct)
            {
                case 0:
                    resultPos += new Vector3(-10, 0);
                    break;
                case 1:
                    resultPos += new Vector3(-10, -10);
                    break;
                case 2:
                    resultPos += new Vector3(0, -10);
                    break;
                case 3:
                    resultPos += new Vector3(10, -10);
                    break;
                case 4:
                    resultPos += new Vector3(10, 0);
                    break;
                case 5:
                    resultPos += new Vector3(10, 10);
                    break;
                case 6:
                    resultPos += new Vector3(0, 10);
                    break;
                case 7:
                    resultPos += new Vector3(-10, 10);
                    break;
            }
            return resultPos;
        }

        /// <summary>
        /// 鱼阵播放完成回调函数
        /// </summary>
        public delegate void CompleteCallBack();
    }
}
