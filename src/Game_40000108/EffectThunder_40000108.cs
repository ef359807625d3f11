/*
 * Lightning bolt sprite taken from a spawn pool. StartEffect resets it to width 1 at its original
 * height. Update then stretches it to the target width in about 0.25 s and holds it. Over the last
 * 0.35 s of its life, it shrinks the width toward 0 and the height toward 10, then despawns back
 * to the pool.
 */
using UnityEngine;

namespace Game_40000108
{
	public class EffectThunder_40000108 : MonoBehaviour
	{
		float ExitTime = 0;
		float ReduceWidthRate = 0;
		float ReduceHeightRate = 0;
		float BeginReduceTime = 0;
		float AddWidthRate = 0;
		int OldHeight = 0;
		bool HasReduce = false;
		bool IsFinish = false;
		bool BeginMove = false;
		UISprite MyUISprite;
		int TargetWitdh;
		
		void Awake () {
			MyUISprite = GetComponent<UISprite>();
			// The height is captured once, so every reuse restarts at the prefab's height.
			OldHeight = MyUISprite.height;
		}

		// Update is called once per frame
		void Update ()
		{
			if (!BeginMove) {
				return;
			}

			if (!IsFinish) {
				if (MyUISprite.width < TargetWitdh) {
					// Growth per frame is truncated to an int: width 400 gives 1600 per second, or
					// 26 per frame at 60 fps.
					MyUISprite.width += (int)(AddWidthRate * Time.deltaTime);
				} else {
					IsFinish = true;
					MyUISprite.width = TargetWitdh;	
				}
			}
			
			if (ExitTime > 0) {
				ExitTime -= Time.deltaTime;
				if (!HasReduce && ExitTime <= BeginReduceTime) {
					HasReduce = true;
					// These rates bring the width to about 0 and the height to about 10 when
					// ExitTime reaches 0; width 400 shrinks at about 1143 per second.
					ReduceWidthRate = MyUISprite.width / BeginReduceTime;
					ReduceHeightRate = (MyUISprite.height - 10) / BeginReduceTime;
				}
							
				if (ExitTime <= 0) {
					// Stops all further updates until the next StartEffect.
					BeginMove = false;
					GamePoolManager_40000108.Instance.ThunderSpawnPool.Despawn (transform);
					return;
				}
			}
			if (HasReduce) {
				MyUISprite.width -= (int)(Time.deltaTime * ReduceWidthRate);
				MyUISprite.height -= (int)(Time.deltaTime * ReduceHeightRate);
			}
		}

		
		public void StartEffect(int widthDistance,float effectTime)
		{
			MyUISprite.width = 1;
			MyUISprite.height = OldHeight;
			ExitTime = effectTime;
			// With an effectTime at or below 0.35 s, shrinking begins on the first frame.
			BeginReduceTime = 0.35f;
			HasReduce = false;
			
			TargetWitdh = widthDistance;
			IsFinish = false;
			BeginMove = true;
			AddWidthRate = TargetWitdh/0.25f;
		}
	}
}
