/*
 * Keeps a gold-number pop-up pinned to a fish's position every frame, and returns it to the
 * gold-number spawn pool once the fish transform is unset or destroyed.
 */
using UnityEngine;

namespace Game_40000118
{
	public class FishDeadGoldMoneyControl_40000118 : MonoBehaviour
	{
		[HideInInspector]
		public Transform FishTrans;
	
		// Use this for initialization
		void Start ()
		{
		}
	
	
		// Update is called once per frame
		void LateUpdate ()
		{
			if (FishTrans)
			{
				transform.position = FishTrans.position;
				// Copying the world position also sets z, so local z is then forced to -1000 while
				// x and y are kept.
				transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y, -1000);
			}
			else
			{
				// The pop-up is put back under the pool's transform before it is despawned.
				transform.parent = GamePoolManager_40000118.Instance.GoldNumSpawnPool.transform;
				GamePoolManager_40000118.Instance.GoldNumSpawnPool.Despawn (transform);
			}
		}
	}
}
