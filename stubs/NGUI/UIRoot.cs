// Stand-in for NGUI's UIRoot (a fixed-size root): keeps its object scaled so that manualHeight UI pixels span the
// camera's two world units (the engine stand-in's camera shows one world unit as half the screen height), as NGUI
// does every frame. A game prefab that the code instantiates at scale 1 holds one (stubs/GameServer/bundles.txt).
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 900;

    void Awake() { UpdateScale(); }

    void Update() { UpdateScale(); }

    void UpdateScale()
    {
        float s = 2f / manualHeight;
        if (transform.localScale.x != s) transform.localScale = new Vector3(s, s, s);
    }
}
