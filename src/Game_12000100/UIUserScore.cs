using UnityEngine;

/// <summary>
/// One row of the score list (ScoreGet_Item prefab): the gem, "*n获得" and the points. UpdateObjPos
/// slides it through two or three world positions; a row marked with SetCanDelete goes back to
/// GameUIManager_12000100's pool (DeleteUserScore) when its slide ends.
/// </summary>
public class UIUserScore : MonoBehaviour
{
    public UISprite Sprite_Gem;
    public UILabel Label_Num;
    public UILabel Label_Score;
    // 每段移动时间
    public float MoveTime = 0.3f;

    private bool mCanDelete;
    private Vector3[] mPath;
    private int mPathIndex;
    private float mTime;

    public void Init(string strSpriteName, string strNum, string strScore)
    {
        Sprite_Gem.spriteName = strSpriteName;
        Label_Num.text = strNum;
        Label_Score.text = strScore;
    }

    public void SetCanDelete(bool bDelete)
    {
        mCanDelete = bDelete;
    }

    public void UpdateObjPos(Vector3 vFrom, Vector3 vTo)
    {
        Move(new Vector3[] { vFrom, vTo });
    }

    public void UpdateObjPos(Vector3 vFrom, Vector3 vTo, Vector3 vEnd)
    {
        Move(new Vector3[] { vFrom, vTo, vEnd });
    }

    private void Move(Vector3[] path)
    {
        mPath = path;
        mPathIndex = 0;
        mTime = 0;
        transform.position = path[0];
    }

    void Update()
    {
        if (null == mPath)
        {
            return;
        }
        mTime += Time.deltaTime;
        float t = Mathf.Clamp01(mTime / MoveTime);
        transform.position = Vector3.Lerp(mPath[mPathIndex], mPath[mPathIndex + 1], t);
        if (t < 1)
        {
            return;
        }
        mTime = 0;
        if (++mPathIndex < mPath.Length - 1)
        {
            return;
        }
        mPath = null;
        if (mCanDelete && null != GameUIManager_12000100.Instance)
        {
            GameUIManager_12000100.Instance.DeleteUserScore(this);
        }
    }
}
