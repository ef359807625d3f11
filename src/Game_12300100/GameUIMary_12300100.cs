/*
 * The Mary bonus panel of game 12300100: a ring of 24 icons under "Ring" ("Item_0".."Item_23", each
 * with a "Light" child) round 4 centre icons under "Four" ("Item_0".."Item_3", each with a "Frame"
 * child). ResetUI fills it from the server; StartRoll runs the light from the old position to the new
 * one (one full lap first), shows the four centre icons, marks the hits and returns the seconds it takes.
 */
using System.Collections;
using UnityEngine;
using ZQCommon;

namespace Game_12300100
{
    /// <summary>
    /// Only one roll animates at a time: each ResetUI or StartRoll bumps _rollId, and a running
    /// Roll quits once it sees the change.
    /// </summary>
    public class GameUIMary_12300100 : MonoBehaviour
    {
        public const int RingCount = 24;
        public const int FourCount = 4;

        public GameObject Obj_Ring;
        public GameObject Obj_Four;
        public UILabel UILbl_Money;
        public UILabel UILbl_Win;
        public UILabel UILbl_MainWin;
        public UILabel UILbl_TotalBet;
        public UILabel UILbl_Remain;
        public UILabel UILbl_ItemMultiply;
        public UILabel UILbl_SameIconMultiply;

        private readonly UISprite[] _ring = new UISprite[RingCount];
        private readonly GameObject[] _lights = new GameObject[RingCount];
        private readonly UISprite[] _four = new UISprite[FourCount];
        private readonly GameObject[] _fourFrames = new GameObject[FourCount];
        //环上的图标, 255 = 无
        private readonly byte[] _positionItem = new byte[RingCount];
        /// <summary>
        /// Set by the first FindItems call, so the child lookups run once even though ResetUI and
        /// StartRoll also call FindItems, possibly before Awake has run.
        /// </summary>
        private bool _isFind;
        private int _rollId;

        //每格的时间
        private const float StepTime = 0.08f;

        void Awake()
        {
            FindItems();
        }

        private void FindItems()
        {
            if (_isFind)
                return;
            _isFind = true;
            for (int i = 0; i < RingCount; i++)
            {
                Transform item = Obj_Ring.transform.FindChild("Item_" + i);
                _ring[i] = item.GetComponent<UISprite>();
                _lights[i] = item.FindChild("Light").gameObject;
                // Every ring slot starts empty (255) until ResetUI supplies icons.
                _positionItem[i] = 255;
            }
            for (int i = 0; i < FourCount; i++)
            {
                Transform item = Obj_Four.transform.FindChild("Item_" + i);
                _four[i] = item.GetComponent<UISprite>();
                _fourFrames[i] = item.FindChild("Frame").gameObject;
            }
        }

        /// <summary>
        /// The icon at a ring position; 255 when there is none.
        /// </summary>
        public byte GetDataByIndex24(int pos)
        {
            // Out-of-range positions answer like an empty slot.
            if (pos < 0 || pos >= RingCount)
                return 255;
            return _positionItem[pos];
        }

        public void ResetUI(int money, int mainWin, int totalBet, int remain, byte[] positionItem, int itemMultiply, int sameIconMultiply)
        {
            FindItems();
            // Bumping the id makes any Roll still running stop after its next frame.
            _rollId++;
            for (int i = 0; i < RingCount; i++)
            {
                // A null or short array leaves the remaining slots empty, e.g. 20 bytes fill slots
                // 0-19 and slots 20-23 get 255.
                _positionItem[i] = positionItem != null && i < positionItem.Length ? positionItem[i] : (byte)255;
                SetRingItem(i);
                // The light is parked on slot 0 whatever the previous roll left lit.
                _lights[i].SetActiveStatus(i == 0);
            }
            for (int i = 0; i < FourCount; i++)
            {
                _fourFrames[i].SetActiveStatus(false);
            }
            UILbl_Money.text = money.ToString();
            UILbl_MainWin.text = mainWin.ToString();
            UILbl_TotalBet.text = totalBet.ToString();
            UILbl_Remain.text = remain.ToString();
            UILbl_Win.text = "0";
            UILbl_ItemMultiply.text = itemMultiply.ToString();
            UILbl_SameIconMultiply.text = sameIconMultiply.ToString();
        }

