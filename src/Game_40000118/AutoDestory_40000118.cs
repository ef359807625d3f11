/*
 * Counts delayTime down by each frame's elapsed time and destroys the GameObject once it reaches
 * zero.
 */
using UnityEngine;

namespace Game_40000118
{
	public class AutoDestory_40000118 : MonoBehaviour
	{
		/// <summary>
		/// Seconds left before destruction; it can be set in the Inspector.
		/// </summary>
		public float delayTime = 100;
		// Use this for initialization
		void Start ()
		{
				
		}
	
		// Update is called once per frame
		void Update ()
		{
			delayTime -= Time.deltaTime;
			if(delayTime <= 0){
				Destroy(this.gameObject);
			}
		}
	}
}
