/*
 * Lets a fish that eats other fish ask the server to eat the fish it touches. A send needs four
 * things: the game manager's eat task is on, dwFishId is set, the half-second cooldown has run
 * out, and the game is not in settlement. Then touching a visible, hittable, living fish whose
 * kind lies in the configured range sends a message naming both fish and restarts the cooldown.
 */
using UnityEngine;

namespace Game_40000114
{
	public class FishEatFish_40000114 : MonoBehaviour {

		public uint dwFishId;

		float _countDownTime;
		// Use this for initialization
		void Start () {
            // The cooldown starts full, so nothing is sent in the first half second after Start.
            _countDownTime = 0.5f;
		}
	
		// Update is called once per frame
		void Update () {
            if (_countDownTime > 0)
			{
				_countDownTime -= Time.deltaTime;
			}
		}

		void OnTriggerEnter(Collider other)
		{
			if(!GameManager_40000114.Instance.isEatFishTask)
			{
				return;
			}

			if(0 == dwFishId)
			{
				return;
			}

            if (_countDownTime > 0)
			{
				return;
			}

            if (GameManager_40000114.Instance.CurrentGameState == Game_Fish.GameState.GameState_Jiesuan)
            {
                return;
            }

			if (other.gameObject.layer == LayerMask.NameToLayer("Fish"))
			{
				Fish_40000114 hitFish = other.gameObject.GetComponent<Fish_40000114>();
				if (hitFish && hitFish.IsCanSeen && hitFish.IsCanHit && !hitFish.IsDead)
				{
					CMD_S_LIKUI_EATFISH_CONFIG eatConfigData = GameManager_40000114.Instance.liKuiEatConfig;
					// Both bounds are inclusive: with min 1 and max 10, kinds 1 through 10 pass.
					if(hitFish.FishData.btFishKind > eatConfigData.btEatFishKindMax ||
					   hitFish.FishData.btFishKind < eatConfigData.btEatFishKindMin )
					{
						return;
					}


					CMD_C_LIKUI_EATFISH_HIT eatFishAskMsg = new CMD_C_LIKUI_EATFISH_HIT();
					eatFishAskMsg.btHitKindID = hitFish.FishData.btFishKind;
					eatFishAskMsg.dwHitFishID = hitFish.FishData.dwFishID;
					eatFishAskMsg.dwLiKuiFishID = dwFishId;
					GameManager_40000114.Instance.SendGameData<CMD_C_LIKUI_EATFISH_HIT>(eatFishAskMsg, Game_Fish.MsgLogicID.MsgLogicID_Core, Game_Fish.Core.Core_SubId_EatFish_HitFish);

                    _countDownTime = 0.5f;
				}

			}
		}
	}
}
