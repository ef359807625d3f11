/*
 * PlayAni rewinds every sprite animation in UISprite_Anis to its first frame, so the net's hit
 * effect plays again from the start.
 */
using UnityEngine;

namespace Game_42000106
{
    public class UINet_42000106 : MonoBehaviour
    {
        public UISpriteAnimation[] UISprite_Anis;

        public void PlayAni()
        {
            for (int i = 0; i < UISprite_Anis.Length; i++)
            {
                UISprite_Anis[i].ResetToBeginning();
            }
        }
    }
}
