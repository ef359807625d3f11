/*
 * Spawns reward coins from a pool and sends each one toward a target point. The one-argument
 * overload derives the coin count from the fish and converts the target into the pool's local
 * space. The three-argument overload uses the given count and delay as they are, with no
 * conversion. Both hand off to one coroutine, which spawns coins one by one and passes each its
 * target through MoneyGold_42000116.Init. Instance caches the first scene instance found, and
 * OnDestroy clears it.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.Game;
using Game_Fish;

namespace Game_42000116
{
    public class GoldEffectManager_42000116 : MonoBehaviour
    {

        public static GoldEffectManager_42000116 Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType(typeof(GoldEffectManager_42000116)) as GoldEffectManager_42000116;
                }
                return _instance;
            }
        }
        private static GoldEffectManager_42000116 _instance;

        public void PlayGoldEffect(MoneyPoint moneyPoint)
        {
            int moneyNum = moneyPoint.FishBeilv;
            // Integer division, then a cap of 15: FishBeilv 40 gives 20, then 15; FishBeilv 1
            // gives 0, so no coins spawn.
            moneyNum /= 2;
            moneyNum = moneyNum > 15 ? 15 : moneyNum;
            // Overwrites the caller's TargetPos with its value in GoldSpawnPool's local space,
            // because coins are positioned with localPosition.
            moneyPoint.TargetPos = GamePoolManager_42000116.Instance.GoldSpawnPool.transform.InverseTransformPoint(moneyPoint.TargetPos);
            StartCoroutine(CreateGoldEffect(moneyNum, moneyPoint));
        }

        /// <summary>
        /// 换一换金币烟花
        /// </summary>
        public void PlayGoldEffect(MoneyPoint moneyPoint, float wait_time, int _beilv)
        {
            StartCoroutine(CreateGoldEffect(_beilv, moneyPoint, wait_time));
        }

        IEnumerator CreateGoldEffect(int moneyNum, MoneyPoint moneyPoint, float _wait_time = 0)
        {
            yield return new WaitForSeconds(_wait_time);

            // Spawns one coin every 0.2 s, so 15 coins take about 3 s.
            for (int i = 0; i < moneyNum; i++)
            {
                Transform moneyTrans = GamePoolManager_42000116.Instance.Money1Assets;
                // Random.Range with ints excludes the upper bound, so the sideways offset runs
                // from -24 to 25.
                int distance = 25 - Random.Range(0, 50);
                Transform moneyGoTrans = GamePoolManager_42000116.Instance.GoldSpawnPool.Spawn(moneyTrans);
                moneyGoTrans.localScale = Vector3.one;
                // Only x is scattered; z is forced to 0 and FishPos is read as a position local to
                // the pool.
                moneyGoTrans.localPosition = new Vector3(moneyPoint.FishPos.x + distance, moneyPoint.FishPos.y, 0);
                moneyGoTrans.GetComponent<MoneyGold_42000116>().Init(new Vector3(moneyPoint.TargetPos.x, moneyPoint.TargetPos.y, 0));
                yield return new WaitForSeconds(0.2f);
            }
        }
        void OnDestroy()
        {
            _instance = null;
        }

    }
}
