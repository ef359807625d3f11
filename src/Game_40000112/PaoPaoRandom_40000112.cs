/*
 * Whenever the bubble particle system stops, moves it to a random local spot (x -500 to 499, y
 * -300 to 249) and restarts it by toggling the object off and on.
 */
using UnityEngine;
namespace Game_40000112
{
public class PaoPaoRandom_40000112 : MonoBehaviour
{
  private ParticleSystem _ps;
  void Start ()
  {
    _ps = GetComponent<ParticleSystem>();
  }

  void Update ()
  {
    if (!_ps.isPlaying)
    {
      int x = UnityEngine.Random.Range(0,1000)-500;
      int y = UnityEngine.Random.Range(0,550)-300;
      transform.localPosition = new Vector3(x,y,transform.localPosition.z);
      this.gameObject.SetActive(false);
      this.gameObject.SetActive(true);
    }
  }
}
}
