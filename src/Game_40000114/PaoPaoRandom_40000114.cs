/*
 * Whenever the attached particle system stops playing, moves the object to a random local position
 * and deactivates and reactivates it there. The x position falls in -500 to 499 and the y position
 * in -300 to 249.
 */
using UnityEngine;

namespace Game_40000114
{
	public class PaoPaoRandom_40000114 : MonoBehaviour {

		ParticleSystem _ps;

		// Use this for initialization
		void Start () {
			_ps = GetComponent<ParticleSystem>();
		}
		
		// Update is called once per frame
		void Update () {
			if(!_ps.isPlaying)
			{
				int _weight = UnityEngine.Random.Range(0, 1000) - 500;
				int _height = UnityEngine.Random.Range(0, 550) - 300;
				transform.localPosition = new Vector3(_weight, _height, transform.localPosition.z);
				gameObject.SetActive(false);
				gameObject.SetActive(true);
			}
		}
	}
}
