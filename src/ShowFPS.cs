using UnityEngine;

//just drop me on any gameObject and I'll show the fps
public class ShowFPS : MonoBehaviour
{


    public float updateInterval = 0.5F;
    private float lastInterval; // 最后间隔
    private int frames = 0; //帧
    private float fps; //帧速
    void Start()
    {
        lastInterval = Time.realtimeSinceStartup;
        frames = 0;
    }


    void OnGUI()
    {
        GUILayout.Label("FPS:" + fps.ToString("f2"));
    }

    void Update()
    {
        ++frames;
        float timeNow = Time.realtimeSinceStartup;
        if (timeNow > lastInterval + updateInterval)
        {
            fps = frames / (timeNow - lastInterval);
            frames = 0;
            lastInterval = timeNow;
        }
    }


} 
