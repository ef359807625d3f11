using UnityEngine;

public class UICycle : MonoBehaviour
{
    [HideInInspector]
    public MeshRenderer mLightRender;

    [HideInInspector]
    public UITower mTower;
    [HideInInspector]
    public TweenRotation mRota;
    
    private int mCurCount = 0;
    private float mDuration = 0.2f;
    private int mFalshCount = 4;
    public void Init()
    {
        if (null == mLightRender)
        {
            mLightRender = this.gameObject.GetComponent<MeshRenderer>();
        }
        if (null == mTower)
        {
            mTower = NGUITools.FindInParents<UITower>(this.gameObject);
        }

        if (null == mRota)
        {
            mRota = this.gameObject.GetComponent<TweenRotation>();
            if (null == mRota)
            {
                mRota = this.gameObject.AddComponent<TweenRotation>();
                mRota.style = UITweener.Style.Loop;
                mRota.to = new Vector3(0f, 0f, 360f);
                mRota.duration = 1f;
                mRota.enabled = true;
            }
        }
    }

    public void ShowColor(int nIndex)
    {
        mRota.enabled = true;
        mRota.ResetToBeginning();
        mCurCount = 0;
        mLightRender.material.mainTexture = mTower.mTexture[nIndex];
        this.gameObject.SetActive(true);
        Invoke("Flash", mDuration);
    }

    public void Flash()
    {
        mCurCount++;

        this.gameObject.SetActive(mCurCount % 2 == 0);
        if (mFalshCount < mCurCount)
        {
            mCurCount = 0;
            this.gameObject.SetActive(true);

            this.CancelInvoke("Flash");
        }
        else
        {
            Invoke("Flash", mDuration);
        }
    }

    public void Hide()
    {
        this.CancelInvoke("Flash");
        mCurCount = 0;
        this.gameObject.SetActive(false);
    }
}
