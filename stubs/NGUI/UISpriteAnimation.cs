// Stand-in for NGUI's UISpriteAnimation: a frame timer over the atlas sprites named with a prefix.
using UnityEngine;

// No atlases exist here, so an animation has DefaultFrames frames; the sprite name stays as it is.
public class UISpriteAnimation : MonoBehaviour
{
    const int DefaultFrames = 10;

    [SerializeField] int mFPS = 30;
    [SerializeField] string mPrefix = "";
    [SerializeField] bool mLoop = true;

    float mDelta;
    int mIndex;
    bool mActive = true;

    public int frames { get { return DefaultFrames; } }

    public int framesPerSecond { get { return mFPS; } set { mFPS = value; } }

    public string namePrefix { get { return mPrefix; } set { mPrefix = value; } }

    public bool loop { get { return mLoop; } set { mLoop = value; } }

    public bool isPlaying { get { return mActive; } }

    void Update()
    {
        if (!mActive || frames < 2 || mFPS <= 0) return;
        mDelta += Time.deltaTime;
        float rate = 1f / mFPS;
        while (mActive && mDelta >= rate)
        {
            mDelta -= rate;
            if (++mIndex >= frames)
            {
                mIndex = 0;
                mActive = mLoop;
            }
        }
    }

    public void Play() { mActive = true; }

    public void Pause() { mActive = false; }

    public void ResetToBeginning()
    {
        mActive = true;
        mIndex = 0;
        mDelta = 0f;
    }
}
