// Stand-in for the CameraShake plug-in: no camera to shake here, so Shake only notes it was asked.
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public int shakeCount;

    public void Shake() { shakeCount++; }
}
