/*
 * Renders one result-strip cell from a RecordIterm. The animal, colour and bet-type values index
 * fixed sprite-suffix tables. A marker shows on the newest cell, and a badge shows when special is
 * positive, with its sprite chosen for three TypePrize values. UpdateObjPos stores a target in
 * mMovePos, either offset from the current world position or given as an absolute position.
 */
using UnityEngine;

public class UILDIterm : MonoBehaviour
{
    public UISprite SpriteAnimal;
    public UISprite SpriteColor;
    public UISprite SpriteZXH;

    public UISprite SpriteBig;

    public GameObject Obj_First;

    //移动速度
    public float mMoveSpeed = 0.01f;

    private Transform mTranform;
    private Vector3 mMovePos;

    void Awake()
    {
        mTranform = transform;
        mMovePos = Vector3.zero;
    }

    private string[] strAnimal = new string[] { "L", "P", "M", "R" };

    private string[] strColor = new string[] { "RedBox", "GreenBox", "YellowBox" };

    private string[] strXHX = new string[] { "Z", "H", "X" };

    public void Init(RecordIterm iterm, bool bFirst)
    {
        // The enum values must lie in 0–3, 0–2 and 0–2 to index the tables; for example, colortype
        // 1 gives "UI_Game_LZ_GreenBox".
        SpriteAnimal.spriteName = "UI_Game_LZ_" + strAnimal[(int)iterm.animaltype];
        SpriteAnimal.MakePixelPerfect();

        SpriteColor.spriteName = "UI_Game_LZ_" + strColor[(int)iterm.colortype];
        SpriteColor.MakePixelPerfect();

        SpriteZXH.spriteName = "UI_Game_LZ_" + strXHX[(int)iterm.bettype];
        SpriteZXH.MakePixelPerfect();

        Obj_First.SetActive(bFirst);

        // A positive special that matches none of the three cases keeps the badge's previous
        // sprite name.
        SpriteBig.gameObject.SetActive(0 < iterm.special);
        if (iterm.special == (int)TypePrize.Big)
        {
            SpriteBig.spriteName = "UI_Game_LD_CY";
        }
        else if (iterm.special == (int)TypePrize.BigLeopard)
        {
            SpriteBig.spriteName = "UI_Game_LD_DSY";
        }
        else if (iterm.special == (int)TypePrize.BigLeopardXHX)
        {
            SpriteBig.spriteName = "UI_Game_LD_DSX";
        }
    }

    /// <summary>
    /// 更新显示图标位置
    /// </summary>
    public void UpdateObjPos(float fMoveLen)
    {
        mMovePos = mTranform.position;
        mMovePos.x += fMoveLen;
    }

    public void UpdateObjPos(Vector3 vPos)
    {
        mMovePos = vPos;
    }
}
