/*
 * Mirrors this widget's NGUI press state into GameUIManager_40000100.Instance.IsPressMouse.
 */
using UnityEngine;
#pragma warning disable
namespace Game_40000100
{
    public class UIPressMouse_40000100 : MonoBehaviour
    {
        void Start()
        {

        }

        private void OnPress(bool isPress)
        {
            GameUIManager_40000100.Instance.IsPressMouse = isPress;
        }
    }
}
