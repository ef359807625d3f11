/*
 * Side button that asks the manager to switch cannons; unlike ChangeGunShoot_40000108, it does not
 * check the power flag.
 */
using UnityEngine;

namespace Game_40000108
{
    /// <summary>
    /// 挂在切换炮台的object上
    /// </summary>
    public class ChangeGunShoot : MonoBehaviour
    {

        public enum ButtonStyle
        {
            leftbutton,
            lightbutton,
        }

        private UIPlayerGroup_40000108 MyUIPlayerGroup;

        public ButtonStyle button_type;

        void OnClick()
        {
            // The seat panel is looked up on the parent object the first time the button is
            // clicked and then reused.
            if (!MyUIPlayerGroup)
            {
                MyUIPlayerGroup = this.transform.parent.GetComponent<UIPlayerGroup_40000108>();
            }

                // Only the local player's panel reacts, and only when no chat window is open.
                if (MyUIPlayerGroup.IsMyGroup)
                {
                    if (GameUIManager_40000108.Instance.UI_Chat == null)//避免打开聊天框时滑动鼠标，引起改变炮台的bug
                    {
                        // leftbutton sends true and lightbutton sends false to ChangGunCode.
                        switch (button_type)
                        {
                            case ButtonStyle.leftbutton:
                                GameUIManager_40000108.Instance.ChangGunCode(true);
                                break;
                            case ButtonStyle.lightbutton:
                                GameUIManager_40000108.Instance.ChangGunCode(false);
                                break;
                        }
                    }
                }
            
        }
    }
}
