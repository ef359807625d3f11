/*
 * Copies this widget's NGUI press state into the manager's IsPressMouse flag: true while held,
 * false on release.
 */
using UnityEngine;

namespace Game_40000108
{
    /// <summary>
    /// 点击开火
    /// </summary>
    public class UIPressMouse_40000108 : MonoBehaviour
    {
        void Start()
        {
        
        }

        void OnPress(bool isPress)
        {
            GameUIManager_40000108.Instance.IsPressMouse = isPress;
        }
    }

}
