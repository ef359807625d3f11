/*
 * Restarts every net sprite animation from its first frame so the net effect replays on each hit.
 */
namespace Game_40000110
{
    using UnityEngine;

    public class UINet_40000110 : MonoBehaviour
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
