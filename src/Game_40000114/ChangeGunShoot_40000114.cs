/*
 * Side button on a seat panel of 40000114 (same as ChangeGunShoot_40000112): a click on the local
 * player's panel, outside chat, with no power active, steps the cannon level.
 */
using UnityEngine;

namespace Game_40000114
{
    public class ChangeGunShoot_40000114 : MonoBehaviour
    {
        private UIPlayerGroup_40000114 MyUIPlayerGroup;

        public enum ButtonStyle
        {
            leftbutton,
            lightbutton,
        }
        public ButtonStyle button_type;


        /// <summary>
        /// This button must sit directly under a UIPlayerGroup_40000114, which is looked up on the
        /// first click.
        /// </summary>
        public void OnClick()
        {
            if (!MyUIPlayerGroup)
            {
                MyUIPlayerGroup = transform.parent.GetComponent<UIPlayerGroup_40000114>();
            }

            // The gun changes only in the local player's own group, only in the normal state, and
            // only while no chat window is open.
            if (MyUIPlayerGroup.IsMyGroup)
            {
                if (!MyUIPlayerGroup.IsNormalFlag)
                {
                    return;
                }

                if (GameUIManager_40000114.Instance.UI_Chat == null)
                {
                    switch (button_type)
                    {
                        case ButtonStyle.leftbutton:
                            // The left button passes true and the other button passes false.
                            GameUIManager_40000114.Instance.ChangGunCode(true);
                            break;
                        case ButtonStyle.lightbutton:
                            GameUIManager_40000114.Instance.ChangGunCode(false);
                            break;
                    }
                }
            }
        }
    }
}
