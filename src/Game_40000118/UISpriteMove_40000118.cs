/*
 * Scrolls the object left at a constant rate and resets its local position every time it is
 * enabled.
 */
using UnityEngine;

namespace Game_40000118
{
	public class UISpriteMove_40000118 : MonoBehaviour
	{

		public float speed = 0.1f ;
		public float spriteWidth = 2048 ; 

		// Use this for initialization
		void OnEnable ()
		{
			transform.localPosition = new Vector3(-568,0,0);
		}
	
		// Update is called once per frame
		void Update ()
		{
			// Distance per frame is speed × deltaTime × 2048; with speed 0.1 that is 204.8 units
			// per second.
			float dis = speed * Time.deltaTime * 2048;
			transform.localPosition -= new Vector3(dis ,0,0);
		}
	}
}
