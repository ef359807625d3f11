/*
 * Button that changes the gun code. On click it finds the UIPlayerGroup_42000116 on its parent
 * and, only if that group is the local player's, calls ChangGunCode with true for leftbutton and
 * false for lightbutton.
 */
using UnityEngine;

namespace Game_42000116
{
    public class ChangeGunShoot_42000116 : MonoBehaviour
    { 
        public enum ButtonStyle
        {
            leftbutton,
            lightbutton
        }
         
        UIPlayerGroup_42000116 MyUIPlayerGroup;

        public  ButtonStyle button_type; //控制按钮类型

        public void OnClick()
        {
            // The group is looked up on the parent on the first click and then reused.
            if (!MyUIPlayerGroup)
            {
                MyUIPlayerGroup = transform.parent.GetComponent<UIPlayerGroup_42000116>();
            }
            // Clicks on other players' groups are ignored.
            if (MyUIPlayerGroup.IsMyGroup)
            {
                switch (button_type)
                {
                    case ButtonStyle.leftbutton:
                        GameUIManager_42000116.Instance.ChangGunCode(true);
                        break;
                    case ButtonStyle.lightbutton:
                        GameUIManager_42000116.Instance.ChangGunCode(false);
                        break;
                }
            }
            
        }
    }
}
