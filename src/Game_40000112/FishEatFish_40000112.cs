/*
 * While the eat task is on, lets a special fish report each fish it touches as eaten. A
 * half-second pause follows each report and also follows the component's start. Only visible,
 * hittable, living fish whose kind lies in the configured range are reported.
 */
using System;
using UnityEngine;

namespace Game_40000112
{
public class FishEatFish_40000112 : MonoBehaviour
{
    public UInt32 dwFishId = 0;
    /// <summary>
    /// Seconds left before another eat can be reported; Start sets it only once, so reusing the
    /// same object does not reset it.
    /// </summary>
    private float _countDownTime = 0;

    void Start ()
	{
        //避免金蟾刚开出就把其他鱼吃掉了
	    _countDownTime = 0.5f;
	}
	
	// Update is called once per frame
	void Update ()
	{
        //避免金蟾刚开出就把其他鱼吃掉了
	    if (_countDownTime > 0)
	    {
	        _countDownTime -= Time.deltaTime;
	    }
	}

    void OnTriggerEnter(Collider other)
    {
        if (GameManager_40000112.Instance.isEatFishTask)  //当吃鱼任务为true才会触发
        {
            if (dwFishId == 0)
            {
                return;
            }

            //避免金蟾刚开出就把其他鱼吃掉了
            if (_countDownTime > 0)
            {
                return;
            }
            
            //结算界面
            if (GameManager_40000112.Instance.CurrentGameState == Game_Fish.GameState.GameState_Jiesuan)
            {
                return;
            }


            // Only the Fish layer counts, so fish that Fish_40000112 moves to the FishCollider
            // layer, such as kind 20, are never eaten here.
            if (other.gameObject.layer == LayerMask.NameToLayer("Fish"))
            {
                Fish_40000112 hitFish = other.gameObject.GetComponent<Fish_40000112>();

                if (!hitFish)
                {
                    return;
                }

                if (!hitFish.IsCanSeen)
                {
                    return;
                }

                if (!hitFish.IsCanHit)
                {
                    return;
                }

                if (hitFish.IsDead)
                {
                    return;
                }

                CMD_S_LIKUI_EATFISH_CONFIG config = GameManager_40000112.Instance.liKuiEatConfig;
                // The range is inclusive: with min 1 and max 10, kind 10 is sent and kind 11 is
                // skipped.
                if (hitFish.FishData.btFishKind > config.btEatFishKindMax || hitFish.FishData.btFishKind < config.btEatFishKindMin)
                {
                    return;
                }
        
                CMD_C_LIKUI_EATFISH_HIT hitFishData = new CMD_C_LIKUI_EATFISH_HIT();
                hitFishData.btHitKindID = hitFish.FishData.btFishKind;
                hitFishData.dwHitFishID = hitFish.FishData.dwFishID;
                hitFishData.dwLiKuiFishID = dwFishId;

                GameManager_40000112.Instance.SendGameData<CMD_C_LIKUI_EATFISH_HIT>(hitFishData, 180, 268435471);
                _countDownTime = 0.5f;
            }
        }
    }
}
}
