/*
 * Moves one pooled coin: a short vertical hop, a pause, then a tween to its target, after which it
 * returns itself to the gold pool. Init caches the sprite animation and tween on first use and
 * restarts the sprite animation on every reuse. GoldJump then runs the hop and starts the tween.
 * The tween's finish callback does the despawn.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.Game;

namespace Game_42000116
{
    public class MoneyGold_42000116 : MonoBehaviour
    {
        UISpriteAnimation SpriteAni;
        TweenPosition _tp;
        Vector3 TargetPos;
        bool IsCanMove = false;

        public void Init(Vector3 targetPos)
        {
            if (SpriteAni == null)
            {
                SpriteAni = GetComponent<UISpriteAnimation>();
            }
            if (!_tp)
            {
                _tp = GetComponent<TweenPosition>();
                // The finish callback is attached only when the tween is first cached, so a reused
                // coin keeps the same handler.
                _tp.SetOnFinished(new EventDelegate.Callback(MoveEndHandler));
            }
            SpriteAni.ResetToBeginning();
            SpriteAni.enabled = true;


            TargetPos = targetPos;
            StartCoroutine(GoldJump());
        }

        IEnumerator GoldJump()
        {
            // When the target is above the origin, the hop is mirrored. The coin first moves down,
            // away from the target, then comes back up.
            bool isReversal = TargetPos.y > 0 ? true : false;

            float speed = 500;
            float acc = 2222;
            // Speed 500 decelerating at 2222/s stops after about 0.23 s and about 56 units. The
            // second loop accelerates back to 450 over about 46 units, leaving the coin about 10
            // units past its start, on the side away from the target.
            while (speed > 0)
            {
                transform.localPosition += new Vector3(0, Time.deltaTime * speed * (isReversal ? -1 : 1), 0);
                speed -= acc * Time.deltaTime;
                yield return null;
            }
            while (speed < 450)
            {
                transform.localPosition -= new Vector3(0, Time.deltaTime * speed * (isReversal ? -1 : 1), 0);
                speed += acc * Time.deltaTime;
                yield return null;
            }

            yield return new WaitForSeconds(0.5f);
            // The tween starts from wherever the hop ended, not from the spawn point.
            _tp.from = transform.localPosition;
            _tp.to = TargetPos;
            _tp.ResetToBeginning();
            _tp.enabled = true;
        }

        void MoveEndHandler()
        {
            GamePoolManager_42000116.Instance.GoldSpawnPool.Despawn(transform);
        }
    }
}