        private void SetRingItem(int pos)
        {
            byte data = _positionItem[pos];
            _ring[pos].gameObject.SetActiveStatus(data != 255);
            if (data != 255)
            {
                _ring[pos].spriteName = "Item_" + data;
            }
        }

        /// <summary>
        /// One bonus step; returns the seconds of the roll and of the hit display.
        /// </summary>
        public float StartRoll(int money, int bonusTotalWin, int totalBet, int remain, byte[] fourItems, int oldPos, int newPos, GameUIManager_12300100.ItemData[] hits)
        {
            FindItems();
            // Adding RingCount twice keeps C#'s negative remainder in range and adds the full lap:
            // oldPos 20, newPos 3 gives (-17 % 24 + 24) % 24 = 7, so 31 steps; equal positions
            // give 24.
            int steps = RingCount + ((newPos - oldPos) % RingCount + RingCount) % RingCount;
            // 31 steps take 31 × 0.08 = 2.48 s.
            float rollTime = steps * StepTime;
            StartCoroutine(Roll(++_rollId, money, bonusTotalWin, totalBet, remain, fourItems, oldPos, steps, hits));
            // The caller waits the roll plus 1.5 s when there are hits, or 0.5 s otherwise, e.g.
            // 2.48 + 1.5 = 3.98 s.
            return rollTime + (hits != null && hits.Length > 0 ? 1.5f : 0.5f);
        }

        private IEnumerator Roll(int id, int money, int bonusTotalWin, int totalBet, int remain, byte[] fourItems, int oldPos, int steps, GameUIManager_12300100.ItemData[] hits)
        {
            UILbl_Remain.text = remain.ToString();
            for (int i = 0; i < FourCount; i++)
            {
                _fourFrames[i].SetActiveStatus(false);
            }
            // Wraps oldPos into 0-23, so -1 becomes 23.
            int from = ((oldPos % RingCount) + RingCount) % RingCount;
            int pos = from;
            float start = Time.time;
            // The step index comes from elapsed time rather than frame count, so a slow frame
            // skips cells instead of slowing the lap; at 0.25 s s is 3. The loop ends once s
            // reaches steps.
            for (int s = 0; s < steps; s = Mathf.Min(steps, (int)((Time.time - start) / StepTime)))
            {
                _lights[pos].SetActiveStatus(false);
                pos = (from + s + 1) % RingCount;
                _lights[pos].SetActiveStatus(true);
                // The centre icons turn while the light runs.
                for (int i = 0; i < FourCount; i++)
                {
                    // Random.Range with ints excludes 10, giving icons 1 to 9.
                    _four[i].spriteName = "Item_" + Random.Range(1, 10);
                }
                yield return null;
                // A newer roll or a reset took over, so this one stops without touching the labels
                // or frames.
                if (id != _rollId)
                    yield break;
            }
            _lights[pos].SetActiveStatus(false);
            // The loop can exit one cell short when a frame pushes s straight to steps, so the
            // light is set on the final cell directly; from 20 with 31 steps gives 51 % 24 = 3,
            // which is newPos.
            _lights[(from + steps) % RingCount].SetActiveStatus(true);
            // With null or fewer than four items, the centre icons they do not cover keep their
            // last random sprite.
            for (int i = 0; i < FourCount && fourItems != null && i < fourItems.Length; i++)
            {
                _four[i].spriteName = "Item_" + fourItems[i];
            }
            if (hits != null)
            {
                for (int i = 0; i < hits.Length; i++)
                {
                    // Index picks the centre icon to frame; values outside 0-3 are ignored.
                    if (hits[i].Index >= 0 && hits[i].Index < FourCount)
                    {
                        _fourFrames[hits[i].Index].SetActiveStatus(true);
                    }
                }
            }
            // Money and win change only when the light stops, so they never run ahead of the
            // animation.
            UILbl_Money.text = money.ToString();
            UILbl_Win.text = bonusTotalWin.ToString();
            UILbl_TotalBet.text = totalBet.ToString();
        }
    }
}
