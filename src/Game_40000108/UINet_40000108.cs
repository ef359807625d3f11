/*
 * Restarts every net sprite animation from its first frame on each PlayAni call, so a reused net
 * plays its whole animation again.
 */
using UnityEngine;

namespace Game_40000108
{
    public class UINet_40000108 : MonoBehaviour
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
