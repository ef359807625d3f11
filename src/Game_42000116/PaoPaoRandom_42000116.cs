/*
 * Moves a bubble particle effect each time it stops playing. It picks a random local x from -500
 * to 499 and y from -300 to 249, keeps z, then toggles the object off and on to replay it.
 */
using UnityEngine;

namespace Game_42000116
{
    public class PaoPaoRandom_42000116 : MonoBehaviour {
        private ParticleSystem _ps;
        // Use this for initialization
        void Start()
        {
            _ps = GetComponent<ParticleSystem>();
        }

        // Update is called once per frame
        void Update()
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
