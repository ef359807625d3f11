/*
 * Spawns a row of pooled coins at a caught fish's position and sends each toward the MoneyPoint's
 * target position. Both PlayGoldEffect overloads start CreateGoldEffect, one with the fish's own
 * multiplier as the amount, the other with a given amount after a delay. Each coin's
 * MoneyGold_40000118 then handles its flight and its return to the pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game_Fish;

namespace Game_40000118
{
/// <summary>
/// 收金币效果管理器.
/// </summary>
public class GoldEffectManager_40000118 : MonoBehaviour
{
    private static GoldEffectManager_40000118 _instance;

    public static GoldEffectManager_40000118 Instance
    {
        get
        {
            if (_instance == null)
            {
                // Found lazily in the scene on first access; OnDestroy clears it so a later
                // instance can be found.
                _instance = FindObjectOfType(typeof(GoldEffectManager_40000118)) as GoldEffectManager_40000118;
            }
            return _instance;
        }
    }
    
	/// <summary>
    /// 产出金币.
    /// </summary>
    /// <param name="moneyPoint"></param>
    public void PlayGoldEffect(MoneyPoint moneyPoint)
    {
        StartCoroutine(CreateGoldEffect(moneyPoint.FishBeilv, moneyPoint));   
    }

    /// <summary>
    /// 以特殊值产出
    /// </summary>
    /// <param name="moneyPoint"></param>
    /// <param name="wait_time"></param>
    /// <param name="_beilv"></param>
    public void PlayGoldEffect(MoneyPoint moneyPoint, float wait_time, int _beilv)
    {
        StartCoroutine(CreateGoldEffect(_beilv, moneyPoint, wait_time));   
    }

    /// <summary>
    /// 收金币.
    /// </summary>
    /// <param name="moneyNum">总金额.</param>
    /// <param name="moneyPoint">抓捕点.</param>
    /// <param name="_wait_time">等待时间.</param>
    /// <returns></returns>
    IEnumerator CreateGoldEffect(int moneyNum, MoneyPoint moneyPoint, float _wait_time = 0f)
    {
        yield return new WaitForSeconds(_wait_time);
        bool isFiveAsset = false;
        if (moneyNum >= 10)
        {
            // Ten or more becomes one Money5Assets coin per five units, rounded up and capped at
            // 12: 37 gives ceil(7.4) = 8, and 70 gives 14, capped to 12. Below 10, one
            // Money1Assets coin is spawned per unit, and zero or less spawns none.
            moneyNum = (int)Mathf.Ceil(moneyNum / 5f);
            moneyNum = moneyNum > 12 ? 12 : moneyNum;
            isFiveAsset = true;
        }
        for (int i = 0; i < moneyNum; i++)
        {
            int distance = 0;
            Transform moneyTrans;
            if (isFiveAsset)
            {
                moneyTrans = GamePoolManager_40000118.Instance.Money5Assets;
                // Centres the row on the fish: with 8 coins the offsets are 70*i - 280, from -280
                // to 210. With 3 single coins, integer division gives -75, -25 and 25.
                distance = 70 * i - moneyNum * 70 / 2;
            }
            else
            {
                moneyTrans = GamePoolManager_40000118.Instance.Money1Assets;
                distance = 50 * i - moneyNum * 50 / 2;
            }
            Transform moneyGoTrans = GamePoolManager_40000118.Instance.GoldSpawnPool.Spawn(moneyTrans);
            moneyGoTrans.localScale = Vector3.one;
            moneyGoTrans.localPosition = new Vector3(moneyPoint.FishPos.x + distance, moneyPoint.FishPos.y, 0);
            moneyGoTrans.GetComponent<MoneyGold_40000118>().Init(new Vector3(moneyPoint.TargetPos.x, moneyPoint.TargetPos.y, 0), true);
        }
        yield return null;
    }

    void OnDestroy()
    {
        _instance = null;
    }
}
}
