/*
 * One player seat. UpdateUIPlayer hides everything for a null user; otherwise bShow shows or hides
 * the head and nickname, and the default head sprite is chosen by the bBoy flag. PlayEffect shows
 * the effect only while the head is active in the hierarchy.
 */
using UnityEngine;

public class UISLWHPlayer : MonoBehaviour
{
    public UISprite Sprite_Head;
    public UILabel Lable_Nickname;
    public GameObject Obj_Effect;

    void Start()
    {
        Obj_Effect.SetActive(false);
    }

    public void UpdateUIPlayer(bool bShow, SUserBaseInfo UserInfo, Texture[] mHeadTexture)
    {
        if (UserInfo == null)
        {
            Sprite_Head.gameObject.SetActive(false);
            Lable_Nickname.gameObject.SetActive(false);
            Obj_Effect.SetActive(false);
            return;
        }
        Sprite_Head.gameObject.SetActive(bShow);
        Lable_Nickname.gameObject.SetActive(bShow);

        if (bShow)
        {
            Lable_Nickname.text = UserInfo.szNickName;
            Sprite_Head.spriteName = UserInfo.bBoy ? "smalldefshowboy" : "smalldefshowgril";
        }
        else
        {
            // The effect is turned off only when hiding; showing leaves the effect as it was.
            Obj_Effect.SetActive(bShow);
        }
    }

    public void PlayEffect(bool bPlay)
    {
        // A hidden head always clears the effect, whatever bPlay asks.
        if (!Sprite_Head.gameObject.activeInHierarchy)
        {
            Obj_Effect.SetActive(false);
            return;
        }

        Obj_Effect.SetActive(bPlay);
    }
}
