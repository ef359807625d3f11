/*
 * Side button on a seat panel. A click from the local player's panel, with no power
 * active, asks the manager to switch cannons in its direction.
 */
using UnityEngine;

namespace Game_40000104
{
    /// <summary>
    /// 挂在切换炮台的object上
    /// </summary>
    public class ChangeGunShoot_40000104 : MonoBehaviour
    {
        public enum ButtonStyle
        {
            leftbutton,
            lightbutton,
        }

        /// <summary>
        /// Filled on the first click from the parent object, which must carry the seat panel.
        /// </summary>
        private UIPlayerGroup_40000104 MyUIPlayerGroup;

        public ButtonStyle button_type;

        /// <summary>
        /// 按钮点击事件
        /// </summary>
        public void OnClick()
        {
            if (!MyUIPlayerGroup)
            {
                MyUIPlayerGroup = this.transform.parent.GetComponent<UIPlayerGroup_40000104>();
            }

            if (MyUIPlayerGroup.IsMyGroup)
            {
                // While an Ice or Fire power is active (IsNormalFlag false), clicks are ignored.
                if (MyUIPlayerGroup.IsNormalFlag == false)
                {
                    return;
                }
                // leftbutton passes true and lightbutton passes false to ChangGunCode (this table
                // has no chat panel).
                switch(button_type)
                {
                    case ButtonStyle.leftbutton:
                        GameUIManager_40000104.Instance.ChangGunCode(true);
                        break;
                    case ButtonStyle.lightbutton:
                        GameUIManager_40000104.Instance.ChangGunCode(false);
                        break;
                }
                
            }

        }
    }
}
