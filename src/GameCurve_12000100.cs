/*
 * Moves the object on a curved path: a fixed launch velocity tilted by Angle around z, plus a
 * downward velocity that grows with time.
 */
using UnityEngine;

public class GameCurve_12000100 : MonoBehaviour
{

    public float Power = 3f;
    public float Angle = 30f;
    private Vector3 MoveSpeed;
    float Gravity = -11;
    float dTime = 0.0f;
    Vector3 GritySpeed = Vector3.zero;
    // Use this for initialization
    void Start()
    {
        MoveSpeed = Quaternion.Euler(new Vector3(0, 0, Angle)) * Vector3.up * Power;
    }

    // Update is called once per frame
    void Update()
    {
        // Downward speed is Gravity times total elapsed time; at 0.5 s it is -5.5.
        GritySpeed.y = Gravity * (dTime += Time.deltaTime);
        transform.Translate(MoveSpeed * Time.deltaTime);
        transform.Translate(GritySpeed * Time.deltaTime);
    }
}
