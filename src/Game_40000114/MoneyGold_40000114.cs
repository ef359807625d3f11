/*
 * Animates a gold coin sprite and, after a 0.1 second delay, moves it toward a target position at
 * 0.8 units per second. Once the coin arrives, its transform goes back to the gold spawn pool.
 */
using Game_Fish;
using LitJson;
using UnityEngine;

namespace Game_40000114
{
	public class MoneyGold_40000114 : MonoBehaviour
    {
		private UISpriteAnimation SpriteAni;
		private Vector3 TargetPos;

		bool IsCanMove;
		
		Transform MyTransform;

		public void Init(Vector3 targetPos)
		{
			if(SpriteAni==null)
			{
				SpriteAni = GetComponent<UISpriteAnimation>();
			}
			MyTransform = transform;
			SpriteAni.ResetToBeginning();
			TargetPos = targetPos;
			SpriteAni.enabled=true;
			Invoke("InvokeStartMove",0.1f);
		}


		/// <summary>
		/// 开始移动
		/// </summary>
		void InvokeStartMove()
		{
			IsCanMove=true;
		}

		void Update()
		{

			if(IsCanMove)
			{
				MyTransform.position = Vector3.MoveTowards(MyTransform.position, TargetPos, Time.deltaTime * 0.8f);
				// A squared distance under 0.01 means the coin is within 0.1 units. IsCanMove is
				// cleared first so the next frame does not despawn the coin a second time.
				if ((MyTransform.position - TargetPos).sqrMagnitude < 0.01f)
				{
					IsCanMove=false;
					
					GamePoolManager_40000114.Instance.GoldSpawnPool.Despawn(transform);
				}
			}
			
		}
	
	}
}
