/*
 * Each time the particle system stops playing, moves it to a random local spot (x from -500 to
 * 499, y from -300 to 249) and toggles the object off and on.
 */
using UnityEngine;

namespace Game_40000118
{
public class PaoPaoRandom_40000118 : MonoBehaviour
{
    private ParticleSystem _ps;
	void Start ()
    {
        _ps = GetComponent<ParticleSystem>();
	}

	// Update is called once per frame
	void Update ()
    {
        if (!_ps.isPlaying)
        {
            int randomX = Random.Range(0, 1000) - 500;
            int randomY = Random.Range(0, 550) - 300;
            transform.localPosition = new Vector3(randomX, randomY, transform.localPosition.z);
            gameObject.SetActive(false);
            gameObject.SetActive(true);
        }
	}
}
}
