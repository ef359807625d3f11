/*
 * Restarts every assigned net sprite animation from its first frame, so each hit replays the whole
 * net.
 */
using UnityEngine;
using Debuger;
namespace Game_40000100
{
    public class UINet_40000100 : MonoBehaviour 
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
