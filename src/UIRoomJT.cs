/*
 * Puts the shared middle, side and blur textures held by HallUIManager onto five widgets, and
 * DestroyObjs releases them. ShowInfo copies the manager's current references, so it shows nothing
 * once DestroyObjs has cleared them, until they are set again.
 */
using UnityEngine;

public class UIRoomJT : MonoBehaviour
{
    public UITexture UITexture_Middle;
    public UITexture UITexture_Left;
    public UITexture UITexture_Right;
    public UITexture UITexture_BlurLeft;
    public UITexture UITexture_BlurRight;
    // Use this for initialization
    void Start()
    {

    }

    public void ShowInfo(uint gameID)
    {
        UITexture_Middle.mainTexture = HallUIManager.Instance.Texture_Middle;
        UITexture_Left.mainTexture = HallUIManager.Instance.Texture_Left;
        UITexture_Right.mainTexture = HallUIManager.Instance.Texture_Right;

        UITexture_BlurLeft.mainTexture = HallUIManager.Instance.Texture_Blur;
        UITexture_BlurRight.mainTexture = HallUIManager.Instance.Texture_Blur;
    }

    public void DestroyObjs()
    {
        UITexture_Middle.mainTexture = null; 
        UITexture_Left.mainTexture = null; 
        UITexture_Right.mainTexture = null;

        UITexture_BlurLeft.mainTexture = null;
        UITexture_BlurRight.mainTexture = null;

        // Clears the manager's own references as well as the widgets', so every holder in this
        // pair drops these textures together.
        HallUIManager.Instance.Texture_Middle = null; 
        HallUIManager.Instance.Texture_Left = null; 
        HallUIManager.Instance.Texture_Right = null;
        HallUIManager.Instance.Texture_Blur = null;
    }
}
