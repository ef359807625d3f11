/*
 * Forwards this widget's NGUI press and release into GameUIManager's IsPressMouse flag, which is
 * true while held.
 */
using UnityEngine;

namespace Game_40000112
{
    public class UIPressMouse_40000112 : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {

        }

        void OnPress(bool isPress)
        {
            GameUIManager_40000112.Instance.IsPressMouse = isPress;
        }
    }
}
