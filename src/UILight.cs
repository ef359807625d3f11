/*
 * Blinks a lamp between a colour texture and a white one. LoadTexture is a coroutine that loads
 * four textures from the current room's asset bundles into slots 0–3, with white in slot 3.
 * StartFlash sets white, stores the colour slot and enables the component. Update then alternates
 * every 0.3 s of NGUI's RealTime, which is unaffected by time scale. StopFlash goes back to white
 * and disables the component.
 */
using UnityEngine;
using System.Collections;

public class UILight : MonoBehaviour
{
    /// <summary>
    /// -1 means idle, and Update does nothing while it is negative.
    /// </summary>
    private int mColorIndex = -1;

    [HideInInspector]
    public MeshRenderer mLightRender;

    private float mCurTime = 0f;

    private float mDuration = 0.3f;

    private int mCount = 0;

    [HideInInspector]
    public Texture[] mTexture = new Texture[4];

    void Start()
    {
        mLightRender = this.GetComponent<MeshRenderer>();
    }

    public IEnumerator LoadTexture()
    {
        WWW www = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Image/Light/Light_Red.u3d"));
        yield return www;
        if (null != www.assetBundle)
        {
            mTexture[0] = www.assetBundle.mainAsset as Texture;
            // Unloading with false frees the bundle but keeps the loaded texture referenced in
            // mTexture.
            www.assetBundle.Unload(false);
        }
        www = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Image/Light/Light_Green.u3d"));
        yield return www;
        if (null != www.assetBundle)
        {
            mTexture[1] = www.assetBundle.mainAsset as Texture;
            www.assetBundle.Unload(false);
        }
        www = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Image/Light/Light_Yellow.u3d"));
        yield return www;
        if (null != www.assetBundle)
        {
            mTexture[2] = www.assetBundle.mainAsset as Texture;
            www.assetBundle.Unload(false);
        }
        www = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, "/Image/Light/Light_White.u3d"));
        yield return www;
        if (null != www.assetBundle)
        {
            mTexture[3] = www.assetBundle.mainAsset as Texture;
            www.assetBundle.Unload(false);
        }

        Debug.LogError("加载灯完成！！！");
    }

    void Update()
    {
        if (0 <= mColorIndex)
        {
            mCurTime += RealTime.deltaTime;
            if (mDuration <= mCurTime)
            {
                mCount++;

                // Odd counts show the colour and even counts show white; StartFlash(1) gives green
                // at 0.3 s, white at 0.6 s and green at 0.9 s. nColor must be 0–3.
                int nKid = (0 < mCount % 2 ? mColorIndex : 3);

                // A texture that failed to load is skipped, so the lamp keeps its current texture.
                if (null != mTexture[nKid])
                {
                    mLightRender.material.mainTexture = mTexture[nKid];
                }

                mCurTime = 0f;
            }
        }
    }

    /// <summary>
    /// 开始闪烁
    /// </summary>
    public void StartFlash(int nColor)
    {
        // Needs mLightRender from Start and slot 3 loaded, or the lamp is set to no texture.
        mLightRender.material.mainTexture = mTexture[3];
        mColorIndex = nColor;
        mCurTime = 0f;
        mCount = 0;
        this.enabled = true;
    }

    /// <summary>
    /// 停止闪烁
    /// </summary>
    public void StopFlash()
    {
        mLightRender.material.mainTexture = mTexture[3];
        mColorIndex = -1;
        mCurTime = 0f;
        mCount = 0;
        this.enabled = false;
    }
}
