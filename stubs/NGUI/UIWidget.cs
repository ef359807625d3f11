// Stand-in for NGUI's widgets: UIRect, UIWidget, UIBasicSprite, UILabel, UISprite, UITexture, UIPanel, UIAtlas (state only).
using UnityEngine;

// Concrete here (abstract in NGUI) so that a lenient GetComponent<UIRect>() can add one.
public class UIRect : MonoBehaviour
{
    [SerializeField] float mAlpha = 1f;

    public virtual float alpha { get { return mAlpha; } set { mAlpha = value; } }
}

public class UIWidget : UIRect
{
    [SerializeField] Color mColor = Color.white;
    [SerializeField] int mDepth;
    [SerializeField] int mWidth = 100;
    [SerializeField] int mHeight = 100;
    Texture mTexture;

    public Color color { get { return mColor; } set { mColor = value; } }

    public override float alpha { get { return mColor.a; } set { mColor.a = value; } }

    public int depth { get { return mDepth; } set { mDepth = value; } }

    public int width { get { return mWidth; } set { mWidth = Mathf.Max(2, value); } }

    public int height { get { return mHeight; } set { mHeight = Mathf.Max(2, value); } }

    public virtual Texture mainTexture { get { return mTexture; } set { mTexture = value; } }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }

    // No art: the size stays as it is.
    public virtual void MakePixelPerfect() { }
}

public abstract class UIBasicSprite : UIWidget
{
}

public class UILabel : UIWidget
{
    [SerializeField] string mText = "";

    public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UISprite : UIBasicSprite
{
    [SerializeField] string mSpriteName = "";

    /// <summary>
    /// The name is only stored, whereas NGUI's UISprite also looks the sprite up in its atlas.
    /// </summary>
    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
    public UIAtlas atlas { get; set; }
}

public class UITexture : UIBasicSprite
{
}

public class UIPanel : UIRect
{
    [SerializeField] Vector2 mClipOffset;
    [SerializeField] int mDepth;

    /// <summary>
    /// The offset is stored only; nothing is clipped or moved, unlike NGUI.
    /// </summary>
    public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }

    public int depth { get { return mDepth; } set { mDepth = value; } }
}

public class UIAtlas : MonoBehaviour
{
}
