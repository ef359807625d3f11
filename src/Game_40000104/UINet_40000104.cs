/*
 * Restarts every net sprite animation from its first frame, so one net object can replay its hit
 * effect.
 */
namespace Game_40000104
{
    using UnityEngine;

    public class UINet_40000104 : MonoBehaviour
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
