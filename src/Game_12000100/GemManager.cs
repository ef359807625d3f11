using UnityEngine;

/// <summary>
/// One gem of the board (pooled by GameUIManager_12000100.listGem). Init dresses it as a gem type,
/// UpdateObjPos drops it from one world position to another, UpdateForceEx throws it off the board
/// (a GameCurve_12000100 arc) and ResetStatus hides it for reuse.
/// </summary>
public class GemManager : MonoBehaviour
{
    // 下落时间
    public float FallTime = 0.25f;

    private UISprite mSprite;
    private UISpriteAnimation mAnimation;
    private int mDepth;
    private bool mIsMove;
    private Vector3 mFrom;
    private Vector3 mTo;
    private float mTime;

    void Awake()
    {
        mSprite = GetComponent<UISprite>();
        mAnimation = GetComponent<UISpriteAnimation>();
        if (null != mSprite)
        {
            mDepth = mSprite.depth;
        }
    }

    /// <summary>
    /// Hidden, still, at its first depth, with no throw running.
    /// </summary>
    public void ResetStatus()
    {
        mIsMove = false;
        GameCurve_12000100 curve = GetComponent<GameCurve_12000100>();
        if (null != curve)
        {
            Destroy(curve);
        }
        if (null != mSprite)
        {
            mSprite.depth = mDepth;
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Sprites strGemPrefix + "01", "02"... of the atlas, played at nFrameRate (0 = a still gem).
    /// </summary>
    public void Init(int nFrameRate, string strGemPrefix, UIAtlas atlas)
    {
        if (null != mSprite)
        {
            mSprite.atlas = atlas;
            mSprite.spriteName = strGemPrefix + "01";
        }
        if (null != mAnimation)
        {
            mAnimation.namePrefix = strGemPrefix;
            mAnimation.framesPerSecond = nFrameRate;
            mAnimation.loop = true;
            mAnimation.enabled = nFrameRate > 0;
            mAnimation.ResetToBeginning();
        }
    }

    /// <summary>
    /// Shows the gem at vFrom and drops it to vTo (world positions), or puts it there at once.
    /// </summary>
    public void UpdateObjPos(Vector3 vFrom, Vector3 vTo, bool bMove)
    {
        gameObject.SetActive(true);
        mFrom = vFrom;
        mTo = vTo;
        mTime = 0;
        mIsMove = bMove;
        transform.position = bMove ? vFrom : vTo;
    }

    /// <summary>
    /// Throws the gem off the board on an arc with a random angle.
    /// </summary>
    public void UpdateForceEx()
    {
        mIsMove = false;
        GameCurve_12000100 curve = GetComponent<GameCurve_12000100>();
        if (null == curve)
        {
            curve = gameObject.AddComponent<GameCurve_12000100>();
        }
        curve.Angle = Random.Range(-60f, 60f);
    }

    void Update()
    {
        if (!mIsMove)
        {
            return;
        }
        // Falls faster and faster, as under gravity.
        mTime += Time.deltaTime;
        float t = Mathf.Clamp01(mTime / FallTime);
        transform.position = Vector3.Lerp(mFrom, mTo, t * t);
        if (t >= 1)
        {
            mIsMove = false;
        }
    }
}
