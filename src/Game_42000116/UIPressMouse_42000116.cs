/*
 * Copies this widget's press state into the UI manager's IsPressMouse flag.
 */
using UnityEngine;

namespace Game_42000116
{
    public class UIPressMouse_42000116 : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {

        }

        void OnPress(bool isPress)
        {
            GameUIManager_42000116.Instance.IsPressMouse = isPress;
        }
    }
}
