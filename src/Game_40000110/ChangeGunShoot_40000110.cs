/*
 * Side button on a seat panel. A click from the local player's panel, outside chat, with no power
 * active, asks the manager to switch cannons in its direction.
 */
using UnityEngine;

namespace Game_40000110
{
    /// <summary>
    /// 挂在切换炮台的object上
    /// </summary>
    public class ChangeGunShoot_40000110 : MonoBehaviour
    {
        public enum ButtonStyle
        {
            leftbutton,
            lightbutton,
        }

        /// <summary>
        /// Filled on the first click from the parent object, which must carry the seat panel.
        /// </summary>
        private UIPlayerGroup_40000110 MyUIPlayerGroup;

        public ButtonStyle button_type;

        /// <summary>
        /// 按钮点击事件
        /// </summary>
        public void OnClick()
        {
            if (!MyUIPlayerGroup)
            {
                MyUIPlayerGroup = this.transform.parent.GetComponent<UIPlayerGroup_40000110>();
            }

            if (MyUIPlayerGroup.IsMyGroup)
            {
                // While an Ice or Fire power is active (IsNormalFlag false), clicks are ignored.
                if (MyUIPlayerGroup.IsNormalFlag == false)
                {
                    return;
                }
                if (GameUIManager_40000110.Instance.UI_Chat == null)//避免打开聊天框时滑动鼠标，引起改变炮台的bug
                {
                    // leftbutton passes true and lightbutton passes false to ChangGunCode.
                    switch(button_type)
                    {
                        case ButtonStyle.leftbutton:
                            GameUIManager_40000110.Instance.ChangGunCode(true);
                            break;
                        case ButtonStyle.lightbutton:
                            GameUIManager_40000110.Instance.ChangGunCode(false);
                            break;
                    }
                }
                
            }

        }
    }
}
