/*
 * PlayAni restarts every sprite animation assigned to UISprite_Anis from its first frame.
 */
using UnityEngine;

namespace Game_40000102
{
    public class UINet_40000102 : MonoBehaviour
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
