/*
 * Fills one row of the round result view by mapping an SLWHResultIterm's fields to sprite names.
 * The bet type picks the Z, H or X icon, or hides it. A non-negative nColorLight replaces the
 * animal icon with a shared one; otherwise nAnimalType picks it. A non-negative nAnimalLight
 * replaces the box colour; otherwise nColorType picks it, with blue as the fallback. The type
 * badge shows for either light, and animal light wins when both are set.
 */
using UnityEngine;

public class UIResultIterm : MonoBehaviour
{
    public UILabel UILbl_Base;
    public UISprite Sprite_ZHX;
    public UISprite Sprite_Animal;
    public UISprite Sprite_Box;
    public UISprite Sprite_Type;

    public void Init(SLWHResultIterm iterm)
    {
        if (iterm.nZHXType == (int)BetType.Z)
        {
            Sprite_ZHX.spriteName = "UI_Game_JS_Z";
            Sprite_ZHX.gameObject.SetActive(true);
        }
        else if (iterm.nZHXType == (int)BetType.Heart)
        {
            Sprite_ZHX.spriteName = "UI_Game_JS_H";
            Sprite_ZHX.gameObject.SetActive(true);
        }
        else if (iterm.nZHXType == (int)BetType.X)
        {
            Sprite_ZHX.spriteName = "UI_Game_JS_X";
            Sprite_ZHX.gameObject.SetActive(true);
        }
        else
        {
            Sprite_ZHX.gameObject.SetActive(false);
        }

        // For example, nColorLight 2 shows "UI_Game_JS_DSXAnimal" whatever nAnimalType holds.
        if (0 <= iterm.nColorLight)
        {
            Sprite_Animal.spriteName = "UI_Game_JS_DSXAnimal";
            Sprite_Animal.gameObject.SetActive(true);
        }
        else
        {
            //动物
            if (iterm.nAnimalType == (int)BetAnimalType.Lion)
            {
                Sprite_Animal.spriteName = "UI_Game_JS_Lion";
                Sprite_Animal.gameObject.SetActive(true);
            }
            else if (iterm.nAnimalType == (int)BetAnimalType.Panda)
            {
                Sprite_Animal.spriteName = "UI_Game_JS_Panda";
                Sprite_Animal.gameObject.SetActive(true);
            }
            else if (iterm.nAnimalType == (int)BetAnimalType.Monkye)
            {
                Sprite_Animal.spriteName = "UI_Game_JS_Monkey";
                Sprite_Animal.gameObject.SetActive(true);
            }
            else if (iterm.nAnimalType == (int)BetAnimalType.Rabbit)
            {
                Sprite_Animal.spriteName = "UI_Game_JS_Rabit";
                Sprite_Animal.gameObject.SetActive(true);
            }
            else
            {
                Sprite_Animal.gameObject.SetActive(false);
            }
        }

        // The box is never hidden; any colour other than red, green or yellow falls to blue.
        if (0 <= iterm.nAnimalLight)
        {
            Sprite_Box.spriteName = "UI_Game_JS_DSYBox";
        }
        else if (iterm.nColorType == (int)BetColor.Red)
        {
            Sprite_Box.spriteName = "UI_Game_JS_RedBox";
        }
        else if (iterm.nColorType == (int)BetColor.Green)
        {
            Sprite_Box.spriteName = "UI_Game_JS_GreenBox";
        }
        else if (iterm.nColorType == (int)BetColor.Yellow)
        {
            Sprite_Box.spriteName = "UI_Game_JS_YellowBox";
        }
        else
        {
            Sprite_Box.spriteName = "UI_Game_JS_BlueBox";
        }

        // nAnimalLight is tested first, so with both lights non-negative the badge is
        // "UI_Game_JS_DSY".
        if (0 <= iterm.nAnimalLight)
        {
            Sprite_Type.spriteName = "UI_Game_JS_DSY";
            Sprite_Type.gameObject.SetActive(true);
        }
        else if (0 <= iterm.nColorLight)
        {
            Sprite_Type.spriteName = "UI_Game_JS_DSX";
            Sprite_Type.gameObject.SetActive(true);
        }
        else
        {
            Sprite_Type.gameObject.SetActive(false);
        }

        // Resizes after all names change so each sprite matches its new art, including hidden
        // ones.
        Sprite_Animal.MakePixelPerfect();
        Sprite_Box.MakePixelPerfect();
        Sprite_Type.MakePixelPerfect();
        Sprite_ZHX.MakePixelPerfect();
        UILbl_Base.text = iterm.stBase;
    }
}
